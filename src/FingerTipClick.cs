/*
 * Shows a tap hint that starts at zero scale. Start runs FingerTipShow, which grows the object and
 * then plays the finger, press point and circle tweens together. FingerTipDisapperar fades every
 * child sprite out and destroys the object when that fade ends.
 */
using UnityEngine;
using System.Collections;

public class FingerTipClick : MonoBehaviour {
	SpriteRenderer[] sprites;
	public GameObject finger;
	public GameObject fingerPoint;
	public GameObject circular1;
	public GameObject circular2;

	void Awake()
	{
		transform.localScale = Vector2.zero;
	}
	// Use this for initialization
	void Start () {
        StartCoroutine(FingerTipShow());
	}

	public IEnumerator FingerTipShow(float delay = 0)
	{
		yield return new WaitForSeconds(delay);

		gameObject.GetComponent<TweenScale>().PlayForward();

		// The parts start animating half a second after the object's own scale-in begins.
		yield return new WaitForSeconds(0.5f);

		//手指放大
		finger.GetComponent<TweenScale>().PlayForward();
        //手指按下
		fingerPoint.GetComponent<TweenScale>().PlayForward();
		//两个圆圈扩大
		circular1.GetComponent<TweenScale>().PlayForward();
		circular2.GetComponent<TweenScale>().PlayForward();
		//手指按下的透明
		fingerPoint.GetComponent<TweenAlpha>().PlayForward();
		//两个圆圈透明
		circular1.GetComponent<TweenAlpha>().PlayForward();
		circular2.GetComponent<TweenAlpha>().PlayForward();
	}

	public void FingerTipDisapperar()
	{
		sprites = transform.GetComponentsInChildren<SpriteRenderer>();
		for(int i = 0; i < sprites.Length; i++)
		{
			TweenAlpha.Begin(sprites[i].gameObject, 0.3f, 0f);
		}

		// This uses the same 0.3 seconds as the fade, so the object is destroyed only after its
		// sprites reach zero alpha.
		Destroy(gameObject, 0.3f);
	}
}
