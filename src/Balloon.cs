/*
 * Makes a balloon that drifts sideways on a timer and reacts in two ways. When the player enters
 * its trigger, the first rope link's body turns non-kinematic and the whole parent object is
 * destroyed ten seconds later. A click instead disables both colliders and runs BalloonBroken,
 * which stops the swing, freezes the body, recolours and animates the sprite, and starts the
 * rope's disappear coroutine.
 */
using UnityEngine;

public class Balloon : MonoBehaviour {

	public GameObject m_Trigger;

	public Color balloonColor;
	public GameObject m_Sprite;
	public MyRope rope; 
    private bool isbreak = false;
	// Use this for initialization
	void Start () {
		// First swing after 2 seconds, then every 5 seconds until BalloonBroken cancels it.
		InvokeRepeating ("BalloonSwing", 2, 5);

		Collider2DEvent.Get (m_Trigger).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other) {
			if (other.tag== "Player") {
				m_Trigger.GetComponent<Collider2D>().enabled=false;
				rope.chains[0].GetComponent<Rigidbody2D>().isKinematic=false;
				App.MgrAudio.MultPlay("balloon_fly",1,1);
				Destroy(transform.parent.gameObject,10);
			}
		};
		UIEventListener.Get (this.gameObject).onClick += delegate(GameObject go) {
			gameObject.GetComponent<Collider2D>().enabled=false;
			m_Trigger.GetComponent<Collider2D>().enabled=false;
            isbreak = true;
			BalloonBroken ();
		};
	}
	
	void BalloonSwing(){
		// Integer Random.Range excludes 5, so the push is a multiple of 10 from -40 to 40; a roll
		// of 3 pushes right with 30.
		GetComponent<Rigidbody2D> ().AddForce (Vector2.right * Random.Range (-4, 5) * 10);
	}

    
	void BalloonBroken(){
		App.MgrAudio.MultPlay("ballon_break",1,1);
		CancelInvoke ("BalloonSwing");
		gameObject.GetComponent<Rigidbody2D> ().isKinematic = true;
		m_Sprite.GetComponent<Collider2D> ().enabled = false;
		m_Sprite.GetComponent<SpriteRenderer> ().color = balloonColor;
		m_Sprite.GetComponent<Animator> ().enabled = true;
		StartCoroutine(rope.RopeDisappear());

	}
}
