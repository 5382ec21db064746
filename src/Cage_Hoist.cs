/*
 * Opens a double-door cage with a switch and lifts the board inherited from Hoist to free a
 * dinosaur. A switch press in PlayerControl mode disables the switch and calls
 * PlayerGoToOpenSwitch. CageOpen then pans the camera and slides the doors apart. It raises the
 * board and plays the dinosaur's escape before it restores the camera and player control.
 */
using UnityEngine;
using System.Collections;

public class Cage_Hoist : Hoist {

	public GameObject m_Switch;
	public GameObject m_SwitchBar;
	private Vector2 tRexPoint;
	
	private T_RexControl _TRC;
	private GameObject m_Camera;
	
	public GameObject leftDoor;
	public GameObject rightDoor;
	
	public GameObject ground;
	
	public DinosaurAI _dinosaurAI;
	
	void Start () 
	{

		BarForm();
		
		_TRC = GameObject.FindGameObjectWithTag ("Player").GetComponent<T_RexControl>();
		// The T-Rex stands 6.3 units left of and 1 below the switch. For example, a switch at (10,
		// 2) gives (3.7, 1).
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

				_TRC.PlayerGoToOpenSwitch(gameObject, 602, m_SwitchBar, tRexPoint);
			}
		};
	}
	
	void Update () 
	{
		// While isForm is true, BarForm is reapplied every frame so it follows the board tween.
		// CageOpen sets isForm only for the lift.
		if (isForm == true)
		{
			BarForm();
		}
	}

	public IEnumerator CageOpen(Vector3 cameraPos)
	{
        m_Camera.GetComponent<FollowTarget>().isFollow = false;
		TweenPosition.Begin (m_Camera, 1.5f, cameraPos + new Vector3(15, 0, 0) );
		yield return new WaitForSeconds (1.7f);

        TweenPosition.Begin(leftDoor, 2.0f, new Vector2(-11.5f, leftDoor.transform.localPosition.y)).method = UITweener.Method.EaseInOut;
        TweenPosition.Begin(rightDoor, 2.0f, new Vector2(11.5f, rightDoor.transform.localPosition.y)).method = UITweener.Method.EaseInOut;

		App.MgrAudio.Play("machine_move", false, 1, 1.1f);
		yield return new WaitForSeconds (2);
        // The ground collider is off from just before the board starts to rise until 3 seconds
        // later, when the 3-second board tween has ended.
        ground.GetComponent<Collider2D>().enabled = false;



		isForm = true;
		TweenPosition.Begin (board, 3f, new Vector2(0, 5.6f) );
		App.MgrAudio.Play("small_gear_loop", true, 1, 1);
		yield return new WaitForSeconds (2.5f);

		App.MgrAudio.Play("bridge_end", false, 1, 1);
		App.MgrAudio.Stop("small_gear_loop");
		yield return new WaitForSeconds (0.5f);

        _dinosaurAI.HappyHowl(true);
        ground.GetComponent<Collider2D>().enabled = true;
        isForm = false;

        yield return new WaitForSeconds(1.5f);
        _dinosaurAI.Escape();

		yield return new WaitForSeconds (1);
		TweenPosition.Begin (m_Camera, 1.5f, cameraPos);

		yield return new WaitForSeconds (1.5f);
        m_Camera.GetComponent<FollowTarget>().isFollow = true;

		StartCoroutine(_TRC.PlayerHappyHowl());

		yield return new WaitForSeconds (2);
		
		Destroy (_dinosaurAI.gameObject);
		_TRC.RecoverPlayerControl ();
	}
	
}
