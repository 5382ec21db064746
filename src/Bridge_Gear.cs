/*
 * Makes a gear-driven lifting bridge. Entering the right trigger while the bridge is down parents
 * the player to the bridge, plays its tweens forward and holds the player under system control for
 * 4 s. Leaving the bridge's trigger while it is up plays the tweens in reverse, and a 4 s delayed
 * call stops the gears. _bridgeState keeps each direction from firing twice, and FixedUpdate turns
 * the gears only while isRotation is set.
 */
using UnityEngine;
using System.Collections;

public class Bridge_Gear : MonoBehaviour {

	
	enum BridgeState{
		Down,
		Up
	}
	
	enum GearRotate{
		CW,
		CCW,
		Stop
	}
	BridgeState _bridgeState;
	public GameObject bigGear, smallGear,smallGearb;
	public GameObject bridge;
	public GameObject rope;
	public GameObject leftTrigger,rightTrigger;
	GearRotate _gearRotate=GearRotate.Stop;
	private T_RexControl _tRC;

	bool isRotation=false;
	// Use this for initialization
	void Start () {
		Collider2DEvent.Get (rightTrigger).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other) {
			if(other.tag=="Player"&&_bridgeState==BridgeState.Down){
				_bridgeState=BridgeState.Up;
				other.transform.parent = bridge.transform;

				bridge.GetComponent<TweenPosition>().PlayForward();
				
				rope.GetComponent<TweenScale>().PlayForward();
				StartCoroutine(PlayerState(other.gameObject));

				_gearRotate=GearRotate.CW;
				isRotation=true;
				App.MgrAudio.Play("small_gear_loop",false);
				// The left trigger's collider is on only while the bridge is up.
				leftTrigger.GetComponent<Collider2D>().enabled=true ;

			}
		};
		Collider2DEvent.Get (bridge).Event_TriggerExit2D += delegate(GameObject go, Collider2D other) {
			if(other.tag=="Player"&&_bridgeState==BridgeState.Up){
				_bridgeState=BridgeState.Down;

				bridge.GetComponent<TweenPosition>().PlayReverse();
				
				rope.GetComponent<TweenScale>().PlayReverse();
			
				_gearRotate=GearRotate.CCW;
				isRotation=true;
				App.MgrAudio.Play("small_gear_loop",false);
				leftTrigger.GetComponent<Collider2D>().enabled=false ;
				App.MgrTool.YieldMethod(4, delegate() {
					App.MgrAudio.Stop("small_gear_loop");
					_gearRotate=GearRotate.Stop;
					isRotation=false; 
				});
			}
		};
	}


	IEnumerator PlayerState(GameObject other){
		
		_tRC = other.GetComponent<T_RexControl>();
			_tRC._ControlMode=T_RexControl.ControlMode.SystemControl;
			_tRC.PlayerIdle();

		yield return new WaitForSeconds(4);
		// Unparenting after the 4 s wait leaves the player where the raised bridge put them.
		other.transform.parent=null;
		_tRC._ControlMode=T_RexControl.ControlMode.PlayerControl;
		App.MgrAudio.Stop("small_gear_loop");
		_gearRotate=GearRotate.Stop;
		isRotation=false; 
	}


	void FixedUpdate () {
		if(isRotation){
			if(_gearRotate==GearRotate.CW){
				GearRotation(1);
			}else if(_gearRotate==GearRotate.CCW){
				GearRotation(-1);
			}else{
				// Reached only if isRotation is set while the direction is Stop; rotating by 0
				// leaves the gears still.
				GearRotation(0);
			}
		}
	}


	/// <summary>
	/// The small gears turn twice as fast as the big one, with smallGearb opposite to smallGear; i
	/// = 1 gives +1, +2 and -2 degrees per physics step.
	/// </summary>
	void GearRotation(int i){
		bigGear.transform.Rotate(Vector3.forward*i);
		smallGear.transform.Rotate(Vector3.forward*2*i);
		smallGearb.transform.Rotate(Vector3.back*2*i);
	}
}
