/*
 * Opens a cage holding two dinosaurs with a switch. A switch press in PlayerControl mode disables
 * the switch and calls PlayerGoToOpenSwitch. CageOpen takes the camera position to return to, then
 * pans the camera and animates the door parts. It lets the dinosaurs howl and escape, then
 * destroys them and restores player control.
 */
using UnityEngine;
using System.Collections;

public class Cage_LightBlue : MonoBehaviour {

	public GameObject m_Switch;
	public GameObject m_SwitchBar;
	private Vector2 tRexPoint;

	private T_RexControl _TRC;
	private GameObject m_Camera;

	/// <summary>
	/// CageOpen indexes door[0] to door[5], so six entries are needed. The first five are tweened
	/// by rotation or scale, and the sixth is moved to (0, -1).
	/// </summary>
	public GameObject[] door;

	private float cameraMoveDis = 16;

	/// <summary>
	/// At least two entries are needed, since indices 0 and 1 howl by index. Every entry escapes
	/// and is destroyed.
	/// </summary>
	public DinosaurAI[] _dinosaurAI;
	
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

				_TRC.PlayerGoToOpenSwitch(gameObject, 2, m_SwitchBar, tRexPoint);
			}
		};
	}

	public IEnumerator CageOpen (Vector3 cameraPos)
	{
        m_Camera.GetComponent<FollowTarget>().isFollow = false;
		// Camera following stays off for the whole sequence and comes back only after the camera
		// has returned to cameraPos.
		TweenPosition.Begin (m_Camera, 1.5f, cameraPos + new Vector3(cameraMoveDis, 0, 0) );
		yield return new WaitForSeconds (2);

		TweenRotation.Begin(door[0], 1, Quaternion.Euler(0,0,80));
		TweenRotation.Begin(door[1], 1, Quaternion.Euler(0,0,70));
		TweenScale.Begin(door[2], 1, Vector3.one);
		TweenRotation.Begin(door[3], 1, Quaternion.Euler(0,0,-70));
		TweenRotation.Begin(door[4], 1, Quaternion.Euler(0,0,-80));

		yield return new WaitForSeconds (0.2f);
		TweenPosition.Begin(door[5], 0.7f, new Vector2(0, -1));
		_dinosaurAI[0].HappyHowl(true);
		yield return new WaitForSeconds (0.5f);
		_dinosaurAI[1].HappyHowl(true);

		yield return new WaitForSeconds (1.5f);

		//成功
		for (int a = 0; a < _dinosaurAI.Length; a++)
		{
			_dinosaurAI[a].Escape();
		}

		yield return new WaitForSeconds (1);
		TweenPosition.Begin (m_Camera, 1.5f, cameraPos);

		yield return new WaitForSeconds (1.5f);
        m_Camera.GetComponent<FollowTarget>().isFollow = true;

		StartCoroutine(_TRC.PlayerHappyHowl());


		yield return new WaitForSeconds(2);
		
		for (int a = 0; a < _dinosaurAI.Length; a++)
		{
			Destroy (_dinosaurAI[a].gameObject);
		}
		
		_TRC.RecoverPlayerControl ();
	}

	
}
