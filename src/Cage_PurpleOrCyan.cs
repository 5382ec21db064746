/*
 * Drives a switch-operated cage release. Pressing the switch while the player has control plays
 * feedback, disables the switch's collider so it reacts only once, and passes this object, the bar
 * and a standing point to T_RexControl.PlayerGoToOpenSwitch. CageDown is not started here; it
 * takes the camera position to return to. It pans the camera, lowers the cage, knocks the door
 * loose with physics, lets the dinosaur escape and pans back, then destroys the dinosaur and gives
 * control back to the player.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class Cage_PurpleOrCyan : MonoBehaviour {

	public GameObject m_Switch;
	public GameObject m_SwitchBar;
	private Vector2 tRexPoint;
	private T_RexControl _TRC;
	private GameObject m_Camera;
	public GameObject cage;
	public GameObject rope;
	public GameObject door;
	public DinosaurAI _dinosaurAI;

	private float cameraMoveDis = 14f;
	public float cageDownDis = -1.95f;

	void Start () {
		_TRC = GameObject.FindGameObjectWithTag("Player").GetComponent<T_RexControl>();
		// The standing point is computed once, 6.3 units left of and 1 unit below the switch; a
		// switch at (10, 2) gives (3.7, 1). Later switch movement is not reflected.
		tRexPoint = new Vector2(m_Switch.transform.position.x - 6.3f, m_Switch.transform.position.y - 1f);
		m_Camera = Camera.main.gameObject;

		UIEventListener.Get(m_Switch).onPress += delegate(GameObject go, bool isDown) 
		{
			// Only the press-down edge acts; the release callback returns here.
			if (!isDown)
				return;

			if(_TRC._ControlMode != T_RexControl.ControlMode.PlayerControl)
				return;

			App.MgrAudio.Play("click_touch_cartoon", false, 1f, 1f);
			App.MgrTool.TweenPress(m_Switch, 0.2f, 1.2f);
			App.MgrTool.TweenPress(m_SwitchBar, 0.2f, 1.2f);
			m_Switch.GetComponent<Collider2D>().enabled = false;
			_TRC.PlayerGoToOpenSwitch(gameObject, 1, m_SwitchBar, tRexPoint);
		};
	}

	public IEnumerator CageDown(Vector3 cameraPos)
	{
		// Following is turned off first, or FollowTarget.LateUpdate would overwrite the tweened
		// camera position every frame.
		m_Camera.GetComponent<FollowTarget>().isFollow = false;

		TweenPosition.Begin(m_Camera, 1.5f, cameraPos + new Vector3(cameraMoveDis, 0, 0));
		// The 1.7 s wait covers the 1.5 s pan plus a short margin before the cage starts moving.
		yield return new WaitForSeconds(1.7f);
		if(rope != null)
			TweenScale.Begin(rope, 2f, new Vector2(1f, 7.5f));
		TweenPosition.Begin(cage, 2f, new Vector2(cage.transform.localPosition.x, cageDownDis));
		App.MgrAudio.Play("metal_door_open", false, 1f, 1f);
		yield return new WaitForSeconds(0.3f);

		_dinosaurAI.HappyHowl(true);
		yield return new WaitForSeconds(1.8f);

		// The door must become non-kinematic before the force and torque calls, which only affect
		// dynamic bodies.
		door.GetComponent<Rigidbody2D>().isKinematic = false;
		door.GetComponent<Rigidbody2D>().AddRelativeForce(Vector3.right * 2f);
		door.GetComponent<Rigidbody2D>().AddTorque(-1f);

		yield return new WaitForSeconds(0.7f);

		_dinosaurAI.Escape();

		yield return new WaitForSeconds(1f);

		TweenPosition.Begin(m_Camera, 1.5f, cameraPos);
		yield return new WaitForSeconds(1.5f);

		// Following resumes only after the 1.5 s return pan has finished, so the pan is not cut
		// short.
		m_Camera.GetComponent<FollowTarget>().isFollow = true;

		StartCoroutine(_TRC.PlayerHappyHowl());
		yield return new WaitForSeconds(2f);

		// The player regains control only after the 2 s howl and the dinosaur's removal.
		Destroy(_dinosaurAI.gameObject);
		_TRC.RecoverPlayerControl();
	}
}
