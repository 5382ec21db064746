/*
 * A serializable set of animation names for a dinosaur's states.
 */
using UnityEngine;

[System.Serializable]
public class DinosaurAnimation
{
	public string idle_1;
	public string idle_2;
	public string idle_3;
	public string howl;
	public string run;
	public string runPrepare;
}
