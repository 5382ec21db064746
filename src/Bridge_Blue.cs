/*
 * When the player's head hits this trigger, the collider turns off and the knock coroutine runs.
 * Half a second later the bridge rotates to identity over 0.4 s.
 */
using UnityEngine;

public class Bridge_Blue : MonoBehaviour {
	public GameObject bridge;

	// Use this for initialization
	void Start () {
		Collider2DEvent.Get (gameObject).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other) {
			if (other.tag == "PlayerHead") {
				gameObject.GetComponent<Collider2D> ().enabled = false;
				StartCoroutine (other.transform.GetComponentInParent<T_RexControl> ().PlayerKnock ());

				App.MgrTool.YieldMethod (0.5f, delegate() {
					TweenRotation.Begin (bridge, 0.4f, Quaternion.identity);
					App.MgrAudio.Play("handle_turn", false,1, 1);

				});
			}
		};
	}
}
