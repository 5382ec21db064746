/*
 * Counts visits in PlayerPrefs and shows a rating prompt from the third visit on. The Spine
 * character matching the system language plays its animations, and the OK button is wired up.
 * Clicking OK gives App.MgrPrefab.CreateNumLockView a callback. That callback opens the current
 * export's rating URL from App.MgrConfig, sets the counter to -3 and destroys the prompt.
 */
using UnityEngine;

public class Rate : MonoBehaviour
{
    public GameObject OK;
    public GameObject _Chinese;
    public GameObject _English;

    private Spine.Unity.SkeletonAnimation m_SkeletonAni;

    /// <summary>
    /// PlayerPrefs.GetInt returns 0 for a key never written, so a fresh install starts at 0.
    /// </summary>
    public int _RateInterval
    {
        get
        {
            return PlayerPrefs.GetInt("RateInterval");
        }
        set
        {
            PlayerPrefs.SetInt("RateInterval", value);
        }
    }

    void Start()
    {
        Detection.DetectionDeviceModel(OK, Detection.DeviceType.Rate);

        // Incremented on every Start, whether or not the prompt shows.
        _RateInterval  += 1;

        // Both characters are hidden first, so nothing shows while the count is under the
        // threshold.
        _Chinese.SetActive(false);
        _English.SetActive(false);

        // On a fresh install the count goes 1, 2, then 3, so the prompt shows on the third Start.
        // After a rating it goes from -3 up to 3, so the next prompt comes on the sixth Start.
        if (_RateInterval > 2)
        {
            OK.SetActive(true);

            if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified)
            {
                _Chinese.SetActive(true);
                _English.SetActive(false);
                m_SkeletonAni = _Chinese.GetComponent<Spine.Unity.SkeletonAnimation>();
                PlayAni();
            }
            else
            {
                _Chinese.SetActive(false);
                _English.SetActive(true);
                m_SkeletonAni = _English.GetComponent<Spine.Unity.SkeletonAnimation>();
                PlayAni();
            }

            UIEventListener.Get(OK).onClick += (go) =>
            {
                App.MgrAudio.MultPlay("button_press");
                App.MgrTool.TweenShake(OK, 0f); 

                switch (App.MgrConfig._ExportType)
                {
                    case ExportType.ApplePay:
                        App.MgrPrefab.CreateNumLockView(() =>
                        {
                            Application.OpenURL(App.MgrConfig._RateUrlApplePay);
                            // Resetting to -3 in each case is what spaces out the next prompt.
                            _RateInterval = -3;
                            Destroy(gameObject);
                        });
                        break;
                    case ExportType.GoogleFree:
                        App.MgrPrefab.CreateNumLockView(() =>
                        {
                            Application.OpenURL(App.MgrConfig._RateUrlGoogleFree);
                            _RateInterval = -3;
                            Destroy(gameObject);
                        });
                        break;
                    case ExportType.GooglePaid:
                        App.MgrPrefab.CreateNumLockView(() =>
                        {
                            Application.OpenURL(App.MgrConfig._RateUrlGooglePaid);
                            _RateInterval = -3;
                            Destroy(gameObject);
                        });
                        break;
                    case ExportType.AmazonFree:
                        App.MgrPrefab.CreateNumLockView(() =>
                        {
                            Application.OpenURL(App.MgrConfig._RateUrlAmazonFree);
                            _RateInterval = -3;
                            Destroy(gameObject);
                        });
                        break;
                    case ExportType.AmazonPaid:
                        App.MgrPrefab.CreateNumLockView(() =>
                        {
                            Application.OpenURL(App.MgrConfig._RateUrlAmazonPaid);
                            _RateInterval = -3;
                            Destroy(gameObject);
                        });
                        break;
                    case ExportType.HuaWeiFree:
                        App.MgrPrefab.CreateNumLockView(() =>
                        {
                            Application.OpenURL(App.MgrConfig._RateUrlHuaWeiFree);
                            _RateInterval = -3;
                            Destroy(gameObject);
                        });
                        break;
                    case ExportType.HuaWeiPaid:
                        App.MgrPrefab.CreateNumLockView(() =>
                        {
                            Application.OpenURL(App.MgrConfig._RateUrlHuaWeiPaid);
                            _RateInterval = -3;
                            Destroy(gameObject);
                        });
                        break;
                }
            };
        }
    }

    /// <summary>
    /// Plays the first named animation once, then queues the looping one. App.MgrTool.RandomMethod
    /// gets a callback and the values 2 and 5. Each time the callback runs, it plays one of three
    /// one-shot animations picked by Random.Range(0, 3), which returns 0, 1 or 2.
    /// </summary>
    void PlayAni()
    {
        m_SkeletonAni.state.SetAnimation(0, "chuxian", false);
        m_SkeletonAni.state.AddAnimation(0, "xipaizi", true, 0f);
        App.MgrTool.RandomMethod(gameObject, () =>
        {
            int num = Random.Range(0, 3);
            if(num == 0)
            {
                m_SkeletonAni.state.SetAnimation(0, "xipaizizayan", false);
            }
            else if(num == 1)
            {
                m_SkeletonAni.state.SetAnimation(0, "yaotouhuangnao", false);
            }
            else if (num == 2)
            {
                m_SkeletonAni.state.SetAnimation(0, "yaotouhuangnaozayan", false);
            }

            // Queues the looping animation again, so it resumes after the one-shot animation ends.
            m_SkeletonAni.state.AddAnimation(0, "xipaizi", true, 0f);

        }, 2f, 5f);
    }
}
