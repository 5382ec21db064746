/*
 * Handles a coconut that can hit the player's head, bounce off the player, and play a landing
 * sound through an optional child trigger.
 */
using UnityEngine;

public class Coco : MonoBehaviour {

	public GameObject m_Trigger;

	void Start () {
		Collider2DEvent.Get(gameObject).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other) 
		{
			// A head hit pushes the coconut up and to the right and starts PlayerHitHead on the
			// T_RexControl found above the trigger.
			if( other.name == "HeadTrigger")
			{
				name = "CocoY";
				GetComponent<Rigidbody2D>().AddForce(new Vector2(2, 3));
				App.MgrAudio.MultPlay("ball_hit", 1f, 1f);
				StartCoroutine(other.GetComponentInParent<T_RexControl>().PlayerHitHead());
			}
		};


		Collider2DEvent.Get(gameObject).Event_ColliderEnter2D += delegate(GameObject go, Collision2D other) 
		{
			if(other.gameObject.tag == "Player")
			{
				App.MgrAudio.MultPlay("ball_hit", 1f, 1f);
				// Turning off the collider and raising the sort order to 150 lets the coconut fly
				// off, drawn in front, without further contacts. It is hidden 3 s later.
				gameObject.GetComponent<Collider2D>().enabled = false;
				gameObject.GetComponent<SpriteRenderer>().sortingOrder = 150;
				gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(2, 4), Random.Range(2, 4)));

				if(m_Trigger != null)
					m_Trigger.SetActive(false);

				App.MgrTool.YieldMethod(3f, delegate {
					gameObject.SetActive(false);
				});
			}
		};

		// Without m_Trigger, only the two handlers above are registered.
		if(m_Trigger == null)
			return;

		// Collision between the landing trigger and the object named HeadTrigger is ignored.
		// GameObject.Find requires that object to exist in the scene at Start.
		Physics2D.IgnoreCollision(m_Trigger.GetComponent<Collider2D>(), GameObject.Find("HeadTrigger").GetComponent<Collider2D>());

		Collider2DEvent.Get(m_Trigger).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other) 
		{
			if(other.tag == "Terrain")
			{
				App.MgrAudio.MultPlay("fall_down", 1f, 1f);
			}
		};
	} 
}
