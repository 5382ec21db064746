/*
 * Places a guide button near the screen's bottom-right corner and fades it in with its collider
 * on. It fades the button out with the collider off once a Player-tagged collider enters the
 * trigger.
 */
using UnityEngine;

public class GuideButton : MonoBehaviour {

	public GameObject disappearTrigger;

	void Awake()
	{
		// A depth of minus the camera's z puts the point at world z 0 for a camera facing along z.
		var vector = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, -Camera.main.transform.position.z));
		transform.position = vector + new Vector3(-2.2f, 2f, 0);

		Detection.DetectionDeviceModel(gameObject, delegate()
		{
			transform.localPosition=new Vector3(13.5f,-5.1f,10);
		},true);
	}

	// Use this for initialization
	void Start () {
		GuideButtonShow();

		Collider2DEvent.Get(disappearTrigger).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other) {
			if (other.tag == "Player")
			{
				// Deactivating the trigger keeps the fade-out from firing again.
				disappearTrigger.SetActive(false);
				ButtonDisappear();
			}
    	};
	}
	
	public void GuideButtonShow()
	{
		TweenAlpha.Begin(gameObject, 0.5f, 1);
		GetComponent<Collider2D>().enabled = true;
	}

	public void ButtonDisappear()
	{
		TweenAlpha.Begin(gameObject, 0.5f, 0);
		GetComponent<Collider2D>().enabled = false;
	}
}
