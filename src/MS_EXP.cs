/*
 * Three seconds after start, unless isFree is set, asks the unlock manager whether play may
 * continue. When CheckUnlock returns false, the T-Rex plays its lose idle. The callback passed to
 * it restores player control.
 */
using UnityEngine;

/// <summary>
/// 场景场景控制类（片头结束）
/// </summary>
public class MS_EXP : MgrScene
{
    public bool isFree;
    private T_RexControl _t_RexControl;
    // Use this for initialization
    void Start()
    {
        // The scene needs an object named "T-Rex" that carries T_RexControl.
        _t_RexControl = GameObject.Find("T-Rex").GetComponent<T_RexControl>();

        App.MgrTool.YieldMethod(3, () => 
        {
            if (!isFree)
            {
                if (!App.MgrUnlock.CheckUnlock(() =>
                {
                    _t_RexControl.RecoverPlayerControl();
                }))
                {
                    _t_RexControl.PlayerLoseIdle();
                }
            }
        });
    }
}
