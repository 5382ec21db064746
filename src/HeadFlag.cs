/*
 * Shows a head character after a delay, then plays random idle variations on a timer, while a
 * separate button skeleton loops its own animation. HeadShow and LockHeadShow are coroutines a
 * caller must start. Each waits showDelayTime, enables the skeleton and the scale tween, and
 * schedules an idle every 4 seconds after a random first delay of 1 to 3 seconds. Each idle plays
 * one non-looping clip and queues clip 0 to loop after it.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;

public class HeadFlag : MonoBehaviour {

    public SkeletonAnimation headAnim;
    public string[] idleName;
    public string[] lockIdleName;
    public string[] howlVoice;
    public float howlDelay;
    public SkeletonAnimation buttonAnim;
    public TweenScale showTween;
    public float showDelayTime;
    // Use this for initialization
    void Start () {
        buttonAnim.state.SetAnimation(0, "animation", true);
	}

    public IEnumerator LockHeadShow()
    {
        yield return new WaitForSeconds(showDelayTime);
        headAnim.enabled = true;
        // Index 0 of lockIdleName is the resting loop and index 1 is the single clip LockHeadIdle
        // plays, so the array needs at least two names.
        headAnim.state.SetAnimation(0, lockIdleName[0], true);
        showTween.enabled = true;
        InvokeRepeating("LockHeadIdle",Random.Range(1f,3f),4f);
    }

    void LockHeadIdle()
    {
        headAnim.state.SetAnimation(0, lockIdleName[1], false);
        headAnim.state.AddAnimation(0, lockIdleName[0], true, 0);
    }

    public IEnumerator HeadShow()
    {
        yield return new WaitForSeconds(showDelayTime);
        headAnim.enabled = true;
        headAnim.state.SetAnimation(0, idleName[0], true);
        showTween.enabled = true;
        InvokeRepeating("HeadIdle", Random.Range(1f, 3f), 4f);
    }

    void HeadIdle()
    {
        // The integer Random.Range excludes its upper bound, so t runs from 1 to Length-1 and
        // never picks the loop at index 0. With 4 names, t is 1, 2 or 3.
        int t = Random.Range(1, idleName.Length);
        headAnim.state.SetAnimation(0, idleName[t], false);
        // Only the last clip in idleName schedules a howl, played howlDelay seconds after the clip
        // starts.
        if (t == idleName.Length - 1)
        {
            App.MgrTool.YieldMethod(howlDelay,()=> 
            {
                App.MgrAudio.RandomPlay(howlVoice, false);
            });
        }
        headAnim.state.AddAnimation(0, idleName[0], true, 0);
    }

    public void ButtonOnPress()
    {
        // The press clip plays at triple speed.
        buttonAnim.timeScale = 3f;
        buttonAnim.state.SetAnimation(0, "animation3", false);
    }
}
