/*
 * Lets the bridge pass through the listed terrain colliders. When a jumping player lands on it,
 * plays a landing sound and a water splash 0.1 s later.
 */
using UnityEngine;

public class Bridge_Water : MonoBehaviour {
	public GameObject bridge;
	public Collider2D[] terrainC;
	// Use this for initialization
	void Start () {
		for(int i=0;i<terrainC.Length;i++) {
			Physics2D.IgnoreCollision(bridge.GetComponent<Collider2D>(), terrainC[i]);		
		}
		Collider2DEvent.Get (bridge).Event_ColliderEnter2D += delegate(GameObject go, Collision2D other) {
			if(other.gameObject.tag=="Player"&&other.gameObject.GetComponent<T_RexControl>()._PlayerState==T_RexControl.PlayerState.Jump){
				// Integer Random.Range excludes 3, so rand is 1 or 2.
				int rand= Random.Range(1,3);
				App.MgrAudio.Play("dinosaur_land_"+rand,false,1.0f,1);
				App.MgrTool.YieldMethod(0.1f, delegate() {
					App.MgrAudio.Play("dinosaue_jump_water", false,1, 1);
				});
			}
		};
	}
}
