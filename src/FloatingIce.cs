/*
 * While the player is on the ice, obj turns dynamic and falls under physics. When the player
 * leaves, obj is frozen again and put back at local y = 1.
 */
using UnityEngine;

public class FloatingIce : MonoBehaviour 
{
	public GameObject obj;

	void Start () 
	{
		Collider2DEvent.Get(gameObject).Event_ColliderEnter2D += delegate(GameObject go, Collision2D other) 
		{
			if(other.gameObject.tag == "Player") 
			{
				App.MgrAudio.MultPlay("into_water", 1f, 1f);
				obj.GetComponent<Rigidbody2D>().isKinematic = false;
			}
		};

		Collider2DEvent.Get(gameObject).Event_ColliderExit2D += delegate(GameObject go, Collision2D other) 
		{
			if(other.gameObject.tag == "Player") 
			{
				obj.GetComponent<Rigidbody2D>().isKinematic = true;
				// Resetting the local y restores the starting height, so the ice can sink again on
				// the next landing.
				obj.transform.localPosition = new Vector2(obj.transform.localPosition.x, 1f);
			}
		};

	}
}
