/*
 * Shows a dinosaur trapped in ice when the player walks into a trigger, then lets the player break
 * the ice. Entering lookTrigger runs CageShow once. CageShow pans the camera to the cage and back,
 * then shows the guide button and arms canPress. A guide-button press, or a key or click on the
 * right half of the screen, runs CageOpen. CageOpen has the T-Rex charge, shatters the ice through
 * CageBreak, and plays the dinosaur's escape.
 */
using UnityEngine;
using System.Collections;

public class Cage_Ice : MonoBehaviour {

	private T_RexControl _TRC;
	private GameObject m_Camera;

	public GameObject lookTrigger;
	public DinosaurAI _dinosaurAI;
	public GameObject iceCage;
	public GameObject[] ices;
	public GuideButton guideButton;

	private bool canPress = false;
	private Vector3 cameraPos;


	void Start () 
	{
		
		_TRC = GameObject.FindGameObjectWithTag ("Player").GetComponent<T_RexControl>();
		m_Camera = Camera.main.gameObject;
		
		Collider2DEvent.Get(lookTrigger).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other) {
			
			// Only the Player tag counts. The trigger collider is disabled at once, so the show
			// plays a single time.
			if (other.tag == "Player")
			{
				lookTrigger.GetComponent<Collider2D>().enabled = false;
				_TRC.PlayerLoseIdle();
				StartCoroutine(CageShow());
			}
		};
		
		UIEventListener.Get(guideButton.gameObject).onPress += delegate(GameObject go, bool isDown) {
			
			if (isDown && canPress)
			{
				canPress = false;
				guideButton.ButtonDisappear();
				StartCoroutine(CageOpen());
			}
		};
	}

	/// <summary>
	/// OnGUI can run more than once per frame, but canPress is cleared before CageOpen starts, so
	/// it runs only once.
	/// </summary>
	void OnGUI ()
    {
		if (canPress)
        {
			if (Input.anyKeyDown)
			{
	            if (Input.mousePosition.x >= Screen.width * 0.5f)
				{
	                canPress = false;
	                guideButton.ButtonDisappear();
	                StartCoroutine(CageOpen());
	            }
			}
        }
    }

	private IEnumerator CageShow()
	{
        yield return new WaitForSeconds(0.2f);

        cameraPos = m_Camera.transform.position;
        m_Camera.GetComponent<FollowTarget>().isFollow = false;
        // The camera pans 16 right and 2 up from where it was. cameraPos keeps the starting point
        // so the camera can return to it.
        TweenPosition.Begin(m_Camera, 1.5f, cameraPos + new Vector3(16, 2, 0));
		yield return new WaitForSeconds (1.5f);
		_dinosaurAI.HappyHowl(false);

		yield return new WaitForSeconds (1.5f);

        TweenPosition.Begin(m_Camera, 1.5f, cameraPos);
		yield return new WaitForSeconds (1.5f);

        m_Camera.GetComponent<FollowTarget>().isFollow = true;
		guideButton.GuideButtonShow();

		canPress = true;
	}

	private IEnumerator CageOpen()
	{
		StartCoroutine(_TRC.PlayerDeshKnock());
		yield return new WaitForSeconds(3.1f);
		StartCoroutine(CageBreak());

        yield return new WaitForSeconds(1.0f);

        m_Camera.GetComponent<FollowTarget>().isFollow = false;
        // This is captured again because the camera has followed the player since CageShow. The
        // look moves 8 right and 2 up.
        cameraPos = m_Camera.transform.position;
        TweenPosition.Begin(m_Camera, 1.0f, cameraPos + new Vector3(8, 2, 0));

        yield return new WaitForSeconds(1.0f);
        _dinosaurAI.HappyHowl(true);

        yield return new WaitForSeconds(1.5f);
        TweenPosition.Begin(m_Camera, 1.0f, cameraPos);

        yield return new WaitForSeconds(1.0f);
        m_Camera.GetComponent<FollowTarget>().isFollow = true;

        _dinosaurAI.Escape();
		yield return new WaitForSeconds (1);

		StartCoroutine(_TRC.PlayerHappyHowl());
		
		yield return new WaitForSeconds (2);
		Destroy (_dinosaurAI.gameObject);
		_TRC.RecoverPlayerControl ();
	}

	private IEnumerator CageBreak()
	{
		
		for (int a = 0; a < ices.Length; a++)
		{
			ices[a].GetComponent<Rigidbody2D>().isKinematic = false;
			ices[a].GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(25, 40) * 10, Random.Range(-2, 4) * 10));
			ices[a].GetComponent<Rigidbody2D>().AddTorque(Random.Range(4, 9) * (-10));
		}
		
		App.MgrAudio.Play("ice_smash_4", false, 1, 1);
		yield return new WaitForSeconds (1.0f);
		
		SpriteRenderer[] sr = iceCage.GetComponentsInChildren<SpriteRenderer>();
		
		for (int a = 0; a < sr.Length; a++)
		{
			TweenAlpha.Begin(sr[a].gameObject, 1.0f, 0.0f);
			Destroy(sr[a].gameObject, 1.0f);
		}

	}
}
