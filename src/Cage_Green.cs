/*
 * Runs a rope-pulled cage mechanism. Clicking the rope's first child sends the player's
 * T_RexControl to bite the rope. Update then turns the gear and raises the cage door from the
 * controller's biteRopeMoveRatio. When the ratio reaches 1, a timed coroutine plays the rescue
 * scene while a dinosaur is still caged, or a shorter reset scene after that. Both coroutines end
 * in RecoverCage, which lets the rope be pulled again.
 */
using UnityEngine;
using System.Collections;

public class Cage_Green : MonoBehaviour {

	public GameObject ropePoint;
    private GameObject ropeNode;
	public GameObject gear;
	private float tRexPoint;

	private T_RexControl _TRC;
	private GameObject m_Camera;
	public GameObject cageDoor;
	private float cameraMoveDis = 14;

	public DinosaurAI _dinosaurAI;
	/// <summary>
	/// This stays true until the first full pull finishes. RecoverCage clears it, so every later
	/// pull takes the CageOpen2 path.
	/// </summary>
	private bool haveDino = true;
	public FingerTipClick finger;
	public LeftGuideButton leftGuideButton;

	private bool cageWork = false;
	/// <summary>
	/// While this is true and the player has control, Update pins the rope to its parent's origin
	/// each frame. Both open coroutines clear it before they release the rope.
	/// </summary>
	private bool biteRope = false;

	void Start () 
	{
		_TRC = GameObject.FindGameObjectWithTag ("Player").GetComponent<T_RexControl>();
		// The T-Rex stands 5.8 units left of the gear to bite. For example, a gear at x = 20 gives
		// 14.2.
		tRexPoint = gear.transform.position.x - 5.8f;
		m_Camera = Camera.main.gameObject;

		ropeNode = ropePoint.transform.GetChild (0).gameObject;

		UIEventListener.Get(ropeNode).onClick += delegate(GameObject go){
			if (_TRC._ControlMode != T_RexControl.ControlMode.PlayerControl)
			{
				return;
			}
			
			App.MgrAudio.Play("click_touch_cartoon", false, 1, 1);
			App.MgrTool.TweenPress(ropeNode, 0.2f, 1.2f);
            // Disabling the collider keeps the rope unclickable until CageOpen2 or RecoverCage
            // turns it back on.
            ropeNode.GetComponent<Collider2D>().enabled = false;

            ropePoint.GetComponent<TweenPosition>().enabled = false;
            ropePoint.GetComponent<TweenRotation>().enabled = false;
            ropePoint.GetComponent<Rigidbody2D>().AddForce(new Vector2(-100, -100));
            ropePoint.GetComponent<Rigidbody2D>().gravityScale = 3;
            _TRC.PlayerGoToBiteRope(tRexPoint, ropePoint);
			
			cageWork = true;
            biteRope = true;

            if (finger == null)
            {
                return;
            }
			finger.FingerTipDisapperar();
		};
		
	}
	
	void Update () 
	{
        if (_TRC._ControlMode == T_RexControl.ControlMode.PlayerControl)
        {
            if (biteRope == true)
            {
                ropePoint.transform.localPosition = Vector2.zero;
            }
        }


		if (cageWork == false)
		{
			return;
		}

		// T_RexControl supplies the ratio. Strictly between 0 and 1 the mechanism tracks it, at 1
		// or above it completes, and at 0 or below only the gear loop sound is stopped.
		if (_TRC.biteRopeMoveRatio > 0 && _TRC.biteRopeMoveRatio < 1)
		{
            // The gear turns from 120 degrees down to 0 and the door rises from 0 to 6.5 as the
            // ratio grows. At a ratio of 0.25, the gear sits at 90 degrees and the door at y =
            // 1.625.
            gear.transform.localRotation = Quaternion.Euler(0, 0, 120 * (1 - _TRC.biteRopeMoveRatio));
			cageDoor.transform.localPosition = new Vector3(0, 6.5f * _TRC.biteRopeMoveRatio, 0);

			if (App.MgrAudio.name != "small_gear_loop")
			{
				App.MgrAudio.Play("small_gear_loop", true, 1, 1);
			}
		}
		else if (_TRC.biteRopeMoveRatio >= 1)
		{
            App.MgrAudio.Stop("small_gear_loop");
            App.MgrAudio.Play("balloon_success", false, 1, 1);
			// Clearing cageWork first makes this branch run once per pull. The gear and door are
			// then snapped to their end values, since the last in-range frame may have stopped
			// short of them.
			cageWork = false;

            gear.transform.localRotation = Quaternion.Euler(0, 0, 0);
			cageDoor.transform.localPosition = new Vector3(0, 6.5f, 0);

			leftGuideButton.LeftButtonDisappear();


			if (haveDino == true)
			{
				StartCoroutine(CageOpen());
			}
			else
			{
				StartCoroutine(CageOpen2());
			}
		}
		else
		{
			App.MgrAudio.Stop("small_gear_loop");
		}
	}

