/*
 * A crumbling bridge that drops its stones one by one when the player enters its trigger, while
 * the T-Rex runs under system control for 4.5 seconds. Macadam pairs a stone with a particle
 * system and hides the stone when it touches terrain. MacadamBridge hooks every stone at Start,
 * then handles the player's entry only once by disabling its own collider.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Macadam
{
    public GameObject stone;
    public ParticleSystem ps;

    public void CollisionGround()
    {
        // StonesDropDisappear turns each stone's collider into a trigger as the stone falls, and
        // terrain contact reported here hides it.
        Collider2DEvent.Get(stone).Event_TriggerEnter2D += (go, other) =>
        {
            if (other.tag=="Terrain")
            {
                stone.SetActive(false);
            }
        };
    }
}

public class MacadamBridge : MonoBehaviour {

    public float dropGap = 0.5f;
    public Macadam[] mdStone;
    public float scale = 0.95f; 

    private T_RexControl _TRC;
	// Use this for initialization
	void Start ()
    {
		for(int i =0;i<mdStone.Length;i++)
        {
            mdStone[i].CollisionGround();
        }

        Collider2DEvent.Get(gameObject).Event_TriggerEnter2D += (go, other) =>
        {
            if (other.tag == "Player")
            {
                // Caches the player's controller on the first entry.
                if (_TRC==null)
                {
                    _TRC = other.GetComponent<T_RexControl>();
                }
                // Disabling the bridge trigger keeps later entries from restarting the drop.
                gameObject.GetComponent<Collider2D>().enabled = false;
                StartCoroutine(StonesDropDisappear());
                _TRC.PlayerSystemRun();
                App.MgrTool.YieldMethod(4.5f, () => 
                {
                    _TRC.RecoverPlayerControl();
                });
            }
        };
	}
	
    /// <summary>
    /// Stones fall in array order, dropGap apart. With dropGap 0.5 and 6 stones, stone 0 shrinks at
    /// 0.5 s and falls at 1.0 s, and the last stone falls at 3.5 s.
    /// </summary>
    IEnumerator StonesDropDisappear()
    {
        yield return new WaitForSeconds(dropGap);
        for (int i = 0; i < mdStone.Length; i++)
        {
            // Each stone shrinks to scale one dropGap before it falls.
            mdStone[i].stone.transform.localScale = Vector3.one * scale;
            yield return new WaitForSeconds(dropGap);
            // Only even-indexed stones play a sound, picked at random from two crack clips.
            if (i%2==0)
            {
                int t = Random.Range(0, 2);
                if (t == 0) App.MgrAudio.MultPlay("rock_crack", 1, 1);
                else if (t == 1) App.MgrAudio.MultPlay("rock_creak_2", 1f, 1f);
            }
            mdStone[i].stone.GetComponent<Collider2D>().isTrigger = true;
            // A dynamic body lets gravity take the stone. The integer Range(2,6) times 10 gives a
            // torque of 20 to 50.
            mdStone[i].stone.GetComponent<Rigidbody2D>().isKinematic = false;
            mdStone[i].stone.GetComponent<Rigidbody2D>().AddTorque(Random.Range(2, 6) * 10);
        }
    }
}
