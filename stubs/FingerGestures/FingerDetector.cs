// FingerGestures stand-in: a detector on an object sends OnFingerDown and OnFingerUp to it for every touch and
// release. It speaks in LateUpdate, after the UI camera has picked UICamera.currentObject in the same frame.
using UnityEngine;

public class FingerEvent
{
    public Vector2 Position { get; internal set; }
}

public class FingerDetector : MonoBehaviour
{
    void LateUpdate()
    {
        if (Input.GetMouseButtonDown(0)) SendMessage("OnFingerDown", new FingerEvent { Position = Input.mousePosition });
        if (Input.GetMouseButtonUp(0)) SendMessage("OnFingerUp", new FingerEvent { Position = Input.mousePosition });
    }
}
