/*
 * Drives two hanging bridges, a small one and a big one, each toggled by a pair of triggers. The
 * right trigger raises a bridge only while it is down, and the left trigger lowers it only while
 * it is up. Each move plays that bridge's tweens forward or in reverse, starts the looping machine
 * sound and parents the player to the bridge. PlayerState then holds the player under system
 * control for 3 s on the small bridge or 5 s on the big one. After that it stops the loop, plays
 * the end sound and returns control.
 */
using UnityEngine;
using System.Collections;

public class Bridge_Hang : MonoBehaviour {

	enum SmallBridgeState{
		Down,
		Up
	}
	enum BigBridgeState{
		Down,
		Up
	}
	public GameObject smallBridge, smallRope, bigBridge, bigRope,bigPoint;
	public GameObject sLTrigger, sRTrigger, bLTrigger, bRTrigger;
	private T_RexControl _tRC;
	/// <summary>
	/// Both states start at Down, the enum default, so the first move on either bridge must come
	/// from its right trigger.
	/// </summary>
	SmallBridgeState _smallBridgeState ;
	BigBridgeState _bigBridgeState;

	// Use this for initialization
	void Start () {
		
		Collider2DEvent.Get (sRTrigger).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other) {
			if(other.tag=="Player"&&_smallBridgeState==SmallBridgeState.Down){
				_smallBridgeState=SmallBridgeState.Up;
				smallBridge.GetComponent<TweenPosition>().PlayForward();				
				smallRope.GetComponent<TweenScale>().PlayForward();
				
				App.MgrAudio.Play("machine-move-loop", true,0.5f, 0.65f);
				// Parenting makes the player ride along while the bridge tween runs.
				other.transform.parent = smallBridge.transform;
				StartCoroutine(PlayerState(other.gameObject,3));
			}
		};
		Collider2DEvent.Get (sLTrigger).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other) {
			if(other.tag=="Player"&&_smallBridgeState==SmallBridgeState.Up){
				_smallBridgeState=SmallBridgeState.Down;
				smallBridge.GetComponent<TweenPosition>().PlayReverse();
				
				smallRope.GetComponent<TweenScale>().PlayReverse();
				
				App.MgrAudio.Play("machine-move-loop", true,0.5f, 0.65f);
				other.transform.parent = smallBridge.transform;
				StartCoroutine(PlayerState(other.gameObject,3));
			}
		};

		Collider2DEvent.Get (bRTrigger).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other) {
			if(other.tag=="Player"&&_bigBridgeState==BigBridgeState.Down){
				_bigBridgeState=BigBridgeState.Up;
				bigBridge.GetComponent<TweenPosition>().PlayForward();
				
				bigRope.GetComponent<TweenScale>().PlayForward();

				// Only the big bridge moves the extra bigPoint object along with its rope.
				bigPoint.GetComponent<TweenPosition>().PlayForward();

				App.MgrAudio.Play("machine-move-loop", true,0.5f, 0.7f);
				other.transform.parent = bigBridge.transform;
				StartCoroutine(PlayerState(other.gameObject,5));
			}
		};
		Collider2DEvent.Get (bLTrigger).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other) {
			if(other.tag=="Player"&&_bigBridgeState==BigBridgeState.Up){
				_bigBridgeState=BigBridgeState.Down;
				bigBridge.GetComponent<TweenPosition>().PlayReverse();
				
				bigRope.GetComponent<TweenScale>().PlayReverse();

				bigPoint.GetComponent<TweenPosition>().PlayReverse();

				App.MgrAudio.Play("machine-move-loop", true,0.5f, 0.7f);
				other.transform.parent = bigBridge.transform;
				StartCoroutine(PlayerState(other.gameObject,5));
			}
		};
	}


	/// <summary>
	/// t is the hold in seconds: 3 for the small bridge, 5 for the big one.
	/// </summary>
	IEnumerator PlayerState(GameObject other,int t){
		
		_tRC = other.GetComponent<T_RexControl>();
		_tRC._ControlMode=T_RexControl.ControlMode.SystemControl;
		_tRC.PlayerIdle();
		
		yield return new WaitForSeconds(t);
		App.MgrAudio.Stop("machine-move-loop");
		App.MgrAudio.Play("machine-move-end", false,0.5f, 1);
		other.transform.parent=null;
		_tRC._ControlMode=T_RexControl.ControlMode.PlayerControl;
	}
}
