/*
 * Extends the scene's lock and unlock so the map selection is locked or unlocked together with the
 * scene.
 */
using UnityEngine;

public class MS_SelectMap : MgrScene {

    public SelectMap _selectMap;

    public override void Lock()
    {
        base.Lock();
        _selectMap.MapLock(true);
    }

    public override void Unlock()
    {
        base.Unlock();
        _selectMap.MapLock(false);
    }
}
