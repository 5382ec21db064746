/*
 * Shows one large ad image in the AdView list. AdView calls Init with an AdItemMessage, which
 * starts a download of the language-specific JPG from AdView.AdUrlRoot. While the image loads, the
 * _Empty placeholder takes the height given in the config. Once the image arrives, the texture and
 * collider are sized to it and the placeholder and loading object are removed. A click handler is
 * then added that gives App.MgrPrefab.CreateNumLockView a callback to log the click and open the
 * item's link for the current export.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdItem : MonoBehaviour
{
    public UISprite _Empty;
    public GameObject _Loading;

    private AdItemMessage m_Message;
    private UITexture m_Tex;

    /// <summary>
    /// AdView calls Init straight after creating the object. m_Tex is first used only after the
    /// download yields, and Start has run by then.
    /// </summary>
    void Start()
    {
        m_Tex = GetComponent<UITexture>();
    }

    public void Init(AdItemMessage message)
    {
        StartCoroutine(IE_Init(message));
    }

    IEnumerator IE_Init(AdItemMessage message)
    {
        m_Message = message;

        string url = null;

        if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            url = AdView.AdUrlRoot + "Texture/" + message.BigAdTexNameCn + ".jpg";
            // The placeholder uses the same configured height that AdView uses for its layout, so
            // the layout holds before the image arrives.
            _Empty.height = message.BigAdTexHeightCn;
        }
        else
        {
            url = AdView.AdUrlRoot + "Texture/" + message.BigAdTexNameEn + ".jpg";
            _Empty.height = message.BigAdTexHeightEn;
        }

        using (WWW www = new WWW(url))
        {
            www.threadPriority = ThreadPriority.High;
            yield return www;
            if(string.IsNullOrEmpty(www.error))
            {
                m_Tex.mainTexture = www.texture;
                m_Tex.width = www.texture.width;
                m_Tex.height = www.texture.height;
                // The collider is matched to the texture, so the whole image can be clicked.
                GetComponent<BoxCollider2D>().size = new Vector2(m_Tex.width, m_Tex.height);
                Destroy(_Empty.gameObject);
                Destroy(_Loading);
                
                UIEventListener.Get(transform.gameObject).onClick += (go) =>
                {
                    if (m_Message == null)
                    {
                        return;
                    }

                    App.MgrAudio.MultPlay("button_press");
                    switch (App.MgrConfig._ExportType)
                    {
                        case ExportType.GoogleFree:
                        case ExportType.GooglePaid:
                            App.MgrPrefab.CreateNumLockView(() =>
                            {
                                FireBaseAnalytic.LogEvent("Click_" + m_Message.Name);
                                Application.OpenURL(m_Message.GoogleAdd);
                            });
                            break;
                        case ExportType.AmazonFree:
                        case ExportType.AmazonPaid:
                            App.MgrPrefab.CreateNumLockView(() =>
                            {
                                FireBaseAnalytic.LogEvent("Click_" + m_Message.Name);
                                Application.OpenURL(m_Message.AmazonAdd);
                            });
                            break;
                        case ExportType.ApplePay:
                            App.MgrPrefab.CreateNumLockView(() =>
                            {
                                FireBaseAnalytic.LogEvent("Click_" + m_Message.Name);
                                Application.OpenURL(m_Message.AppleAdd); 
                            });
                            break;
                        case ExportType.HuaWeiFree:
                        case ExportType.HuaWeiPaid:
                            App.MgrPrefab.CreateNumLockView(() =>
                            {
                                FireBaseAnalytic.LogEvent("Click_" + m_Message.Name);
                                Application.OpenURL(m_Message.HuaWeiAdd); 
                            });
                            break;
                    }
                };
                yield break;
            }
            else
            {
                // On a download error, the same routine starts again with the same message for
                // another attempt.
                StartCoroutine(IE_Init(message));
            }
        } 
    }
}
