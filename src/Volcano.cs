/*
 * When the player's head enters this trigger, the volcano plays its smoke, shakes, starts its
 * magma particles and a sound. The trigger stays off for 2.8 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Volcano : MonoBehaviour
{
    public Animator smoke;
    public ParticleSystem magmaPS;

    void Start()
    {
        // Detached at start, so the smoke no longer follows the volcano's transform.
        smoke.transform.SetParent(null);
        Collider2DEvent.Get(gameObject).Event_TriggerEnter2D += delegate (GameObject go, Collider2D other) {
            if (other.tag == "PlayerHead")
            {
                gameObject.GetComponent<Collider2D>().enabled = false;
                StartCoroutine(SmokeShow());
                App.MgrAudio.Play("cartoon_volcano", false, 1, 1);
            }
        };
    }

    IEnumerator SmokeShow()
    {
        // Layer -1 with normalized time 0 restarts the smoke state from its beginning.
        smoke.Play("VolcanoSmokeAnimation", -1, 0);
        App.MgrTool.TweenShake(gameObject, 0);
        magmaPS.Play();
        yield return new WaitForSeconds(2.8f);
        gameObject.GetComponent<Collider2D>().enabled = true;
    }
}
