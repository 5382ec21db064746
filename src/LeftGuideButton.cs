/*
 * Places a guide button near the bottom-left screen corner and fades it in or out, enabling its
 * collider only while it is shown.
 */
using UnityEngine;

public class LeftGuideButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Screen point (0,0) is the bottom-left corner. Using the camera's negated z as the depth
        // puts that point on the z 0 plane when the camera sits at negative z.
        Vector3 vPos = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, -Camera.main.transform.position.z));
        gameObject.transform.position=vPos+new Vector3(2.2f,2f,0);
	}
	
    public void LeftGuideButtonShow()
    {
        TweenAlpha.Begin(gameObject, 0.5f, 1f);
        gameObject.GetComponent<Collider2D>().enabled = true;
    }

    public void LeftButtonDisappear()
    {
        TweenAlpha.Begin(gameObject, 0.5f, 0f);
        gameObject.GetComponent<Collider2D>().enabled = false;
    }
}
