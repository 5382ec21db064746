/*
 * Handles a collectible star. Its Animator switches on the first time it becomes visible. On
 * contact with any of three player tags, it disables its collider so it is collected once, plays a
 * disappear animation and sound, and destroys itself after 1 second.
 */
using UnityEngine;

public class Star : MonoBehaviour
{

	// Use this for initialization
	void Start () 
    {
        VisibleEvent.Get(gameObject).Event_BecameVisible += () =>
        {
            gameObject.GetComponent<Animator>().enabled = true;
        };
        Collider2DEvent.Get(gameObject).Event_TriggerEnter2D += (go, other) =>
        {
            if (other.tag == "PlayerHead" || other.tag == "Player" || other.tag == "PlayerBody")
            {
                gameObject.GetComponent<Collider2D>().enabled = false;
                GetComponent<Animator>().Play("StarDisappear Animation");
                Object.Destroy(gameObject, 1f);
                App.MgrAudio.MultPlay("coin_magic");
            }
        };
    }

}
