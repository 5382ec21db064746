/*
 * Parental gate: a question of three random digits written as words, answered by tapping the digit
 * buttons in order.
 */
using System;
using UnityEngine;

/// <summary>
/// 家长验证：随机三个数字以文字显示，按顺序点对三个数字才执行动作；点错换一题；关闭则什么都不做。
/// </summary>
public class NumLockView : MonoBehaviour
{
    public UILabel _Question;
    public GameObject[] _Numbers;
    public GameObject _Close;

    private static readonly string[] m_English = { "zero", "one", "two", "three", "four", "five", "six", "seven", "eight", "nine" };
    private static readonly string[] m_Chinese = { "零", "一", "二", "三", "四", "五", "六", "七", "八", "九" };

    private Action m_Action;
    private int[] m_Answer = new int[3];
    private int m_Input;

    public void Init(Action action)
    {
        m_Action = action;
    }

    void Start()
    {
        NewQuestion();
        for (int i = 0; i < _Numbers.Length; i++)
        {
            // A copy made on each pass, so each button's handler keeps its own digit; the loop
            // variable itself would be shared by every handler.
            int num = i;
            UIEventListener.Get(_Numbers[i]).onClick += (go) => OnNumber(num);
        }
        UIEventListener.Get(_Close).onClick += (go) =>
        {
            App.MgrAudio.MultPlay("button_press");
            Destroy(gameObject);
        };
    }

    void NewQuestion()
    {
        bool chinese = Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified;
        string[] words = chinese ? m_Chinese : m_English;
        string[] shown = new string[m_Answer.Length];
        for (int i = 0; i < m_Answer.Length; i++)
        {
            // Digits can repeat; for example 7, 7, 2 shows "seven seven two".
            m_Answer[i] = UnityEngine.Random.Range(0, 10);
            shown[i] = words[m_Answer[i]];
        }
        // A new question also resets the progress, so one wrong tap sends the answer back to the
        // first digit.
        m_Input = 0;
        _Question.text = string.Join(" ", shown);
    }

    void OnNumber(int num)
    {
        App.MgrAudio.MultPlay("button_press");
        // m_Input indexes the next digit expected; it goes 0, 1, 2, and after the third correct
        // tap the gate is complete.
        if (num != m_Answer[m_Input])
        {
            NewQuestion();
            return;
        }
        m_Input++;
        if (m_Input < m_Answer.Length)
        {
            return;
        }
        // The gate is destroyed before the action runs, so the action can open other views without
        // this one in front of them.
        Destroy(gameObject);
        if (m_Action != null)
        {
            m_Action();
        }
    }
}
