/*
 * A jump pad that launches the T-Rex with a set velocity and time when it enters the trigger
 * moving in an allowed direction. Right and Left pads need a horizontal speed above 1 in their
 * direction. Twoway pads always fire and mirror velocity.x when the T-Rex's move direction is
 * Left.
 */
using UnityEngine;

public class PlayerJump : MonoBehaviour
{
    public enum JumpDirection
    {
        Left,
        Right,
        Twoway
    }
    public JumpDirection _jumpDirection = JumpDirection.Right;
    public Vector2 velocity;
    public float time;
    private T_RexControl _TRC;
    // Use this for initialization
    void Start()
    {
        Collider2DEvent.Get(gameObject).Event_TriggerEnter2D += (go, other) =>
        {
            if (other.tag == "Player")
            {
                // The controller is cached from the first player that enters and reused
                // afterwards.
                if (_TRC == null)
                {
                    _TRC = other.transform.GetComponent<T_RexControl>();
                }
                // The jump coroutine runs on this pad's component, so it stops if the pad's
                // GameObject is deactivated or destroyed.
                switch (_jumpDirection)
                {
                    case JumpDirection.Right:
                        // A slow player does not jump. For example, a velocity.x of 0.8 on a Right
                        // pad does nothing.
                        if (other.GetComponent<Rigidbody2D>().velocity.x > 1)
                            StartCoroutine(_TRC.PlayerJump(velocity, time));
                        break;
                    case JumpDirection.Left:
                        if (other.GetComponent<Rigidbody2D>().velocity.x < -1)
                            StartCoroutine(_TRC.PlayerJump(velocity, time));
                        break;
                    case JumpDirection.Twoway:
                        // A Twoway pad keeps velocity.y and flips only the horizontal part, so
                        // velocity (5, 10) becomes (-5, 10) for a leftward T-Rex.
                        if (_TRC._MoveDirection == T_RexControl.MoveDirection.Left)
                            StartCoroutine(_TRC.PlayerJump(new Vector2(-velocity.x,velocity.y), time));
                        else
                            StartCoroutine(_TRC.PlayerJump(new Vector2(velocity.x, velocity.y), time));
                        break;
                }
            }
        };
    }
}
