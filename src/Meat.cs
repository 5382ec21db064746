/*
 * A meat item that pops out through MeatShow and, once it can be clicked, sends the T-Rex to eat
 * it when pressed. Presses are ignored unless the T-Rex is under player control. A press disables
 * the collider so it counts once and passes the two x limits set at Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Meat : MonoBehaviour {

    public GameObject m_Meat;
    private T_RexControl _TRC;
    private float pointA;
    private float pointB;

	// Use this for initialization
	void Start () {
        // The limits span from 5.7 left to 5.6 right of this object. At x 10 they are 4.3 and
        // 15.6.
        pointA = transform.position.x - 5.7f;
        pointB = transform.position.x + 5.6f;
        // The scene needs an object tagged "Player" that carries T_RexControl.
        _TRC = GameObject.FindGameObjectWithTag("Player").GetComponent<T_RexControl>();
        UIEventListener.Get(m_Meat).onPress += (go, isDown)=>
        {
            if (isDown)
            {
                if (_TRC._ControlMode != T_RexControl.ControlMode.PlayerControl)
                {
                    return;
                }
                App.MgrAudio.Play("item_click_3", false, 1, 1);
                App.MgrTool.TweenPress(m_Meat, 0.2f, 1.2f);
                m_Meat.GetComponent<Collider2D>().enabled = false;
                _TRC.PlayerGoToEatMeat(gameObject, pointA, pointB);
            }
        };

     }

    /// <summary>
    /// This must be started as a coroutine. The draw order changes 0.5 s in. Clicking is enabled
    /// after 1 s only when canClick is true; otherwise MeatCanClick has to be called later.
    /// </summary>
    public IEnumerator MeatShow(bool canClick)
    {
        m_Meat.GetComponent<TweenPosition>().PlayForward();
        App.MgrAudio.Play("item_jump", false, 1, 1);
        yield return new WaitForSeconds(0.5f);
        m_Meat.GetComponent<SpriteRenderer>().sortingOrder = 31;
        yield return new WaitForSeconds(0.5f);
        if (canClick)
        {
            MeatCanClick();
        }
    }

    /// <summary>
    /// Re-enables the collider that a press disabled and plays the scale tween forward.
    /// </summary>
    public void MeatCanClick()
    {
        m_Meat.gameObject.GetComponent<Collider2D>().enabled = true;
        m_Meat.gameObject.GetComponent<TweenScale>().PlayForward();
    }
}
