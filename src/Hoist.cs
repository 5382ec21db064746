/*
 * Lays out a column of bars between a board and a lower board so they cross in pairs, with a
 * height and tilt that follow the gap between the two boards. Subclasses call BarForm after moving
 * the board.
 */
using UnityEngine;

public class Hoist : MonoBehaviour {
    public GameObject board;
    public GameObject downBoard;
    public float fNum;
    public GameObject[] bar;
    protected bool isForm;

    protected void BarForm()
    {
        // Pins the board to local x 0 so only its height varies.
        board.transform.localPosition = new Vector2(0, board.transform.localPosition.y);
        float fCengDu = board.transform.localPosition.y - downBoard.transform.localPosition.y;
        for (int i = 0; i < bar.Length; i++)
        {
            // Each even bar and the next odd bar get the same height and opposite tilts of gap
            // times fNum degrees. With 8 bars and a gap of 4, bars 0 and 1 sit 0.5 below the
            // board, and bars 2 and 3 sit 1.5 below it.
            if (i % 2 == 0)
            {
                bar[i].transform.position = new Vector2(bar[i].transform.position.x, board.transform.position.y - fCengDu * (i + 1) / bar.Length);
                bar[i].transform.rotation = Quaternion.Euler(0, 0, -fCengDu * fNum);
            }
            else
            {
                bar[i].transform.position = new Vector2(bar[i].transform.position.x, board.transform.position.y - fCengDu * (i) / bar.Length);
                bar[i].transform.rotation = Quaternion.Euler(0, 0, fCengDu * fNum);
            }
        }
    }
}
