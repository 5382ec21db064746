/*
 * Plays the logo intro by timing sound effects against the two logo objects in one coroutine, then
 * loads the title scene. m_Click is true while skipping is blocked. The coroutine clears it
 * partway through and sets it again just before loading. During that window, OnGUI lets any key
 * press stop the sequence and load the title with a fade. Footstep sounds repeat through
 * InvokeRepeating and are cancelled by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// logo场景逻辑脚本 
/// </summary>
public class Logo : MonoBehaviour {

    public GameObject m_Logo_1;
    public GameObject m_Logo_2;  
    private bool m_Click = true;

    // Use this for initialization
    void Start()
    {
        // The coroutine is started by name so that StopCoroutine("AudiosPlay") in OnGUI can stop
        // it.
        StartCoroutine("AudiosPlay");
    }

    IEnumerator AudiosPlay()
    {
        m_Logo_1.GetComponent<Spine.Unity.SkeletonAnimation>().enabled = true;
        App.MgrAudio.Play("fenrivex_idea", false, 1, 1);
        yield return new WaitForSeconds(0.7f);
        App.MgrAudio.Play("fenrivex_aha", false, 1, 1);
        yield return new WaitForSeconds(0.4f);
        App.MgrAudio.Play("fenrivex_water", false, 1, 1);
        yield return new WaitForSeconds(0.5f);
        App.MgrAudio.Play("fenrivex_new_brand", false, 1, 1);
        yield return new WaitForSeconds(1.3f);
        App.MgrAudio.Play("fenrivex_end", false, 1, 1);
        yield return new WaitForSeconds(0.2f);
        TweenPosition.Begin(m_Logo_1, 0.5f, new Vector3(0, -12, 0));
        yield return new WaitForSeconds(0.5f);
        m_Logo_2.SetActive(true);
        // The first step plays 0.9 s from now and then every 0.5 s. The repeat is cancelled 3 s
        // from now (0.5 + 2.5), which gives steps at 0.9, 1.4, 1.9, 2.4 and 2.9 s.
        InvokeRepeating("StepVoice", 0.9f, 0.5f);
        yield return new WaitForSeconds(0.5f);
        // From here until the title load, a key press skips the intro.
        m_Click = false;
        yield return new WaitForSeconds(2.5f);
        CancelInvoke("StepVoice");
        yield return new WaitForSeconds(1.35f);
        App.MgrAudio.Play("tyrannosaurus_roar_2", false, 1, 0.9f);
        InvokeRepeating("StepVoice", 2.5f, 0.5f);
        yield return new WaitForSeconds(4.5f);
        CancelInvoke("StepVoice");
        m_Click = true;
        App.MgrLevel.Load("title", 0f, LoadType.StreamAsync);
    }

    void OnGUI()
    {
        // OnGUI can run several times in one frame. m_Click is set before loading, so the title
        // load is requested only once.
        if (Input.anyKeyDown)
        {
            if (!m_Click)
            {
                m_Click = true;
                StopCoroutine("AudiosPlay");
                App.MgrLevel.Load("title", 0f, LoadType.StreamFadeAsync);
            }
        }
    }

    void StepVoice()
    {
        App.MgrAudio.MultPlay("dino_steps_1", 1, 1);
    }
}
