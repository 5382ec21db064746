/*
 * Runs a scripted scene when the player enters this trigger. The collider turns off and the player
 * loses idle. Battle then pans the camera right, shows the meat and brings in the velociraptor. It
 * pans back, restores camera follow and player control, and deactivates this object.
 */
using UnityEngine;
using System.Collections;

public class BattleToVct : MonoBehaviour {

	public Velociraptor _velociraptor;
	public Meat _meat;
	private T_RexControl _TRC;
	private GameObject m_Camera;
	private Vector3 cameraPos;


	// Use this for initialization
	void Start () {
		m_Camera = Camera.main.gameObject;
		Collider2DEvent.Get(this.gameObject).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other) {
			if (other.tag == "Player"){
				GetComponent<Collider2D>().enabled = false;
				_TRC = other.GetComponent<T_RexControl>();
				_TRC.PlayerLoseIdle();

				StartCoroutine(Battle());
			}
		};
	}


	IEnumerator Battle(){
		yield return new WaitForSeconds(0.5f);

		// Captured after the first wait, so every later pan is an offset from where the following
		// camera stopped.
		cameraPos = m_Camera.transform.position;

		// Following stays off until the camera has been tweened back to cameraPos at the end.
		m_Camera.GetComponent<FollowTarget>().isFollow = false;
		TweenPosition.Begin(m_Camera,1.5f,cameraPos+new Vector3(13.5f,0,0));

		yield return new WaitForSeconds(1.5f);
		StartCoroutine(_meat.MeatShow(false));

		yield return new WaitForSeconds(1f);
		_velociraptor.gameObject.SetActive(true);
		_velociraptor._VctState=Velociraptor.VctState.Come;

		yield return new WaitForSeconds(4);
		TweenPosition.Begin(m_Camera,1.5f,cameraPos+new Vector3(4.5f,0,0));
		yield return new WaitForSeconds(8);
		TweenPosition.Begin(m_Camera,1f,cameraPos);
		
		yield return new WaitForSeconds(1f);
		_velociraptor.gameObject.SetActive(false);
		m_Camera.GetComponent<FollowTarget>().isFollow = true;
		_TRC._ControlMode=T_RexControl.ControlMode.PlayerControl;
		_TRC.PlayerIdle();
		_meat.MeatCanClick();

		// Deactivating this object ends the scene; its collider was already off, so it cannot fire
		// twice.
		this.gameObject.SetActive(false);
	}
}
