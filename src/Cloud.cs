/*
 * Moves the object horizontally at speed world units per second. It wraps to the opposite bound
 * once it passes leftPositionX or rightPositionX.
 */
using UnityEngine;
public class Cloud : MonoBehaviour {

	public enum MoveDirection  
	{
		Left = 0,
		Right
	}

	public MoveDirection _moveDirection = MoveDirection.Left;

	public int leftPositionX = -20;
	public int rightPositionX = 20;
	public float speed = 0.3f;

	void Update () {

		if(_moveDirection == MoveDirection.Left) 
		{
			// Moving left at 0.3 units/s, the object reaches x = -20 after covering the span and
			// then jumps straight to x = 20, keeping y and z.
			if(transform.position.x <= leftPositionX) 
				transform.position = new Vector3(rightPositionX, transform.position.y, transform.position.z);
			else 
				transform.position += new Vector3(-Time.deltaTime * speed, 0, 0);
		} 
		else 
		{
			if(transform.position.x >= rightPositionX) 
				transform.position = new Vector3(leftPositionX, transform.position.y, transform.position.z);
			else 
				transform.position += new Vector3(Time.deltaTime * speed, 0, 0);
		}
	}
}
