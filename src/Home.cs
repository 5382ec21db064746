/*
 * A two-step button that leads to _NextLevel. The first click unlocks it, swapping the lock sprite
 * for the unlock sprite with scale, alpha and shake tweens. A further click while it is unlocked
 * loads the level. Otherwise IE_ReLock locks it again after two seconds. NGUI's OnPress and
 * OnClick messages drive it, and m_PressLock ignores input briefly after each click.
 */
using System.Collections;
using UnityEngine;

public class Home : MonoBehaviour
{
    public GameObject _LockSprite;
    public GameObject _UnlockSprite;
    public string _NextLevel;

    /// <summary>
    /// Set on click and cleared by the callback given to App.MgrTool.YieldMethod with 0.5; while
    /// set, OnPress and OnClick return at once.
    /// </summary>
    private bool m_PressLock;
    private bool m_Lock = true;
    public bool _Lock
    {
        get
        {
            return m_Lock;
        }

        set
        {
            m_Lock = value;

            if (m_Lock)
            {
                TweenScale.Begin(_LockSprite, 0.3f, Vector3.one);
                TweenAlpha.Begin(_LockSprite, 0.3f, 1);

                TweenScale.Begin(_UnlockSprite, 0.3f, Vector3.zero);
                TweenAlpha.Begin(_UnlockSprite, 0.3f, 0);

                App.MgrTool.TweenShake(_LockSprite, 0.3f);
            }
            else
            {
                // Only the unlock branch activates the sprite; locking shrinks and fades it but
                // leaves it active.
                _UnlockSprite.SetActive(true);

                TweenScale.Begin(_UnlockSprite, 0.3f, Vector3.one);
                TweenAlpha.Begin(_UnlockSprite, 0.3f, 1);

                TweenScale.Begin(_LockSprite, 0.3f, Vector3.zero);
                TweenAlpha.Begin(_LockSprite, 0.3f, 0);

                App.MgrTool.TweenShake(_UnlockSprite, 0.3f);
            }
        }
    }

    void Start()
    {
        // Starts at zero scale, so only the lock sprite shows until the first unlock.
        _UnlockSprite.transform.localScale = Vector3.zero;
        Detection.DetectionDeviceModel(gameObject, Detection.DeviceType.Home);
    }

    void OnPress(bool isDown)
    {
        if(m_PressLock)
        {
            return;
        }

        // Press-down enlarges the visible sprite to 1.2; release returns it to 1.
        if(isDown)
        {
            if (_Lock)
            {
                TweenScale.Begin(_LockSprite, 0.2f, new Vector3(1.2f, 1.2f, 1.2f));
            }
            else
            {
                TweenScale.Begin(_UnlockSprite, 0.2f, new Vector3(1.2f, 1.2f, 1.2f));
            }
        }
        else
        {
            if (_Lock)
            {
                TweenScale.Begin(_LockSprite, 0.2f, Vector3.one);
            }
            else
            {
                TweenScale.Begin(_UnlockSprite, 0.2f, Vector3.one);
            }
        }
    }

    void OnClick()
    {
        if(m_PressLock)
        {
            return;
        }

        m_PressLock = true;
        App.MgrTool.YieldMethod(0.5f, ()=> {
            m_PressLock = false;
        });

        if (_Lock)
        {
            _Lock = false;
            App.MgrAudio.Play("button_press");
            // Locks the button again two seconds later unless the level has loaded.
            StartCoroutine(IE_ReLock());
        }
        else
        {
            App.MgrAudio.Play("button_confirm");
            App.MgrLevel.Load(_NextLevel, 0.3f, LoadType.LoadingCacheStreamFadeAsync);
            TweenScale.Begin(_UnlockSprite, 0.2f, Vector3.one);
        }
    }

    IEnumerator IE_ReLock()
    {
        yield return new WaitForSeconds(2);
        _Lock = true;
    }
}
