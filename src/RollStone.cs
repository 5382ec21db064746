/*
 * A rolling stone that plays its rolling sound the first time it collides with an object named
 * "Di". On entering a trigger tagged "Water", it changes its sorting order and plays the hot-water
 * sound.
 */
using UnityEngine;

public class RollStone : MonoBehaviour {
    bool v;
	// Use this for initialization
	void Start () {
        Collider2DEvent.Get(gameObject).Event_ColliderEnter2D += (go, other) =>
        {
            // v is set on the first hit, so the rolling sound plays only once.
            if (other.gameObject.name== "Di"&&!v)
            {
                App.MgrAudio.Play("rolling_stone_down", false, 1, 1);
                v = true;
            }
        };
        Collider2DEvent.Get(gameObject).Event_TriggerEnter2D += (go, other) =>
        {
            // This check has no flag, so the water sound plays on every entry.
            if (other.tag == "Water")
            {
                GetComponent<SpriteRenderer>().sortingOrder = 19;
                App.MgrAudio.Play("into_hot_water", false, 1, 1);
            }
        };
	}
}
