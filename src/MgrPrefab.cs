/*
 * Opens the parental number gate, the unlock view or the no-network view. Each is instantiated
 * from its Resources prefab, centred on the camera's x and y, and given its callbacks through Init
 * before its Start runs.
 */
using System;
using UnityEngine;

/// <summary>
/// 预制体管理：从 Resources 的 Prefab 目录创建家长验证、解锁和无网络界面，显示在当前镜头前。
/// </summary>
public class MgrPrefab : MonoBehaviour
{
    public void CreateNumLockView(Action action)
    {
        Create<NumLockView>("Prefab/NumLockView").Init(action);
    }

    public void CreateUnlockView(UnlockView.CloseMode closeMode, Action unlockHandle)
    {
        Create<UnlockView>("Prefab/UnlockView").Init(closeMode, unlockHandle);
    }

    public void CreateNoNetwork(UnlockView.CloseMode closeMode, Action cancelHandle = null)
    {
        Create<NoNetwork>("Prefab/NoNetwork").Init(closeMode, cancelHandle);
    }

    private T Create<T>(string path) where T : Component
    {
        GameObject view = Instantiate(Resources.Load<GameObject>(path));
        Camera cam = Camera.main;
        if (cam != null)
        {
            // Only x and y follow the camera; the prefab's own z keeps its depth in front of the
            // scene.
            view.transform.position = new Vector3(cam.transform.position.x, cam.transform.position.y, view.transform.position.z);
        }
        // If the prefab lacks a T component this returns null, and the Init call that follows
        // throws.
        return view.GetComponent<T>();
    }
}
