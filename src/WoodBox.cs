/*
 * Breakable box. After BoxEvent arms it, trigger contact with Terrain freezes the box, flings its
 * wood pieces with random force and spin, fades all its sprites out and destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WoodBox : MonoBehaviour
{
    public GameObject [] wood;

    //木箱子碰撞障碍后，爆裂成木板的通用方法
    public void BoxEvent()
    {
        Collider2DEvent.Get(gameObject).Event_TriggerStay2D += delegate (GameObject go, Collider2D other)
        {
            if (other.tag == "Terrain")
            {
                // Turning off the collider stops further stay events, so the burst runs once.
                gameObject.GetComponent<Collider2D>().enabled = false;
                gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                gameObject.GetComponent<Rigidbody2D>().isKinematic = true;
                for (int i = 0; i < wood.Length; i++)
                {
                    wood[i].GetComponent<Rigidbody2D>().isKinematic = false;
                    // The vertical force is an int from -3 to 3 times 100, so -300 to 300. The
                    // torque is a float from -40 to 50.
                    wood[i].GetComponent<Rigidbody2D>().AddForce(Vector2.up * Random.Range(-3, 4) * 100);
                    wood[i].GetComponent<Rigidbody2D>().AddTorque(Random.Range(-4f, 5f) * 10);
                }
                StartCoroutine(BoxDisappear());
            }
        };
    }

    //木板的缓慢消失
    IEnumerator BoxDisappear()
    {
        yield return new WaitForSeconds(0.5f);
        SpriteRenderer[] sr = gameObject.GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < sr.Length; i++)
        {
            // Each fade starts 0.5 s after the burst and lasts 1 s. It covers the box's own
            // renderer and all child renderers, and the object is destroyed when the fades end.
            TweenAlpha.Begin(sr[i].gameObject, 1, 0);
        }
        yield return new WaitForSeconds(1);
        Destroy(gameObject);
    }
}
