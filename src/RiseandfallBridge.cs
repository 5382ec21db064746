/*
 * A lift bridge that carries the player between two heights. Standing in up_Trigger while the
 * bridge is down raises the board to local y 9.5 over 2 seconds, and down_Trigger while it is up
 * lowers it to 0. During the move, the player is parented to the board and under system control,
 * and isForm makes Update rebuild the supporting bars every frame. After 2 seconds the player is
 * unparented and control returns. _bridgePlace flips when a move starts, so each trigger acts once
 * per trip.
 */
using UnityEngine;

public class RiseandfallBridge : MonoBehaviour {

    enum BridgePlace
    {
        Down,
        Up
    }
    /// <summary>
    /// Defaults to Down, the first enum value, so only up_Trigger can act at first.
    /// </summary>
    private BridgePlace _bridgePlace;
    public GameObject up_Trigger;
    public GameObject down_Trigger;
    private T_RexControl _tRC;
    public GameObject board;
    public GameObject floor;
    public GameObject[] bar = new GameObject[8];
    public float fNum;
    private bool isForm;

    // Use this for initialization
    void Start () {
        // Lays out the bars for the board's starting height.
        BarForm();
        Collider2DEvent.Get(up_Trigger).Event_TriggerStay2D += (go, other) =>
        {
            if (other.tag == "Player" && _bridgePlace==BridgePlace.Down)
            {
                _bridgePlace = BridgePlace.Up;
                // Parenting the player to the board makes it ride along with the tween.
                other.transform.parent = board.transform;
                _tRC = other.GetComponent<T_RexControl>();
                _tRC._ControlMode = T_RexControl.ControlMode.SystemControl;
                _tRC.PlayerIdle();
                isForm = true;
                App.MgrAudio.MultPlay("bridge_change", 1, 1);
                TweenPosition.Begin(board, 2, new Vector2(0, 9.5f));
                // The timer matches the 2-second tween, so the player is released as the board
                // arrives.
                App.MgrTool.YieldMethod(2, () =>
                {
                    other.transform.parent = null;
                    _tRC._ControlMode = T_RexControl.ControlMode.PlayerControl;
                    // Stops the per-frame bar updates once the board has stopped.
                    isForm = false;
                });
            }
        };
        // This mirrors the up trigger, with the tween target set to local zero.
        Collider2DEvent.Get(down_Trigger).Event_TriggerStay2D += (go, other) =>
        {
            if (other.tag == "Player" && _bridgePlace == BridgePlace.Up)
            {
                _bridgePlace = BridgePlace.Down;
                other.transform.parent = board.transform;
                _tRC = other.GetComponent<T_RexControl>();
                _tRC._ControlMode = T_RexControl.ControlMode.SystemControl;
                _tRC.PlayerIdle();
                isForm = true;
                App.MgrAudio.MultPlay("bridge_change", 1, 1);
                TweenPosition.Begin(board, 2, Vector2.zero);
                App.MgrTool.YieldMethod(2, () =>
                {
                    other.transform.parent = null;
                    _tRC._ControlMode = T_RexControl.ControlMode.PlayerControl;
                    isForm = false;
                });
            }
        };
    }
	
	// Update is called once per frame
	void Update () {
        if (isForm)
        {
            BarForm();
        }
    }

    /// <summary>
    /// Uses the same layout as Hoist but measures the gap against floor.
    /// </summary>
    void BarForm()
    {
        board.transform.localPosition = new Vector2(0, board.transform.localPosition.y);
        // With the board at 9.5, floor at 0 and 8 bars, bars 0 and 1 sit about 1.19 below the
        // board, and the tilts are 9.5 times fNum degrees in opposite directions.
        float fCengDu = board.transform.localPosition.y - floor.transform.localPosition.y;
        for (int i = 0; i < bar.Length; i++)
        {
            if (i % 2 == 0)
            {
                bar[i].transform.position = new Vector2(bar[i].transform.position.x, board.transform.position.y - fCengDu * (i+1) / bar.Length);
                bar[i].transform.rotation = Quaternion.Euler(0, 0, -fCengDu * fNum);
            }
            else
            {
                bar[i].transform.position = new Vector2(bar[i].transform.position.x, board.transform.position.y - fCengDu*(i) / bar.Length);
                bar[i].transform.rotation = Quaternion.Euler(0, 0, fCengDu * fNum);
            }
        }
    }
}
