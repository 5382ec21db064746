/*
 * When the player's head hits m_Trigger, the trigger turns off and the knock coroutine runs.
 * OpenBridge then rotates each bridge piece in turn to its angle.
 */
using UnityEngine;
using System.Collections;

public class Bridge_Roll : MonoBehaviour {

	public GameObject m_Trigger;
	public GameObject[] m_bridge;
	public int[] m_angle;
	// Use this for initialization
	void Start () {
		Collider2DEvent.Get (m_Trigger).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other) {
			if(other.tag=="PlayerHead"){
				m_Trigger.GetComponent<Collider2D>().enabled=false;
				StartCoroutine(other.transform.GetComponentInParent<T_RexControl>().PlayerKnock());

				StartCoroutine(OpenBridge());
			}
		};
	}
	IEnumerator OpenBridge(){
		for(int i=0;i<m_bridge.Length;i++){
			// The wait comes before each turn, so piece i starts at 0.5 x (i + 1) s. m_angle needs
			// at least as many entries as m_bridge.
			yield return new WaitForSeconds(0.5f);
			App.MgrAudio.MultPlay("switch_plastic",1,1);
			TweenRotation.Begin(m_bridge[i],0.5f,Quaternion.Euler(0,0,m_angle[i]));
		}
	}
}
