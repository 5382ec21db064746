/*
 * Runs the level ending. Music starts at Start. The left trigger sets the player running
 * automatically and switches the music. The right trigger makes the player howl, runs it again 2.2
 * s later, and loads the title scene after 4.1 s.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Destination : MonoBehaviour {

	public GameObject leftTrigger;
	public GameObject rightTrigger;
	private T_RexControl _tRC;

	void Start () {

		App.MgrAudio.Play("156_loop15_funny-story_0025", true, 0.5f, 1f);

		Collider2DEvent.Get(leftTrigger).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other) 
		{
			if(other.tag == "Player")
			{
				// _tRC is set only here, and the right trigger uses it. The player must therefore
				// pass the left trigger first, or the right handler has no reference.
				_tRC = other.GetComponent<T_RexControl>();
				_tRC.PlayerSystemRun();

				App.MgrAudio.Stop("156_loop15_funny-story_0025");
				App.MgrAudio.Play("loop2_funny-story", true, 0.5f, 1f);
			}
		};

		Collider2DEvent.Get(rightTrigger).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other) 
		{
			if(other.tag == "Player")
			{
				StartCoroutine( _tRC.PlayerHappyHowl() );

				App.MgrTool.YieldMethod(2.2f, delegate {
					_tRC.PlayerSystemRun();
				});

				// The 4.1 s delay gives the 2.2 s howl and the renewed run time to play before the
				// title loads.
				App.MgrLevel.Load("title", 4.1f, LoadType.LoadingCacheStreamFadeAsync);
			}
		};
	}
}
