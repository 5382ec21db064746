/*
 * Runs a cage break where a rolling stone smashes the cage apart. The stone entering the start
 * trigger takes input from the player, stops the rolling sound and runs two coroutines side by
 * side. StoneRolling keeps spinning the stone, and CageOpen handles the camera and the dinosaur.
 * As the stone passes each cage part's trigger, that part breaks once, with randomized physics and
 * a crash sound. Every trigger ignores colliders other than the stone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Cage_Wood : MonoBehaviour {

	public GameObject m_Trigger;
	public GameObject stone;
	private T_RexControl _TRC;
	private GameObject m_Camera;
	public DinosaurAI _dinosaurAI;

	public GameObject cageDoor_1;
	public GameObject[] door_1;
	public GameObject cageWood_1;
	public GameObject[] wood_1;
	public GameObject cageWood_2;
	public GameObject[] wood_2;
	public GameObject cageDoor_2;
	public GameObject[] door_2;


	private float cameraMoveDis = 15.5f;

	void Start () {
		m_Camera = Camera.main.gameObject;
		_TRC = GameObject.FindGameObjectWithTag("Player").GetComponent<T_RexControl>();

		Collider2DEvent.Get(m_Trigger).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other) 
		{
			if(other.gameObject != stone)
				return;

			// The start trigger is disabled so a second stone contact cannot restart the sequence.
			m_Trigger.GetComponent<Collider2D>().enabled = false;

			_TRC.PlayerLoseIdle();
			_TRC._MoveMode = T_RexControl.MoveMode.Run;
			// The player's hand collider is switched off for the rest of the sequence.
			_TRC.playerHand.GetComponent<Collider2D>().enabled = false;

			App.MgrAudio.Stop("rolling_stone_loop");
			StartCoroutine(StoneRolling());
			StartCoroutine(CageOpen());
		};

		Collider2DEvent.Get(cageDoor_1).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other) 
		{
			if(other.gameObject != stone)
				return;

			cageDoor_1.GetComponent<Collider2D>().enabled = false;

			WoodBreakAudio();

			// Indices 0 and 1 are used directly, so door_1 needs at least two elements. Each pass
			// adds torque to both of them again, so with n elements each one gets n torque
			// impulses.
			for(int i = 0; i < door_1.Length; i++)
			{
				door_1[i].GetComponent<Rigidbody2D>().isKinematic = false;
				// Random.Range with ints excludes the upper bound, so the x force is 100 to 190 in
				// steps of 10, with a fixed upward 100.
				door_1[i].GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(10, 20) * 10, 100));
				// The float torque falls between 100 and 200. The next line uses a negative range,
				// so element 1 spins the opposite way.
				door_1[0].GetComponent<Rigidbody2D>().AddTorque(UnityEngine.Random.Range(2f, 4f) * 50);
				door_1[1].GetComponent<Rigidbody2D>().AddTorque(UnityEngine.Random.Range(-2f, -4f) * 50);
			}
		};

		Collider2DEvent.Get(cageDoor_2).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other) 
		{
			if(other.gameObject != stone)
				return;
			
			cageDoor_2.GetComponent<Collider2D>().enabled = false;
			
			WoodBreakAudio();
			
			for(int i = 0; i < door_2.Length; i++)
			{
				door_2[i].GetComponent<Rigidbody2D>().isKinematic = false;
				door_2[i].GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(10, 20) * 10, 100));
				door_2[0].GetComponent<Rigidbody2D>().AddTorque(UnityEngine.Random.Range(2f, 4f) * 50);
				door_2[1].GetComponent<Rigidbody2D>().AddTorque(UnityEngine.Random.Range(-2f, -4f) * 50);
			}
		};

		Collider2DEvent.Get(cageWood_1).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other) 
		{
			if(other.gameObject != stone)
				return;
			
			cageWood_1.GetComponent<Collider2D>().enabled = false;

			WoodBreakAudio();

			// Only wood_1[0] is freed to fall. wood_1[1] stays kinematic and is just tilted to -24
			// degrees over 0.2 s.
			wood_1[0].GetComponent<Rigidbody2D>().isKinematic = false;
			wood_1[0].GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(10, 20) * 10, 100));
			wood_1[0].GetComponent<Rigidbody2D>().AddTorque(UnityEngine.Random.Range(2f, 4f) * 50);
			TweenRotation.Begin(wood_1[1], 0.2f, Quaternion.Euler(0f, 0f, -24f));
		};

		Collider2DEvent.Get(cageWood_2).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other) 
		{
			if(other.gameObject != stone)
				return;
			
			cageWood_2.GetComponent<Collider2D>().enabled = false;

			WoodBreakAudio();

			// This mirrors wood_1 with the roles swapped. wood_2[1] falls with negative torque,
			// and wood_2[0] tilts to 14 degrees.
			wood_2[1].GetComponent<Rigidbody2D>().isKinematic = false;
			wood_2[1].GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(10, 20) * 10, 100));
			wood_2[1].GetComponent<Rigidbody2D>().AddTorque(UnityEngine.Random.Range(-2f, -4f) * 50);
			TweenRotation.Begin(wood_2[0], 0.2f, Quaternion.Euler(0f, 0f, 14f));
		};
	}

	void WoodBreakAudio()
	{
		// The integer Random.Range(1, 3) yields 1 or 2, so one of two crash clips is chosen.
		App.MgrAudio.MultPlay("wood_crash_" + UnityEngine.Random.Range(1, 3), 1f, 1f);
	}
	
	IEnumerator StoneRolling()
	{
		// Drag is removed while the stone is pushed, so the torque keeps it rolling freely.
		stone.GetComponent<Rigidbody2D>().drag = 0;

		int i = 0;
		// This gives 19 impulses of -400 torque at 0.1 s intervals, about 1.9 s of driven rolling.
		while(i < 19)
		{
			i++;
			stone.GetComponent<Rigidbody2D>().AddTorque(-400);
			yield return new WaitForSeconds(0.1f);
		}

		// After the push, high drag brings the stone to rest, and its tag and layer are changed to
		// 21.
		stone.GetComponent<Rigidbody2D>().drag = 5;
		stone.gameObject.tag = "Untagged";
		stone.gameObject.layer = 21;
	}

	IEnumerator CageOpen()
	{
		// The camera position at trigger time is captured as the point to pan back to.
		Vector3 cameraPos = m_Camera.transform.position;

		m_Camera.GetComponent<FollowTarget>().isFollow = false;
		TweenPosition.Begin(m_Camera, 1.5f, cameraPos + new Vector3(cameraMoveDis, 0, 0));
		
		// The 3 s wait outlasts the 1.5 s pan, giving the stone time to reach the cage parts.
		yield return new WaitForSeconds(3f);

		_dinosaurAI.HappyHowl(true);
		yield return new WaitForSeconds(2.5f);
		
		_dinosaurAI.Escape();
		
		yield return new WaitForSeconds(1f);
		
		TweenPosition.Begin(m_Camera, 1.5f, cameraPos);
		yield return new WaitForSeconds(1.5f);
		
		m_Camera.GetComponent<FollowTarget>().isFollow = true;
		
		StartCoroutine(_TRC.PlayerHappyHowl());
		yield return new WaitForSeconds(2f);
		
		Destroy(_dinosaurAI.gameObject);
		
		// Control returns only after the howl and the dinosaur's removal, matching the
		// switch-driven cages.
		_TRC.RecoverPlayerControl();
	}
}
