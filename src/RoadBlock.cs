/*
 * A road block the player knocks away in two hits. The first collision nudges it. The second
 * disables its collider, draws it on top, flings and spins it in the push direction and destroys
 * it after 3 seconds. d holds the last push direction and is updated only when the player's
 * horizontal speed exceeds 1.
 */
using UnityEngine;

public class RoadBlock : MonoBehaviour {

    int num;
    int d = 1;
	// Use this for initialization
	void Start () {
        Collider2DEvent.Get(gameObject).Event_ColliderEnter2D += (go, other) =>
        {
            if (other.gameObject.tag == "Player")
            {
                App.MgrAudio.MultPlay("bone_touch", 1, 1);
                // At speeds between -1 and 1, d keeps its previous value, which starts at 1
                // (rightward).
                if (other.rigidbody.velocity.x>1)
                {
                    d = 1;
                }
                else if (other.rigidbody.velocity.x<-1)
                {
                    d = -1;
                }
                // num counts hits, and only the first hit takes this branch.
                if (num == 0)
                {
                    num++;
                    GetComponent<Rigidbody2D>().AddForce(new Vector2(2*d, 3));
                }
                else
                {
                    gameObject.GetComponent<Collider2D>().enabled = false;
                    gameObject.GetComponent<SpriteRenderer>().sortingOrder = 150;
                    // Force and torque both scale with d, so a leftward hit (d -1) flings the
                    // block left and reverses its spin.
                    GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(2.6f*d, 4f*d), Random.Range(2, 4)));
                    GetComponent<Rigidbody2D>().AddTorque(-Random.Range(2.2f, 4.4f) * d*50);
                    Destroy(gameObject, 3);
                }
            }
        };
	}
}
