/*
 * Title screen. It shows the Chinese or English title depending on the system language, plays that
 * title's intro and then its follow-up animation, starts the looping music and plays one animation
 * on _sA. After a 3.3 second delay handed to App.MgrTool.YieldMethod, TitleAnimation takes over
 * _sA and cycles it with no end. Pressing m_Button loads the select-map scene.
 */
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public class Title : MonoBehaviour
{
    public SkeletonAnimation _sA;
    public SkeletonAnimation _ChineseTitle;
    public SkeletonAnimation _EnglishTitle;
    public GameObject m_Button;
    /// <summary>
    /// Seconds each looping animation holds in TitleAnimation, so one six-step cycle lasts 6 × 3.33
    /// = 19.98 seconds.
    /// </summary>
    private float time = 3.33f;

    void Start()
    {
        // Only Chinese and ChineseSimplified get the Chinese title. Every other language,
        // ChineseTraditional included, gets the English one.
        if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            _ChineseTitle.transform.localPosition = Vector3.zero;
            _ChineseTitle.enabled = true;
            _ChineseTitle.state.SetAnimation(0, "zhongwenchuxian", false);
            // Queued on track 0 with delay 0, so Spine starts it when the intro animation ends.
            _ChineseTitle.state.AddAnimation(0, "zhongwen", false, 0);
        }
        else
        {
            _EnglishTitle.transform.localPosition = Vector3.zero;
            _EnglishTitle.enabled = true;
            _EnglishTitle.state.SetAnimation(0, "yinwenchuxian", false);
            _EnglishTitle.state.AddAnimation(0, "yinwen", false, 0);
        }
        App.MgrAudio.Play("funny-story_loop12", true, 1, 1);
        _sA.state.SetAnimation(0, "dong+zhuazi", false);
        App.MgrTool.YieldMethod(3.3f, () => {
            StartCoroutine("TitleAnimation");
        });
        // Acts only on press-down. The button's collider is turned off first, so a later press
        // cannot start a second load.
        UIEventListener.Get(m_Button).onPress += delegate (GameObject go, bool isDown) {
            if (isDown)
            {
                m_Button.GetComponent<Collider2D>().enabled = false;
                App.MgrTool.TweenShake(m_Button, 0);
                App.MgrLevel.Load("selectmap", 1.1f, LoadType.LoadingCacheStreamFadeAsync);
                App.MgrAudio.Play("index_play", false, 1, 1);
            }
        };
    }

    IEnumerator TitleAnimation()
    {
        _sA.state.SetAnimation(0, "dong+zhuan5", true);
        yield return new WaitForSeconds(time);
        _sA.state.SetAnimation(0, "dong+zhuan2", true);
        yield return new WaitForSeconds(time);
        _sA.state.SetAnimation(0, "dong+zhuan5", true);
        yield return new WaitForSeconds(time);
        _sA.state.SetAnimation(0, "dong+zhuan3", true);
        yield return new WaitForSeconds(time);
        _sA.state.SetAnimation(0, "dong+zhuan5", true);
        yield return new WaitForSeconds(time);
        _sA.state.SetAnimation(0, "dong+zhuan4", true);
        yield return new WaitForSeconds(time);
        // Restarts itself by name, so the cycle repeats for as long as this behaviour runs.
        StartCoroutine("TitleAnimation");
    }
}
