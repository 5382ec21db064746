/*
 * Frees a dinosaur from an ice block in two stages. The switch press is passed to
 * PlayerGoToOpenSwitch, as in the other hoist cages. CageUp raises the board to y = 6.5, returns
 * the camera to the given position, then shows the guide button and arms canPress. The next
 * guide-button press, or any key or click on the right half of the screen, starts CageOpen once.
 * In that sequence the T-Rex charges, the ice shatters, and the dinosaur howls and escapes before
 * control returns.
 */
using UnityEngine;
using System.Collections;

public class Cage_HoistIce : Hoist {

	public GameObject m_Switch;
	public GameObject m_SwitchBar;
	private Vector2 tRexPoint;
	
	private T_RexControl _TRC;
	private GameObject m_Camera;

	public GameObject ground;
	
	public DinosaurAI _dinosaurAI;

	public GameObject iceCage;
	public GameObject[] ices;
	public GuideButton guideButton;

	/// <summary>
	/// This flag arms the second stage. Every path that starts CageOpen clears it first, so the
	/// sequence cannot start twice.
	/// </summary>
	private bool canPress = false;
    private Vector3 cameraPos;

	void Start () 
	{
		
		BarForm();
		
		_TRC = GameObject.FindGameObjectWithTag ("Player").GetComponent<T_RexControl>();
		tRexPoint = new Vector2(m_Switch.transform.position.x - 6.3f, m_Switch.transform.position.y - 1f);
		
		m_Camera = Camera.main.gameObject;
		
		UIEventListener.Get(m_Switch).onPress += delegate(GameObject go, bool isDown) {
			
			if (isDown)
			{
				if (_TRC._ControlMode != T_RexControl.ControlMode.PlayerControl)
				{
					return;
				}
				
				App.MgrAudio.Play("click_touch_cartoon", false, 1, 1);
				App.MgrTool.TweenPress(m_Switch, 0.2f, 1.2f);
				App.MgrTool.TweenPress(m_SwitchBar, 0.2f, 1.2f);
				m_Switch.GetComponent<Collider2D>().enabled = false;
				
				_TRC.PlayerGoToOpenSwitch(gameObject, 604, m_SwitchBar, tRexPoint);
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

	void Update () 
	{
		if (isForm == true)
		{
			BarForm();
		}

		if (canPress)
        {
			if (Input.anyKeyDown)
			{
	            // Input.anyKeyDown is also true for mouse buttons, so this catches a click on the
	            // right half. On a 1920-wide screen, that means an x of 960 or more.
	            if (Input.mousePosition.x >= Screen.width * 0.5f)
				{
	                canPress = false;
	                guideButton.ButtonDisappear();
	                StartCoroutine(CageOpen());
	            }
			}
        }
	}
	
	public IEnumerator CageUp (Vector3 camPos)
	{

        // This is stored so CageUp can bring the camera back here. CageOpen later overwrites it
        // with the camera's position at that moment.
        cameraPos = camPos;

        m_Camera.GetComponent<FollowTarget>().isFollow = false;
        TweenPosition.Begin(m_Camera, 1.5f, cameraPos + new Vector3(16, 0, 0));
        yield return new WaitForSeconds(1.7f);


		ground.GetComponent<Collider2D>().enabled = false;
		isForm = true;
		TweenPosition.Begin (board, 3f, new Vector2(0, 6.5f) );
		App.MgrAudio.Play("small_gear_loop", true, 1, 1);
		yield return new WaitForSeconds (2.5f);
		
		App.MgrAudio.Play("bridge_end", false, 1, 1);
		App.MgrAudio.Stop("small_gear_loop");
		yield return new WaitForSeconds (0.5f);

        ground.GetComponent<Collider2D>().enabled = true;
		isForm = false;

		yield return new WaitForSeconds (0.5f);
        TweenPosition.Begin(m_Camera, 1.5f, cameraPos);

        yield return new WaitForSeconds(1.5f);
        m_Camera.GetComponent<FollowTarget>().isFollow = true;
		guideButton.GuideButtonShow();

        canPress = true;
	}

	private IEnumerator CageOpen()
	{
		StartCoroutine(_TRC.PlayerDeshKnock());
		// The ice breaks 3.1 seconds after the knock coroutine starts, and CageBreak runs
		// alongside the rest of this sequence.
		yield return new WaitForSeconds(3.1f);
		StartCoroutine(CageBreak());

        yield return new WaitForSeconds(1.0f);

        m_Camera.GetComponent<FollowTarget>().isFollow = false;
        cameraPos = m_Camera.transform.position;
        TweenPosition.Begin(m_Camera, 1.0f, cameraPos + new Vector3(8, 0, 0));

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
			// Integer Random.Range excludes its upper bound. Each piece therefore gets an x force
			// of 250 to 390, a y force of -20 to 30 and a torque of -40 to -80.
			ices[a].GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(25, 40) * 10, Random.Range(-2, 4) * 10));
			ices[a].GetComponent<Rigidbody2D>().AddTorque(Random.Range(4, 9) * (-10));
		}
		
		App.MgrAudio.Play("ice_smash_4", false, 1, 1);
		yield return new WaitForSeconds (1.0f);
		
		SpriteRenderer[] sr = iceCage.GetComponentsInChildren<SpriteRenderer>();
		
		for (int a = 0; a < sr.Length; a++)
		{
			TweenAlpha.Begin(sr[a].gameObject, 1.0f, 0.0f);
			// Each sprite fades to alpha 0 over 1 second and is destroyed when the fade ends.
			Destroy(sr[a].gameObject, 1.0f);
		}

	}
}
