/*
 * Runs a switch-operated gate. A press on m_Switch only counts while the player is in
 * PlayerControl mode. It tweens the switch, disables its collider so it works once, and sends the
 * player to a point beside it. OpenBarDoor is a public coroutine: it hides m_Collder, slides
 * barDoor, and after 0.8 s hands control back to the player and sets them idle.
 */
using UnityEngine;
using System.Collections;

public class Sluice : MonoBehaviour
{
    public GameObject m_Switch;
    public GameObject m_SwitchBar;
    protected Vector2 tRexPoint;
    protected T_RexControl _TRC;
    public GameObject barDoor;
    public GameObject m_Collder;

    void Start()
    {
        _TRC = GameObject.FindGameObjectWithTag("Player").GetComponent<T_RexControl>();
        // The stand point is offset from the switch. For a switch at (10, 3), the player is sent
        // to (3.7, 2).
        tRexPoint = new Vector2(m_Switch.transform.position.x - 6.3f, m_Switch.transform.position.y - 1);
        UIEventListener.Get(m_Switch).onPress += (go, isDown) =>
        {
            if (isDown)
            {
                if (_TRC._ControlMode != T_RexControl.ControlMode.PlayerControl) 
                    return;
                
                App.MgrAudio.Play("click_touch_cartoon");
                App.MgrTool.TweenPress(m_Switch, 0.2f,1.2f);
                App.MgrTool.TweenPress(m_SwitchBar, 0.2f, 1.2f);
                m_Switch.GetComponent<Collider2D>().enabled = false;
                // The -1 and this gameObject are passed through unchanged. How they are used is
                // decided inside PlayerGoToOpenSwitch.
                _TRC.PlayerGoToOpenSwitch(gameObject, -1, m_SwitchBar, tRexPoint);
            }
        };
    }

    public IEnumerator OpenBarDoor()
    {
        m_Collder.SetActive(false);
        App.MgrAudio.Play("sluices_close");
        TweenPosition.Begin(barDoor, 0.9f, new Vector3(0, 4.5f));
        yield return new WaitForSeconds(0.8f);
        // Control is restored after 0.8 s, before the 0.9 s door tween ends.
        _TRC._ControlMode = T_RexControl.ControlMode.PlayerControl;
        _TRC.PlayerIdle();
    }
}
