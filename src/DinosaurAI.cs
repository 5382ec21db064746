using UnityEngine;
using Spine.Unity;

/// <summary>
/// 笼中的小恐龙：笼中随机休闲，开笼时欢呼，然后向右跑出。
/// </summary>
public class DinosaurAI : MonoBehaviour
{
    public SkeletonAnimation _sA;
    public DinosaurAnimation _Animation;
    public float _RunSpeed = 10;

    private bool m_Escape;

    void Start()
    {
        Idle();
    }

    void Idle()
    {
        _sA.state.SetAnimation(0, _Animation.idle_1, true);
        InvokeRepeating("OtherIdle", Random.Range(2f, 4f), 4f);
    }

    void OtherIdle()
    {
        string idle = Random.Range(0, 2) == 0 ? _Animation.idle_2 : _Animation.idle_3;
        _sA.state.SetAnimation(0, idle, false);
        _sA.state.AddAnimation(0, _Animation.idle_1, true, 0);
    }

    /// <summary>
    /// Howls, then gets ready to run (thenRun) or goes back to idling in the cage.
    /// </summary>
    public void HappyHowl(bool thenRun)
    {
        CancelInvoke("OtherIdle");
        _sA.state.SetAnimation(0, _Animation.howl, false);
        if (thenRun)
        {
            _sA.state.AddAnimation(0, _Animation.runPrepare, true, 0);
        }
        else
        {
            _sA.state.AddAnimation(0, _Animation.idle_1, true, 0);
            InvokeRepeating("OtherIdle", 4f, 4f);
        }
    }

    /// <summary>
    /// Runs off to the right until the cage removes it.
    /// </summary>
    public void Escape()
    {
        CancelInvoke("OtherIdle");
        m_Escape = true;
        _sA.state.SetAnimation(0, _Animation.run, true);
    }

    void FixedUpdate()
    {
        if (m_Escape)
        {
            transform.position += new Vector3(_RunSpeed * Time.fixedDeltaTime, 0, 0);
        }
    }
}
