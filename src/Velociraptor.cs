/*
 * Scripted raptor encounter run as a state machine. Once _VctState is set to Come from outside,
 * FixedUpdate walks the raptor left until it is 15 units from its start and then runs a sniff
 * coroutine. It then walks on to 21.5 units and runs a roar coroutine that starts the player's
 * meeting with it, after which it runs right for good. Idle, Smell and Bellow have no case in
 * FixedUpdate, so each coroutine is started once and controls the timing until it sets the next
 * state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

public class Velociraptor : MonoBehaviour
{
    public enum VctState
    {
        Idle,
        Come,
        Smell,
        Near,
        Bellow,
        Escape,
    }
    private enum Direction
    {
        Right = 1,
        Left = -1
    }
    public SkeletonAnimation _sA;
    VctState m_VctState;
    /// <summary>
    /// Starts at Left, so the first Left assignment in Come does not change localScale.
    /// </summary>
    Direction m_Direction = Direction.Left;
    public VctState _VctState
    {
        get
        {
            return m_VctState;
        }
        set
        {
            if (value == m_VctState) return;
            m_VctState = value;
        }
    }
    Direction _Direction
    {
        get
        {
            return m_Direction;
        }
        set
        {
            if (value != m_Direction)
            {
                if (value == Direction.Left)
                {
                    // The x scale is the enum's integer value, -1 for Left and 1 for Right, which
                    // mirrors the sprite.
                    transform.localScale = new Vector2((int)Direction.Left, 1);
                }
                else
                {
                    transform.localScale = new Vector2((int)Direction.Right, 1);
                }
                m_Direction = value;
            }
        }
    }
    Vector3 originPosition;
    GameObject TRex;
    T_RexControl TRC;

    void Start()
    {
        originPosition = gameObject.transform.position;
    }

    void FixedUpdate()
    {
        switch (_VctState)
        {
            case VctState.Come:
                // Keeps walking while within 15 units left of the start. For example, with a start
                // x of 40 it walks until x drops below 25.
                if (gameObject.transform.position.x >= originPosition.x - 15)
                {
                    _Direction = Direction.Left;
                    VctMoving();
                }
                else
                {
                    // Only the horizontal velocity is zeroed, so vertical motion from physics is
                    // kept.
                    GetComponent<Rigidbody2D>().velocity = new Vector2(0, GetComponent<Rigidbody2D>().velocity.y);
                    _VctState = VctState.Smell;
                    StartCoroutine(VctSmell());
                }
                break;
            case VctState.Near:
                // Near continues from the Come stop point to 21.5 units left of the start, 6.5
                // units further.
                if (gameObject.transform.position.x >= originPosition.x - 21.5f)
                {
                    _Direction = Direction.Left;
                    VctMoving();
                }
                else
                {
                    GetComponent<Rigidbody2D>().velocity = new Vector2(0, GetComponent<Rigidbody2D>().velocity.y);
                    _VctState = VctState.Bellow;
                    StartCoroutine(VctBellow());
                }
                break;
            case VctState.Escape:
                _Direction = Direction.Right;
                VctEscape();
                break;
        }
    }

    //Velociraptor奔跑逼近
    void VctMoving()
    {
        // The x speed is 8 times the direction value, so -8 when facing Left. The animation is
        // only set when it is not already playing, so the loop is not restarted on every physics
        // step.
        GetComponent<Rigidbody2D>().velocity = new Vector2(8* (int)_Direction, GetComponent<Rigidbody2D>().velocity.y);
        if (_sA.AnimationName == "paoXIU2") return;
        _sA.state.SetAnimation(0, "paoXIU2", true);
    }

    //Velociraptor逃跑
    void VctEscape()
    {
        // Escape speed is a fixed 14 to the right. timeScale 2 is applied only on the call that
        // switches away from the last animation of the roar sequence.
        GetComponent<Rigidbody2D>().velocity = new Vector2(14, GetComponent<Rigidbody2D>().velocity.y);
        if (_sA.AnimationName == "paoXIU2") return;
        _sA.timeScale = 2;
        _sA.state.SetAnimation(0, "paoXIU2", true);
    }

    //Velociraptor嗅沟
    IEnumerator VctSmell()
    {
        _sA.state.SetAnimation(0, "ditouwen", false);
        VoiceDelayPlay("dinosaur_smell_1", 0.6f);
        _sA.state.AddAnimation(0, "huxi", true, 0f);
        // After 2.2 seconds, switching to Near makes FixedUpdate resume the walk.
        yield return new WaitForSeconds(2.2f);
        _VctState = VctState.Near;
    }

    //Velociraptor咆哮
    IEnumerator VctBellow()
    {
        // Timeline from the roar: sound at 0.5 s, breathing loop at 1.2 s, the player's
        // PlayerMeetEnemy at 2.2 s, Ashiyan2 at 5.0 s, two grass sounds at 5.4 s and 5.8 s, and
        // Escape at 6.2 s.
        _sA.state.SetAnimation(0, "zhandouhoujiao", false);
        VoiceDelayPlay("raptor_roar", 0.5f);
        yield return new WaitForSeconds(1.2f);
        _sA.state.SetAnimation(0, "huxi", true);
        yield return new WaitForSeconds(1);
        // The player is found by its Player tag, and its coroutine is started on this component,
        // so it runs under this behaviour.
        StartCoroutine(GameObject.FindGameObjectWithTag("Player").GetComponent<T_RexControl>().PlayerMeetEnemy());
        yield return new WaitForSeconds(2.8f);
        _sA.state.SetAnimation(0, "Ashiyan2", true);
        yield return new WaitForSeconds(0.4f);
        App.MgrAudio.MultPlay("grass_down", 1, 1);
        yield return new WaitForSeconds(0.4f);
        App.MgrAudio.MultPlay("grass_down", 1, 1);
        yield return new WaitForSeconds(0.4f);
        _VctState = VctState.Escape;
    }

    //游戏音效延迟播放的通用方法
    void VoiceDelayPlay(string name, float delayTime)
    {
        // VctSmell and VctBellow pass 0.6 and 0.5 seconds here to time their sounds against their
        // animations.
        App.MgrTool.YieldMethod(delayTime, () => {
            App.MgrAudio.Play(name, false, 1, 1);
        });
    }
}
