/*
 * Operates an ice cake lift worked by a switch. Pressing the switch while the player has control
 * disables it and sends the player to open it through PlayerGoToOpenSwitch. Entering downTrigger
 * runs BridgeDown, which carries the player down, stretches the ropes and then re-enables the
 * switch. Entering loopTrigger snaps the platform and ropes into the down layout with no tween.
 * BridgeUp is public and is not started here.
 */
using UnityEngine;
using System.Collections;

public class Bridge_IceCake : MonoBehaviour {
	public GameObject m_Switch,m_SwitchBar;
	private Vector2 tRexPoint;
	private T_RexControl _TRC;
	public GameObject iceCake;
	public GameObject downTrigger, loopTrigger;
	public GameObject[] ropes;
	public GameObject otherRope;
	// Use this for initialization
	void Start () {
		_TRC = GameObject.FindGameObjectWithTag("Player").GetComponent<T_RexControl>();
		// Fixed once from the switch position; a switch at (10, 2) gives a target of (3.7, 1).
		tRexPoint=new Vector2(m_Switch.transform.position.x-6.3f,m_Switch.transform.position.y-1);
		UIEventListener.Get (m_Switch).onPress += delegate(GameObject go, bool isDown) {
			if (isDown) {
				// Presses are ignored during any scripted move, so the switch cannot restart the
				// lift mid-ride.
				if (_TRC._ControlMode!=T_RexControl.ControlMode.PlayerControl) {
					return;
				}
				App.MgrAudio.Play("click_touch_cartoon",false);
				App.MgrTool.TweenPress(m_Switch, 0.2f, 1.2f);
				App.MgrTool.TweenPress(m_SwitchBar, 0.2f, 1.2f);
				m_Switch.GetComponent<Collider2D>().enabled=false;
				_TRC.PlayerGoToOpenSwitch(this.gameObject,601,m_SwitchBar,tRexPoint);
			}
		};

		Collider2DEvent.Get (downTrigger).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other) {
			if(other.tag=="Player"){
				downTrigger.GetComponent<Collider2D>().enabled=false;
				StartCoroutine(BridgeDown());
				m_SwitchBar.GetComponent<TweenScale>().enabled=true;
				m_SwitchBar.transform.localRotation =Quaternion.Euler(0,0,80);
			}
		};
		Collider2DEvent.Get (loopTrigger).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other) {
			if(other.tag=="Player"){
				loopTrigger.GetComponent<Collider2D>().enabled=false;
				downTrigger.GetComponent<Collider2D>().enabled=false;
				m_Switch.GetComponent<Collider2D>().enabled=true;
				// An instant reset with no tweens: platform at local zero, otherRope shown and
				// every rope stretched to 1.08 in y.
				iceCake.transform.localPosition=Vector2.zero;
				otherRope.SetActive(true);
				for(int i=0;i<ropes.Length;i++){
					ropes[i].transform.localScale = new Vector3(1,1.08f,1);
				}
				m_SwitchBar.transform.localRotation =Quaternion.Euler(0,0,80);
			}
		};
	}

	public IEnumerator BridgeUp(){
		yield return new WaitForSeconds(0.25f);
		// Parenting carries the player through the 3 s rise; release comes at 3.25 s, just as the
		// tween started at 0.25 s ends.
		_TRC.transform.SetParent(iceCake.transform);
		TweenPosition.Begin(iceCake,3,new Vector2(0,16.2f)).method=UITweener.Method.EaseInOut;
		App.MgrAudio.Play("gears_loop", true,1, 1);
		yield return new WaitForSeconds(2f);

		for(int i=0;i<ropes.Length;i++){
			TweenScale.Begin(ropes[i],1,Vector2.one).method=UITweener.Method.EaseInOut;
		}
		otherRope.SetActive(false);
		
		yield return new WaitForSeconds(0.5f);
		App.MgrAudio.Play("bridge_end", false,1, 1);
		App.MgrAudio.Stop("gears_loop");
		yield return new WaitForSeconds(0.5f);
		// Both triggers are re-armed only after arrival at the top.
		downTrigger.GetComponent<Collider2D>().enabled=true;
		loopTrigger.GetComponent<Collider2D>().enabled=true;
		_TRC.transform.SetParent(null);
		_TRC._ControlMode=T_RexControl.ControlMode.PlayerControl;
		_TRC.PlayerIdle();
		
	}


	IEnumerator BridgeDown(){
		// Called before the delay, so the player stops idling before the platform starts moving.
		_TRC.PlayerLoseIdle();
		yield return new WaitForSeconds(0.25f);
		_TRC.transform.SetParent(iceCake.transform);
		TweenPosition.Begin(iceCake,3,Vector2.zero).method=UITweener.Method.EaseInOut;
		App.MgrAudio.Play("gears_loop", true,1, 1);
		
		for(int i=0;i<ropes.Length;i++){
			// Stretches the ropes to 1.08 while the platform descends, the reverse of BridgeUp's
			// shrink to 1.
			TweenScale.Begin(ropes[i],1,Vector2.one*1.08f).method=UITweener.Method.EaseInOut;
		}
		otherRope.SetActive(true);
		
		yield return new WaitForSeconds(2.5f);
		App.MgrAudio.Play("bridge_end", false,1, 1);
		App.MgrAudio.Stop("gears_loop");
		yield return new WaitForSeconds(0.5f);
		m_Switch.GetComponent<Collider2D>().enabled=true;
		_TRC.transform.SetParent(null);
		_TRC._ControlMode=T_RexControl.ControlMode.PlayerControl;
		_TRC.PlayerIdle();
	}
}
