/*
 * Reveals a group of balloons once: the first player entry into the show trigger hides that
 * trigger and activates every object in balloons.
 */
using UnityEngine;


public class BalloonMost : MonoBehaviour {
	public GameObject balloonShowTrigger;
	public GameObject[] balloons;

	// Use this for initialization
	void Start () {
		Collider2DEvent.Get (balloonShowTrigger).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other) {
			if (other.tag == "Player"){
				balloonShowTrigger.SetActive(false);
				for(int i=0;i<balloons.Length;i++){
					balloons[i].SetActive(true);
				}
			}
		};
	}
}
