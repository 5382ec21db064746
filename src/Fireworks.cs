/*
 * When a Player-tagged collider enters the trigger, plays one of three firework sounds and the
 * attached particle system.
 */
using UnityEngine;

public class Fireworks : MonoBehaviour {

	public ParticleSystem _particle;

	void Start () {
		Collider2DEvent.Get(gameObject).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other) 
		{
			if(other.tag == "Player")
			{
				// The integer Random.Range(1, 4) yields 1, 2 or 3.
				int ra = Random.Range(1, 4);
				App.MgrAudio.MultPlay("fireworks_" + ra, 1f, 1f);
				_particle.Play(true);
			}
		};
	}
}
