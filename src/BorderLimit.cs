/*
 * Places this object at the screen's right edge in world x, keeping its y.
 */
using UnityEngine;

public class BorderLimit : MonoBehaviour {

	void Awake () {
		Vector2 temp = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,0,-10));
		transform.position=new Vector3(temp.x,transform.position.y,0);
	}
}
