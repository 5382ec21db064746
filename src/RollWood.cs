/*
 * A log pile the T-Rex jumps onto and kicks apart. jumpTrigger launches the player and stores its
 * controller. kickTrigger uses that stored controller, so the jump trigger must be reached first.
 * Each trigger disables its collider so it fires once. KickWoodOut frees the logs with leftward
 * forces and spin, then fades and destroys them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RollWood : MonoBehaviour
{

    public GameObject jumpTrigger;
    public GameObject kickTrigger;
    private T_RexControl _TRC;
    public GameObject[] wood;
    // Use this for initialization
    void Start()
    {
        Collider2DEvent.Get(jumpTrigger).Event_TriggerEnter2D += (go, other) =>
        {
            if (other.tag == "Player")
            {
                _TRC = other.transform.GetComponent<T_RexControl>();
                jumpTrigger.GetComponent<Collider2D>().enabled = false;
                // The launch uses a fixed velocity of (10, 13) and a time of 0.65.
                StartCoroutine(_TRC.PlayerJump(new Vector2(10,13), 0.65f));
            }
        };

        Collider2DEvent.Get(kickTrigger).Event_TriggerEnter2D += (go, other) =>
        {
            if (other.tag == "Player")
            {
                kickTrigger.GetComponent<Collider2D>().enabled = false;
                StartCoroutine(_TRC.PlayerKick());
                StartCoroutine(KickWoodOut());
            }
        };
    }

    IEnumerator KickWoodOut()
    {
        // The logs move 0.8 s after the kick starts.
        yield return new WaitForSeconds(0.8f);
        App.MgrAudio.Play("wood_crash_3", false, 1, 1);
        // Only the first log is switched to dynamic here. Forces on the other logs act only if
        // their bodies are already dynamic.
        wood[0].GetComponent<Rigidbody2D>().isKinematic = false;
        // The integer Random.Range excludes its maximum, so the x force is -50 to -41 and the
        // torque is 3 to 7.
        wood[0].GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-50, -40), 10));
        wood[0].GetComponent<Rigidbody2D>().AddTorque(Random.Range(3, 8));
        wood[1].GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-30, -20), 40));
        wood[1].GetComponent<Rigidbody2D>().AddTorque(Random.Range(3, 8));
        wood[2].GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-20, -10), 10));
        wood[2].GetComponent<Rigidbody2D>().AddTorque(Random.Range(3, 8));
        // After 2 s, each log fades over 1 s and is destroyed when the fade ends.
        yield return new WaitForSeconds(2);
        for (int i = 0; i < wood.Length; i++)
        {
            TweenAlpha.Begin(wood[i], 1, 0);
            Destroy(wood[i], 1);
        }
    }
}
