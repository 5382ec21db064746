/*
 * While the player's body stays in the waterfall, this plays a looping sound and periodically
 * spawns a short water effect above the player.
 */
using UnityEngine;

public class Waterfall : MonoBehaviour
{
    public GameObject waterParticle;
    int time;

    void Start()
    {

    }

    private void OnTriggerStay2D(Collider2D col)
    {
        if (col.tag == "PlayerBody")
        {
            App.MgrAudio.Play("water_fall_loop", true, 0.5f, 1);
            // time counts 1, 2, 3, and the next call spawns and resets it, giving one effect per
            // four callbacks. The count carries over between visits.
            if (time > 2)
            {
                WaterParticleShow(col);
                time = 0;
            }
            else
            {
                time++;
            }
        }
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        if (col.tag == "PlayerBody")
        {
            App.MgrAudio.Stop("water_fall_loop");
        }
    }

    //任务碰撞到瀑布后，头顶水滴特效
    void WaterParticleShow(Collider2D col)
    {
        // Placed 0.5 units above the player and destroyed after 2 seconds.
        GameObject gb = Instantiate(waterParticle, col.transform.position+new Vector3(0, 0.5f, 0), waterParticle.transform.rotation);
        Destroy(gb, 2);
    }
}
