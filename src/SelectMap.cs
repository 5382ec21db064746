/*
 * Drives a level-select screen. Start plays a looping track and hooks a click handler on each of
 * the first six passNum entries, each loading its own scene, e_01 through e_06. Every click first
 * runs CollisionFalse, which locks out further clicks and gives press feedback. MapLock switches
 * between a locked look, where only entries 2 and 3 show open heads, and an unlocked look. Every
 * entry needs a Collider2D and a HeadFlag.
 */
using UnityEngine;

public class SelectMap : MonoBehaviour
{
    public GameObject[] passNum;
    public GameObject[] m_Lock;
    public GameObject m_Mask;

    // Use this for initialization
    void Start()
    {
        App.MgrAudio.Play("funny-story_loop9",true, 1,1);
        // Indices 0 to 5 match scenes e_01 to e_06. With fewer than six entries in passNum, Start
        // throws IndexOutOfRangeException before the later handlers are hooked.
        UIEventListener.Get(passNum[0]).onClick += (GameObject go) =>
        {
            // Runs before Load so the rest of the screen is frozen while the chosen scene loads.
            CollisionFalse(passNum[0]);
            App.MgrLevel.Load("e_01", 1.2f, LoadType.LoadingCacheStreamFadeAsync);
        };
        UIEventListener.Get(passNum[1]).onClick += (GameObject go) =>
        {
            CollisionFalse(passNum[1]);
            App.MgrLevel.Load("e_02", 1.2f, LoadType.LoadingCacheStreamFadeAsync);
        };
        UIEventListener.Get(passNum[2]).onClick += (GameObject go) =>
        {
            CollisionFalse(passNum[2]);
            App.MgrLevel.Load("e_03", 1.2f, LoadType.LoadingCacheStreamFadeAsync);
        };
        UIEventListener.Get(passNum[3]).onClick += (GameObject go) =>
        {
            CollisionFalse(passNum[3]);
            App.MgrLevel.Load("e_04", 1.2f, LoadType.LoadingCacheStreamFadeAsync);
        };
        UIEventListener.Get(passNum[4]).onClick += (GameObject go) =>
        {
            CollisionFalse(passNum[4]);
            App.MgrLevel.Load("e_05", 1.2f, LoadType.LoadingCacheStreamFadeAsync);
        };
        UIEventListener.Get(passNum[5]).onClick += (GameObject go) =>
        {
            CollisionFalse(passNum[5]);
            App.MgrLevel.Load("e_06", 1.2f, LoadType.LoadingCacheStreamFadeAsync);
        };
    }

    void CollisionFalse(GameObject pass)
    {
        // Turns off every entry's collider, not just the clicked one. This stops a second click
        // from starting another Load.
        for(int i = 0;i< passNum.Length;i++)
        {
            passNum[i].GetComponent<Collider2D>().enabled = false;
        }
        
        HeadFlag passHeadFlag = pass.GetComponent<HeadFlag>();
        passHeadFlag.ButtonOnPress();

        // The shake targets the HeadFlag's headAnim object rather than the button, so the clicked
        // entry must have its headAnim assigned.
        App.MgrTool.TweenShake(passHeadFlag.headAnim.gameObject, 0.15f);

        App.MgrAudio.Play("stage_click",false,1,1);
    }

    public void MapLock(bool isLock)
    {
        if (isLock)
        {
            // In locked mode, entries 2 and 3 (scenes e_03 and e_04) keep the normal head. Every
            // other index gets the lock head.
            StartCoroutine(passNum[2].GetComponent<HeadFlag>().HeadShow());
            StartCoroutine(passNum[3].GetComponent<HeadFlag>().HeadShow());
            for (int i = 0; i < passNum.Length; i++)
            {
                if (i != 2 && i != 3)
                    StartCoroutine(passNum[i].GetComponent<HeadFlag>().LockHeadShow());
            }

            for (int i = 0; i < m_Lock.Length; i++)
            {
                m_Lock[i].SetActive(true);
            }
            m_Mask.SetActive(true);
        }
        else
        {
            // Unlocked mode shows the normal head on every entry and hides all lock objects and
            // the mask.
            for (int i = 0; i < passNum.Length; i++)
            {
                StartCoroutine(passNum[i].GetComponent<HeadFlag>().HeadShow());
            }
            for (int i = 0; i < m_Lock.Length; i++)
            {
                m_Lock[i].SetActive(false);
            }
            m_Mask.SetActive(false);
        }
    }

}
