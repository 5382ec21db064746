/*
 * Handles the Escape key, which Unity also reports for Android's back button. BackType.Quit exits
 * the application; every other value, including the default Title, loads the "Title" level.
 */
using UnityEngine;

public class QuitApp : MonoBehaviour
{
    public enum BackType
    {
        Defult,
        Quit,
        Title
    }

    /// <summary>
    /// Private but serialized, so it is set per instance in the inspector.
    /// </summary>
    [SerializeField]
    private BackType _BackType = BackType.Title;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (_BackType == BackType.Quit)
            {
                Application.Quit();
            }
            else
            {
                App.MgrLevel.Load("Title", 0f, LoadType.LoadingCacheStreamFadeAsync);
            }
        }
    }
}
