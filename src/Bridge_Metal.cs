/*
 * Raises a bridge to positionY when the player enters upTrigger while it is down. The player rides
 * as a child under system control for the 2.5 s tween, and every jumpT object is hidden. Leaving
 * downTrigger while the bridge is up tweens it back to zero and shows the jumpT objects again.
 */
using UnityEngine;

public class Bridge_Metal : MonoBehaviour {
	enum BridgePlace{
		Up,
		Down
	};
	BridgePlace _bridgePlace=BridgePlace.Down;
	public GameObject m_Bridge;

	public GameObject upTrigger, downTrigger;

	public float positionY;

	private T_RexControl _tRC;
	public GameObject[] jumpT;

	// Use this for initialization
	void Start () {
		Collider2DEvent.Get (upTrigger).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other) {
			if(other.tag=="Player"&&_bridgePlace==BridgePlace.Down){
				_bridgePlace=BridgePlace.Up;
				other.transform.parent = m_Bridge.transform;
				_tRC = other.GetComponent<T_RexControl>();
				_tRC._ControlMode=T_RexControl.ControlMode.SystemControl;
				_tRC.PlayerIdle();

				App.MgrAudio.Play("bridge_change", false,1, 0.7f);

				TweenPosition.Begin(m_Bridge,2.5f,new Vector2(0,positionY));
				App.MgrTool.YieldMethod(2.5f, delegate() {
					// The delay matches the 2.5 s tween, so control returns as the bridge arrives.
					other.transform.parent=null;
					_tRC._ControlMode=T_RexControl.ControlMode.PlayerControl;
				});
				for(int i=0;i<jumpT.Length;i++){
					jumpT[i].SetActive(false);
				}
			}
		};
		Collider2DEvent.Get (downTrigger).Event_TriggerExit2D += delegate(GameObject go, Collider2D other) {
			if(other.tag=="Player"&&_bridgePlace==BridgePlace.Up){
				App.MgrAudio.Play("bridge_change", false,1, 0.7f);
				// On the way down the player is neither parented nor locked.
				TweenPosition.Begin(m_Bridge,2.5f,Vector2.zero);
				_bridgePlace=BridgePlace.Down;
				for(int i=0;i<jumpT.Length;i++){
					jumpT[i].SetActive(true);
				}
			}
		};
	}

}
