/*
 * Grows a snowball from 0.8 scale by 0.02 per world unit it moves right of its spawn x. It plays
 * an impact sound once, on first touching an object named "Di".
 */
using UnityEngine;

public class Snowball : MonoBehaviour
{
    private float ballscale;
    private float ballStartPosX;
    private float ballNowPosX;
    bool v = false;

    void Start()
    {
        ballStartPosX = transform.position.x;
        Collider2DEvent.Get(gameObject).Event_TriggerEnter2D += (go, other) =>
        {
            if (other.gameObject.name == "Di" && !v)
            {
                App.MgrAudio.Play("snow_ball_impact", 0.4f);
                v = true;
            }
        };
    }

    void Update()
    {
        // Growth stops once x scale reaches 1.1, which is about 15 units to the right (0.8 + 15 ×
        // 0.02). Moving left of the start shrinks the ball below 0.8.
        if (transform.localScale.x < 1.1f)
        {
            ballNowPosX = transform.position.x;
            ballscale = 0.8f + (ballNowPosX - ballStartPosX) * 0.02f;
            transform.localScale = new Vector2(ballscale, ballscale);
        }
    }


}
