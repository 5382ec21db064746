/*
 * A bubble that pops when the player's body, head or main collider enters its trigger. It disables
 * its own collider so the pop happens once, starts the pop Animator and plays the sound.
 */
using UnityEngine;

public class POP : MonoBehaviour
{

    public GameObject pop;
    // Use this for initialization
    void Start()
    {
        Collider2DEvent.Get(gameObject).Event_TriggerEnter2D += (go, other) =>
        {
            if (other.tag == "Player" || other.tag == "PlayerHead" || other.tag == "PlayerBody")
            {
                gameObject.GetComponent<Collider2D>().enabled = false;
                pop.GetComponent<Animator>().enabled = true;
                App.MgrAudio.MultPlay("big_bubble_pop", 1, 1);
            }
        };
    }
}
