/*
 * Makes coconuts fall from the tree once, when a PlayerHead-tagged collider touches it.
 */
using UnityEngine;
using System.Collections;

public class CoconutTree : MonoBehaviour {

	public GameObject[] cocos;

	void Start () {
		Collider2DEvent.Get(gameObject).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other) 
		{
			if(other.tag == "PlayerHead")
			{
				StartCoroutine( FruitDrop() );
				// The tree's collider is disabled so later touches do not drop the coconuts again.
				gameObject.GetComponent<Collider2D>().enabled = false;
			}
		};
	}

	IEnumerator FruitDrop()
	{
		for(int i = 0; i < cocos.Length; i++)
		{
			// Each coconut is unparented and made dynamic so it falls on its own. Drops are spaced
			// by random pauses of 0 to 0.8 s.
			cocos[i].transform.SetParent(null);
			cocos[i].GetComponent<Rigidbody2D>().isKinematic = false;
			App.MgrAudio.MultPlay("woosh_appear_" + Random.Range(1, 3), 1f, 1f);
			yield return new WaitForSeconds(Random.Range(0f, 0.8f));
		}
	}
}
