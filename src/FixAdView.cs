/*
 * Sizes the panel rect to a 1024-unit width less m_TitleHeight; for example, a 1920×1080 screen
 * gives 576 - 60 = 516.
 */
using UnityEngine;

public class FixAdView : MonoBehaviour
{
    public float m_TitleHeight = 60f;

    void Start()
    {
        UIPanel panel = GetComponent<UIPanel>();
        float height = 1024f * Screen.height / Screen.width;
        panel.SetRect(0, -0.5f * height - 0.5f * m_TitleHeight, 2000, height - m_TitleHeight);
    }
}
