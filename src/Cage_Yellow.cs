/*
 * Works like the purple/cyan cage, but opens with two lock tweens instead of lowering a cage. The
 * switch press hands off with id 501. CageOpen is not started here; it takes the camera position
 * to return to. It pans the camera, plays the door sound and the dinosaur's howl, slides the
 * locks, knocks the door loose, lets the dinosaur escape and pans back before restoring player
 * control.
 */
using UnityEngine;
using System.Collections;

public class Cage_Yellow : MonoBehaviour {
	
	public GameObject m_Switch;
	public GameObject m_SwitchBar;
	private Vector2 tRexPoint;
	private T_RexControl _TRC;
	private GameObject m_Camera;
	public GameObject door;
	public DinosaurAI _dinosaurAI;
	public TweenPosition lockTween_1;
	public TweenPosition lockTween_2;
	
	public float cameraMoveDis = 15f;
	
	void Start () {
		_TRC = GameObject.FindGameObjectWithTag("Player").GetComponent<T_RexControl>();
		// The standing point is fixed at Start, 6.3 units left of and 1 unit below the switch.
		tRexPoint = new Vector2(m_Switch.transform.position.x - 6.3f, m_Switch.transform.position.y - 1f);
		m_Camera = Camera.main.gameObject;

		UIEventListener.Get(m_Switch).onPress += delegate(GameObject go, bool isDown) 
		{
			if (!isDown)
				return;
			
			if(_TRC._ControlMode != T_RexControl.ControlMode.PlayerControl)
				return;
			
			App.MgrAudio.Play("click_touch_cartoon", false, 1f, 1f);
			App.MgrTool.TweenPress(m_Switch, 0.2f, 1.2f);
			App.MgrTool.TweenPress(m_SwitchBar, 0.2f, 1.2f);
			// Disabling the collider makes the switch single-use.
			m_Switch.GetComponent<Collider2D>().enabled = false;
			_TRC.PlayerGoToOpenSwitch(gameObject, 501, m_SwitchBar, tRexPoint);
		};
	}
	
	public IEnumerator CageOpen(Vector3 cameraPos)
	{
		// Following is suspended so FollowTarget does not fight the camera tween.
		m_Camera.GetComponent<FollowTarget>().isFollow = false;
		
		TweenPosition.Begin(m_Camera, 1.5f, cameraPos + new Vector3(cameraMoveDis, 0, 0));
		yield return new WaitForSeconds(1.7f);
		App.MgrAudio.Play("metal_door_open", false, 1f, 1f);
		yield return new WaitForSeconds(0.3f);

		_dinosaurAI.HappyHowl(true);
		yield return new WaitForSeconds(1.3f);

		// Both lock tweens must be set up in the scene. They play forward 0.5 s before the door is
		// released.
		lockTween_1.PlayForward();
		lockTween_2.PlayForward();
		yield return new WaitForSeconds(0.5f);

		// The door turns dynamic so the small rightward push and negative torque can tip it open.
		door.GetComponent<Rigidbody2D>().isKinematic = false;
		door.GetComponent<Rigidbody2D>().AddRelativeForce(Vector3.right * 2f);
		door.GetComponent<Rigidbody2D>().AddTorque(-1f);
		
		yield return new WaitForSeconds(0.7f);
		
		_dinosaurAI.Escape();
		
		yield return new WaitForSeconds(1f);
		
		TweenPosition.Begin(m_Camera, 1.5f, cameraPos);
		yield return new WaitForSeconds(1.5f);
		
		m_Camera.GetComponent<FollowTarget>().isFollow = true;
		
		StartCoroutine(_TRC.PlayerHappyHowl());
		yield return new WaitForSeconds(2f);
		
		Destroy(_dinosaurAI.gameObject);
		_TRC.RecoverPlayerControl();
	}
}
