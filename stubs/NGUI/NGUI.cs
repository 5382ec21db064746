// NGUI stand-in: widgets, panels, the touch camera and its events. Plain: nothing is drawn; a label's text is one
// Debug line, as a player would read it.
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 100, height = 100;
    public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UISprite : UIWidget { }

public class UILabel : UIWidget
{
    string m_Text;
    public string text
    {
        get { return m_Text; }
        set { m_Text = value; Debug.Log("Label " + name + ": " + value); }
    }
}

public class UIPanel : MonoBehaviour
{
    /// <summary>The clip region: centre x, y and size.</summary>
    public Rect baseClipRegion { get; private set; }
    public void SetRect(float x, float y, float width, float height) => baseClipRegion = new Rect(x, y, width, height);
}

public class UIAnchor : MonoBehaviour
{
    public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }
    public Side side = Side.Center;
}

public class UIScrollView : MonoBehaviour { }

public static class NGUITools
{
    /// <summary>Instantiates the prefab as a child of parent, at the parent's origin.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        go.name = prefab.name;
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        go.layer = parent.layer;
        return go;
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    public VoidDelegate onClick;
    public BoolDelegate onPress;

    void OnClick() => onClick?.Invoke(gameObject);
    void OnPress(bool isPressed) => onPress?.Invoke(gameObject, isPressed);

    public static UIEventListener Get(GameObject go) => go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
}

/// <summary>Turns touches into OnPress(true), OnPress(false) and OnClick to the top enabled collider under the
/// finger: the nearest to the camera, then the smallest.</summary>
public class UICamera : MonoBehaviour
{
    public static GameObject currentObject;
    GameObject m_Pressed;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            m_Pressed = Hit();
            currentObject = m_Pressed ?? gameObject;
            m_Pressed?.SendMessage("OnPress", true);
        }
        if (Input.GetMouseButtonUp(0) && m_Pressed != null)
        {
            GameObject pressed = m_Pressed;
            m_Pressed = null;
            pressed.SendMessage("OnPress", false);
            if (Hit() == pressed) pressed.SendMessage("OnClick");
        }
    }

    GameObject Hit()
    {
        Camera cam = GetComponent<Camera>() ?? Camera.main;
        Vector2 p = cam.ScreenToWorldPoint(Input.mousePosition);
        return Object.FindObjectsOfType<Collider2D>()
            .Where(c => c.enabled && c.Bounds().Contains(p))
            .OrderBy(c => c.transform.position.z).ThenBy(c => c.Bounds().width * c.Bounds().height)
            .Select(c => c.gameObject).FirstOrDefault();
    }
}
