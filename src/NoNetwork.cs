/*
 * Shows a no-network notice in Chinese or English, chosen by system language. On the close button,
 * ReturnTitle mode loads the title level, and any other mode runs the optional cancel callback.
 * The view then destroys itself.
 */
using UnityEngine;

public class NoNetwork : MonoBehaviour
{
    public GameObject _Close;
    public GameObject _Chinese;
    public GameObject _English;

    private UnlockView.CloseMode m_CloseMode;
    private System.Action m_CancelHandle;

    /// <summary>
    /// Call this before the close button can be clicked; the close handler reads these fields.
    /// </summary>
    public void Init(UnlockView.CloseMode closeMode = UnlockView.CloseMode.ReturnTitle, System.Action cancelHandle = null)
    {
        m_CloseMode = closeMode;
        m_CancelHandle = cancelHandle;
    }

    void Start()
    {
        App.MgrScene.Lock();

        if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            _Chinese.SetActive(true);
            _English.SetActive(false);
        }
        else
        {
            _Chinese.SetActive(false);
            _English.SetActive(true);
        }

        UIEventListener.Get(_Close).onClick += (go) =>
        {
            App.MgrAudio.MultPlay("button_press");
            if (m_CloseMode == UnlockView.CloseMode.ReturnTitle)
            {
                App.MgrLevel.Load("title", 0f, LoadType.LoadingCacheStreamFadeAsync);
            }
            else
            {
                // A null callback is allowed; closing then only destroys the view.
                if (m_CancelHandle != null)
                {
                    m_CancelHandle();
                }
            }
            Destroy(gameObject);
        };
    }
}
