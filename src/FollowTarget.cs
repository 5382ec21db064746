/*
 * Moves the camera to follow a target with an offset, optionally clamps it inside a rectangle, and
 * draws the main camera's view outline with debug lines.
 */
using UnityEngine;

public class FollowTarget : MonoBehaviour {
	public Transform target;
	public Vector2 deviation;
	public bool borderLimit;
	public Vector2 maxBorder;
	public Vector2 minBorder;


	public bool isFollow = true;

	void LateUpdate ()
	{
		// Following runs in LateUpdate so it uses the target's position after this frame's Update
		// movement.
		if (isFollow && target!=null)
		{
			transform.position = new Vector3(target.position.x + deviation.x, target.position.y + deviation.y, transform.position.z);
		}

		// Clamping applies even when isFollow is false, so tweened camera moves are kept inside
		// the borders too. For example, x = -5 with minBorder.x = -3 becomes -3.
		if(borderLimit)
		{
			if(transform.position.x <= minBorder.x)
				transform.position = new Vector3(minBorder.x, transform.position.y, transform.position.z);
			else if(transform.position.x >= maxBorder.x)
				transform.position = new Vector3(maxBorder.x, transform.position.y, transform.position.z);

			if(transform.position.y >= maxBorder.y)
				transform.position = new Vector3(transform.position.x, maxBorder.y, transform.position.z);
			else if(transform.position.y <= minBorder.y)
				transform.position = new Vector3(transform.position.x, minBorder.y, transform.position.z);
		}
		DrawLine();
	}

	/// <summary>
	/// The four screen corners are projected at depth 10 and joined into a rectangle with
	/// Debug.DrawLine. Camera.main is used, which need not be this object.
	/// </summary>
	void DrawLine()
	{
		Vector2 a = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 10));
		Vector2 b = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height, 10));
		Vector2 c = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 10));
		Vector2 d = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 10));

		Debug.DrawLine(a, b);
		Debug.DrawLine(a, c);
		Debug.DrawLine(b, d);
		Debug.DrawLine(c, d);
	}
}
