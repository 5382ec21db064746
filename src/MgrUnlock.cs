using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// 解锁管理：完整版是否已购买，未购买时打开解锁界面（无网络时打开 NoNetwork）。
/// </summary>
public class MgrUnlock : MonoBehaviour
{
    public string _CountryCode
    {
        get { return RegionInfo.CurrentRegion.TwoLetterISORegionName; }
    }

    public bool _IsUnlock
    {
        get { return AppStore.IsPaid; }
    }

    /// <summary>
    /// True when the full game is bought; else opens the unlock view and returns false. A purchase made there
    /// unlocks the scene and calls onUnlock.
    /// </summary>
    public bool CheckUnlock(Action onUnlock)
    {
        if (_IsUnlock)
        {
            return true;
        }
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            App.MgrPrefab.CreateNoNetwork(UnlockView.CloseMode.ReturnTitle);
        }
        else
        {
            App.MgrPrefab.CreateUnlockView(UnlockView.CloseMode.ReturnTitle, onUnlock);
        }
        return false;
    }

    public void Purchase(Action onUnlock)
    {
        AppStore.Purchase((paid) =>
        {
            if (!paid)
            {
                return;
            }
            App.MgrScene.Unlock();
            if (onUnlock != null)
            {
                onUnlock();
            }
        });
    }
}
