/*
 * Opens a two-leaf cage door with a switch. The switch press goes through PlayerGoToOpenSwitch, as
 * in the other cages. OpenDoor pans the camera by cameraMoveDis, deactivates the m_Collder object
 * and swings the doors open. It then brings the camera back and puts the player straight into
 * PlayerControl and idle.
 */
using UnityEngine;
using System.Collections;

public class Cage_Orange : MonoBehaviour {

	public GameObject m_Switch;
	public GameObject m_SwitchBar;
	private Vector2 tRexPoint;

	private T_RexControl _TRC;
	private GameObject m_Camera;

	public GameObject m_LeftDoor;
	public GameObject m_RightDoor;
	public GameObject m_Collder;

	/// <summary>
	/// This field is public, so a value set on the object overrides the 8.5 default for how far
	/// right the camera pans.
	/// </summary>
	public float cameraMoveDis = 8.5f;
	
	void Start () 
	{
		_TRC = GameObject.FindGameObjectWithTag ("Player").GetComponent<T_RexControl>();
		tRexPoint = new Vector2(m_Switch.transform.position.x - 6.3f, m_Switch.transform.position.y - 1f);

		m_Camera = Camera.main.gameObject;



		UIEventListener.Get(m_Switch).onPress += delegate(GameObject go, bool isDown) {

			if (isDown)
			{
				if (_TRC._ControlMode != T_RexControl.ControlMode.PlayerControl)
				{
					return;
				}
				
				App.MgrAudio.Play("click_touch_cartoon", false, 1, 1);
				App.MgrTool.TweenPress(m_Switch, 0.2f, 1.2f);
				App.MgrTool.TweenPress(m_SwitchBar, 0.2f, 1.2f);
				m_Switch.GetComponent<Collider2D>().enabled = false;
				
				_TRC.PlayerGoToOpenSwitch(gameObject, 0, m_SwitchBar, tRexPoint);
			}
		};
	}
	
	public IEnumerator OpenDoor(Vector3 cameraPos)
	{
        m_Camera.GetComponent<FollowTarget>().isFollow = false;
		TweenPosition.Begin (m_Camera, 1, cameraPos + new Vector3(cameraMoveDis, 0, 0) );
		yield return new WaitForSeconds (1.2f);

		// m_Collder is deactivated as the doors start to swing, 1.2 seconds in, just after the
		// 1-second camera pan ends.
		m_Collder.SetActive(false);
		App.MgrAudio.Play("metal_door_open_2", false, 1, 4);
		TweenRotation.Begin(m_LeftDoor, 0.6f, Quaternion.Euler(0, 0, -170));
		TweenRotation.Begin(m_RightDoor, 0.6f, Quaternion.Euler(0, 0, -10));
		yield return new WaitForSeconds (1);
		TweenPosition.Begin (m_Camera, 1, cameraPos);
		yield return new WaitForSeconds (1);
        m_Camera.GetComponent<FollowTarget>().isFollow = true;
        
		_TRC._ControlMode = T_RexControl.ControlMode.PlayerControl;
		_TRC.PlayerIdle();
	}
	
}
