/*
 * A rocker bar that tips when the player leaves its trigger. It turns to 60 degrees if the player
 * moves right at speed 1 or more, and to 120 degrees otherwise. The first exit rotates in 0.1 s
 * and later exits in 0.2 s.
 */
using UnityEngine;

public class RockerBar : MonoBehaviour {
    
    public GameObject m_bar;
    private int num;
    private float t;
	// Use this for initialization
	void Start () {
        Collider2DEvent.Get(gameObject).Event_TriggerExit2D += (go, other) =>
        {
            if (other.tag == "Player")
            {
                // num is raised only here, so it stops at 1 and every exit after the first uses
                // 0.2 s.
                if (num <= 0)
                {
                    t = 0.1f;
                    num++;
                }
                else
                {
                    t = 0.2f;
                }
                if (other.GetComponent<Rigidbody2D>().velocity.x >= 1)
                {
                    TweenRotation.Begin(m_bar,t, Quaternion.Euler(0, 0, 60));
                }
                else
                {
                    TweenRotation.Begin(m_bar, t, Quaternion.Euler(0, 0, 120));
                }
            }           
        };
	}
}
