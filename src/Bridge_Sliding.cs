/*
 * Slides a bridge between two ends, starting at Left, the enum default. Entering rightTrigger
 * while it is at the left plays its TweenPosition forward, and entering leftTrigger while it is at
 * the right plays the tween in reverse. Either way the player is parented to the bridge and held
 * under system control with the loop sound running. After moveTime seconds the player is released
 * with the end sound.
 */
using UnityEngine;

public class Bridge_Sliding : MonoBehaviour {
	enum BridgePlace{
		Left,
		Right
	};
	BridgePlace _bridgePlace;
	public GameObject m_Bridge;
	public GameObject leftTrigger, rightTrigger;

	private T_RexControl _tRC;
	
	/// <summary>
	/// Sets only when control returns; the slide's own length comes from the TweenPosition
	/// component.
	/// </summary>
	public float moveTime=3.5f;
	// Use this for initialization
	void Start () {
		Collider2DEvent.Get (rightTrigger).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other) {
			if(other.tag=="Player"&&_bridgePlace==BridgePlace.Left){
				_bridgePlace=BridgePlace.Right;
				other.transform.parent = m_Bridge.transform;
				_tRC = other.GetComponent<T_RexControl>();
				_tRC._ControlMode=T_RexControl.ControlMode.SystemControl;
				_tRC.PlayerIdle();
				
				App.MgrAudio.Play("machine-move-loop", true,0.6f, 0.9f);
				
				m_Bridge.GetComponent<TweenPosition>().PlayForward();
				
				App.MgrTool.YieldMethod(moveTime, delegate() {
					App.MgrAudio.Stop("machine-move-loop");
					App.MgrAudio.Play("machine-move-end", false,1, 1);
					other.transform.parent=null;
					_tRC._ControlMode=T_RexControl.ControlMode.PlayerControl;
				});
			}
		};
		Collider2DEvent.Get (leftTrigger).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other) {
			if(other.tag=="Player"&&_bridgePlace==BridgePlace.Right){
				_bridgePlace=BridgePlace.Left;
				other.transform.parent = m_Bridge.transform;
				_tRC = other.GetComponent<T_RexControl>();
				_tRC._ControlMode=T_RexControl.ControlMode.SystemControl;
				_tRC.PlayerIdle();
				
				App.MgrAudio.Play("machine-move-loop", true,0.6f, 0.9f);
				
				m_Bridge.GetComponent<TweenPosition>().PlayReverse();
				
				App.MgrTool.YieldMethod(moveTime, delegate() {
					App.MgrAudio.Stop("machine-move-loop");
					App.MgrAudio.Play("machine-move-end", false,1, 1);
					other.transform.parent=null;
					_tRC._ControlMode=T_RexControl.ControlMode.PlayerControl;
				});
			}
		};
	}
}
