/*
 * Sets up a ski run with four triggers that only react to the "Player" tag. The start trigger on
 * this object stores the player's T_RexControl, turns itself off, arms endTrigger and starts
 * PlayerSkiing. haveTrigger and noneTrigger take turns: each one disarms itself and arms the
 * other, making terrain solid or pass-through. endTrigger restores the start layout so the run can
 * be entered again.
 */
using UnityEngine;

public class Ski : MonoBehaviour
{
    private T_RexControl _TRC;
    public GameObject haveTrigger;
    public GameObject noneTrigger;
    public GameObject endTrigger;
    public GameObject terrain;

    void Start()
    {
        Collider2DEvent.Get(gameObject).Event_TriggerEnter2D += (go, other) =>
        {
            if (other.tag == "Player")
            {
                _TRC = other.GetComponent<T_RexControl>();
                // Turning off the start trigger keeps PlayerSkiing from being started twice while
                // the player is still inside it.
                GetComponent<Collider2D>().enabled = false;
                endTrigger.GetComponent<Collider2D>().enabled = true;
                StartCoroutine(_TRC.PlayerSkiing());
            }
        };

        Collider2DEvent.Get(haveTrigger).Event_TriggerEnter2D += (go, other) =>
        {
            if (other.tag == "Player")
            {
                haveTrigger.GetComponent<Collider2D>().enabled = false;
                noneTrigger.GetComponent<Collider2D>().enabled = true;
                // Setting isTrigger to false makes the terrain a solid surface the player collides
                // with. noneTrigger reverses this.
                terrain.GetComponent<Collider2D>().isTrigger = false;
            }
        };

        Collider2DEvent.Get(noneTrigger).Event_TriggerEnter2D += (go, other) =>
        {
            if (other.tag == "Player")
            {
                noneTrigger.GetComponent<Collider2D>().enabled = false;
                haveTrigger.GetComponent<Collider2D>().enabled = true;
                terrain.GetComponent<Collider2D>().isTrigger = true;
            }
        };

        Collider2DEvent.Get(endTrigger).Event_TriggerEnter2D += (go, other) =>
        {
            if (other.tag == "Player")
            {
                endTrigger.GetComponent<Collider2D>().enabled = false;
                GetComponent<Collider2D>().enabled = true;
                terrain.GetComponent<Collider2D>().isTrigger = true;
                // The reset leaves haveTrigger armed and noneTrigger off, so the next run begins
                // with the terrain pass-through.
                noneTrigger.GetComponent<Collider2D>().enabled = false;
                haveTrigger.GetComponent<Collider2D>().enabled = true;
            }
        };
    }
}
