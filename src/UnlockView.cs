/*
 * Unlock view: Buy opens the number gate, and getting past it starts the purchase.
 */
using System;
using UnityEngine;

/// <summary>
/// 解锁界面：购买按钮先过家长验证再购买，关闭按钮按关闭方式返回标题或取消。
/// </summary>
public class UnlockView : MonoBehaviour
{
    public enum CloseMode
    {
        ReturnTitle,
        Cancel
    }

    public GameObject _Buy;
    public GameObject _Close;

    private CloseMode m_CloseMode;
    private Action m_UnlockHandle;

    public void Init(CloseMode closeMode, Action unlockHandle)
    {
        m_CloseMode = closeMode;
        m_UnlockHandle = unlockHandle;
    }

    void Start()
    {
        UIEventListener.Get(_Buy).onClick += (go) =>
        {
            App.MgrAudio.MultPlay("button_press");
            // The purchase starts only after the number gate is answered; closing the gate leaves
            // this view open.
            App.MgrPrefab.CreateNumLockView(() =>
            {
                App.MgrUnlock.Purchase(() =>
                {
                    if (m_UnlockHandle != null)
                    {
                        m_UnlockHandle();
                    }
                    // The view stays open when payment fails, because MgrUnlock.Purchase calls
                    // this back only when the purchase goes through.
                    Destroy(gameObject);
                });
            });
        };

        UIEventListener.Get(_Close).onClick += (go) =>
        {
            App.MgrAudio.MultPlay("button_press");
            // ReturnTitle loads the title scene with no delay; Cancel just removes the view.
            if (m_CloseMode == CloseMode.ReturnTitle)
            {
                App.MgrLevel.Load("title", 0f, LoadType.LoadingCacheStreamFadeAsync);
            }
            Destroy(gameObject);
        };
    }
}
