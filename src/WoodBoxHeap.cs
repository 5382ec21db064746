/*
 * Stack of boxes knocked over by a fast player head. The hit starts the player's knock coroutine,
 * tips the heap, pushes the upper boxes in the direction of travel, arms every box to burst on
 * Terrain and shows the meat 2 seconds after the hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WoodBoxHeap : MonoBehaviour
{
    public GameObject [] woodBox;
    public Meat _meat;

    void Start()
    {
        Collider2DEvent.Get(gameObject).Event_TriggerEnter2D += delegate (GameObject go, Collider2D other) {
            if (other.tag == "PlayerHead")
            {
                // Speed is read from the head's parent body. Only an x speed above 3 in either
                // direction counts, and the collider is then switched off so the heap falls once.
                if (Mathf.Abs(other.transform.parent.GetComponent<Rigidbody2D>().velocity.x) > 3f)
                {
                    gameObject.GetComponent<Collider2D>().enabled = false;
                    StartCoroutine(other.transform.GetComponentInParent<T_RexControl>().PlayerKnock());
                    if (other.transform.parent.GetComponent<Rigidbody2D>().velocity.x > 3f)
                    {
                        StartCoroutine(BoxDown(1));
                    }
                    else if(other.transform.parent.GetComponent<Rigidbody2D>().velocity.x < -3f){ 
                        StartCoroutine(BoxDown(-1));
                    }
                }
            }
        };
    }

    IEnumerator BoxDown(int d)
    {
        yield return new WaitForSeconds(0.5f);
        // The int Range excludes 4, so the sound is wooden_damage_1, _2 or _3.
        int r = Random.Range(1, 4);
        App.MgrAudio.Play("wooden_damage_"+r, false, 1, 1);
        TweenRotation.Begin(gameObject, 0.5f, Quaternion.Euler(0, 0, -90));
        // woodBox[0] gets no push. Index 1 must exist, and index 2 is pushed only when present.
        woodBox[1].GetComponent<Rigidbody2D>().AddTorque(d * 360);
        woodBox[1].GetComponent<Rigidbody2D>().AddForce(d * Vector2.right * 200);
        if (woodBox.Length >= 3)
        {
            woodBox[2].GetComponent<Rigidbody2D>().AddTorque(d * 240);
            woodBox[2].GetComponent<Rigidbody2D>().AddForce(d * Vector2.right * 300);
        }
        // Each box becomes a trigger and is armed to burst on Terrain.
        BoxGrop();
        yield return new WaitForSeconds(1.5f);
        StartCoroutine(_meat.MeatShow(true));
    }

    //木箱迸裂成的木板，添加碰撞的通用方法
    void BoxGrop()
    {
        for (int i = 0; i < woodBox.Length; i++)
        {
            woodBox[i].GetComponent<Collider2D>().isTrigger = true;
            woodBox[i].GetComponent<WoodBox>().BoxEvent();
        }
    }
}