	/// <summary>
	/// This is the rescue sequence of about 10 seconds. It pans 16 units right to the dinosaur,
	/// which howls and escapes. It then pans to 1 right of and 4 above the player's starting
	/// position and springs the gear and door back to their ratio-0 values.
	/// </summary>
	private IEnumerator CageOpen()
	{
		yield return new WaitForSeconds (0.5f);

		Vector3 cameraPos = m_Camera.transform.position;
		Vector3 playerPos = _TRC.transform.position;

		TweenPosition.Begin (m_Camera, 1.5f, cameraPos + new Vector3(16, 0, 0) );

		yield return new WaitForSeconds (1.7f);
		_dinosaurAI.HappyHowl(true);

		yield return new WaitForSeconds (2);
		_dinosaurAI.Escape();

		yield return new WaitForSeconds (1.5f);
		TweenPosition.Begin (m_Camera, 2, new Vector3(playerPos.x + 1, playerPos.y + 4, cameraPos.z) );


        yield return new WaitForSeconds(1.8f);
        _TRC.PlayerLoseIdle();

        // This is cleared before the rope is released, so Update stops pinning it and gravity can
        // act on it.
        biteRope = false;

        ropePoint.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
        ropePoint.GetComponent<Rigidbody2D>().isKinematic = false;
        ropePoint.transform.SetParent(null);

        TweenRotation.Begin(gear, 0.3f, Quaternion.Euler(0, 0, 120));
        TweenPosition.Begin(cageDoor, 0.3f, new Vector3(0, 0, 0));
        App.MgrAudio.Play("quick_gear", false, 1, 1);

        yield return new WaitForSeconds(0.5f);

        m_Camera.GetComponent<FollowTarget>().isFollow = true;

		StartCoroutine(_TRC.PlayerHappyHowl());

		yield return new WaitForSeconds (2);

		Destroy (_dinosaurAI.gameObject);
		_TRC.RecoverPlayerControl ();

        RecoverCage();
	}

    private IEnumerator CageOpen2()
    {
        Vector3 cameraPos = m_Camera.transform.position;
        Vector3 playerPos = _TRC.transform.position;

        yield return new WaitForSeconds(0.5f);

        TweenPosition.Begin(m_Camera, 1.0f, new Vector3(playerPos.x + 1, playerPos.y + 4, cameraPos.z));


        yield return new WaitForSeconds(0.5f);

        biteRope = false;

        _TRC.PlayerLoseIdle();

        ropePoint.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
        ropePoint.GetComponent<Rigidbody2D>().isKinematic = false;
        ropePoint.transform.SetParent(null);

        TweenRotation.Begin(gear, 0.3f, Quaternion.Euler(0, 0, 120));
        TweenPosition.Begin(cageDoor, 0.3f, new Vector3(0, 0, 0));
        App.MgrAudio.Play("quick_gear", false, 1, 1);

        yield return new WaitForSeconds(0.5f);

        m_Camera.GetComponent<FollowTarget>().isFollow = true;

        _TRC.RecoverPlayerControl();
        ropeNode.GetComponent<Collider2D>().enabled = true;

        RecoverCage();
    }

    /// <summary>
    /// This restores what the next pull needs. The rope becomes clickable again, and the ratio is
    /// set to 0 so a stale value of 1 is not read when cageWork is next set.
    /// </summary>
    private void RecoverCage()
    {
        _TRC.RopeParentRecove();
        ropeNode.GetComponent<Collider2D>().enabled = true;

        haveDino = false;
        _TRC.biteRopeMoveRatio = 0;
    }

	
}
