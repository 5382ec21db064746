/*
 * Sets up the ad button as a coroutine. With a network connection it picks a host root by export
 * type and downloads the JSON ad config. It stores the config in the static AdView.Message and
 * AdView.RandomList, which AdView and AdItem read later. It then chooses one app ID and downloads
 * that item's button texture: for Type 0 the ID comes from the export's fixed list, otherwise from
 * a shuffled, capped list of random-eligible items. With no network, or when the config download
 * fails, the object is destroyed. A click opens the AdView prefab, then ignores clicks for 0.3
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdButton : MonoBehaviour
{

    public GameObject _Button;
    public GameObject _Ad;
    /// <summary>
    /// Enabled only after the button texture has loaded, so the position tween runs only when there
    /// is an image to show.
    /// </summary>
    public TweenPosition _Tween;

    /// <summary>
    /// PlayerPrefs.GetInt returns 0 when the key has never been written.
    /// </summary>
    public int _InAppRateOpenNum
    {
        get
        {
            return PlayerPrefs.GetInt("InAppRateOpenNum");
        }
        set
        {
            PlayerPrefs.SetInt("InAppRateOpenNum", value);
        }
    }

    IEnumerator Start()
    {
        Detection.DetectionDeviceModel(_Ad, Detection.DeviceType.Ad);

        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            int appID = 0;

            // Has to run before the request below, because it sets AdView.AdUrlRoot, which the
            // config path is built from.
            SwithAdress();

            yield return new WaitForSeconds(0.1f);
            // Appending Random.value as a query parameter makes each request URL differ, so a
            // cached copy of the config is not reused.
            string path = AdView.AdUrlRoot + "AdConfig.json?t=" + Random.value;
            using (WWW www = new WWW(path))
            {
                yield return www;
                if (string.IsNullOrEmpty(www.error))
                {
                    AdView.Message = LitJson.JsonMapper.ToObject<AdMessage>(www.text);
                }
                else
                {
                    // On a failed download the button is removed, and yield break ends the setup
                    // before the config is read.
                    Destroy(gameObject);
                    yield break;
                }
            }

            // Type 0 shows the first ID in the export's list, unless that ID is this app's own;
            // then it shows the second ID, or 0 when there is no second. For example, list [5, 8]
            // gives 8 in app 5 and 5 in app 7.
            if (AdView.Message.Type == 0)
            {
                switch (App.MgrConfig._ExportType)
                {
                    case ExportType.ApplePay:
                        if (App.MgrConfig._AppID == AdView.Message.AppleList[0])
                        {
                            appID = AdView.Message.AppleList.Count > 1 ? AdView.Message.AppleList[1] : 0;
                        }
                        else
                        {
                            appID = AdView.Message.AppleList[0];
                        }
                        break;
                    case ExportType.AmazonFree:
                    case ExportType.AmazonPaid:
                        if (App.MgrConfig._AppID == AdView.Message.AmazonList[0])
                        {
                            appID = AdView.Message.AmazonList.Count > 1 ? AdView.Message.AmazonList[1] : 0;
                        }
                        else
                        {
                            appID = AdView.Message.AmazonList[0];
                        }
                        break;
                    case ExportType.GoogleFree:
                    case ExportType.GooglePaid:
                        if (App.MgrConfig._AppID == AdView.Message.GoogleList[0])
                        {
                            appID = AdView.Message.GoogleList.Count > 1 ? AdView.Message.GoogleList[1] : 0;
                        }
                        else
                        {
                            appID = AdView.Message.GoogleList[0];
                        }
                        break;
                    case ExportType.HuaWeiFree:
                    case ExportType.HuaWeiPaid:
                        if (App.MgrConfig._AppID == AdView.Message.HuaWeiList[0])
                        {
                            appID = AdView.Message.HuaWeiList.Count > 1 ? AdView.Message.HuaWeiList[1] : 0;
                        }
                        else
                        {
                            appID = AdView.Message.HuaWeiList[0];
                        }
                        break;
                }
            }
            else
            {
                // Collects the AppIDs of items that have RandomAd set and a non-empty link for the
                // current export. On the way it sets AdView._MaxNum to that export's cap, so with
                // no RandomAd items the cap keeps its earlier value.
                List<int> randomList = new List<int>();
                foreach (AdItemMessage message in AdView.Message.ADItemMessages)
                {
                    if(message.RandomAd == false)
                    {
                        continue;
                    }

                    switch (App.MgrConfig._ExportType)
                    {
                        case ExportType.ApplePay:
                            AdView._MaxNum = AdView.Message.AppMaxNum;
                            if (string.IsNullOrEmpty(message.AppleAdd))
                            {
                                continue;
                            }
                            break;
                        case ExportType.AmazonFree:
                        case ExportType.AmazonPaid:
                            AdView._MaxNum = AdView.Message.AmazonMaxNum;
                            if (string.IsNullOrEmpty(message.AmazonAdd))
                            {
                                continue;
                            }
                            break;
                        case ExportType.GoogleFree:
                        case ExportType.GooglePaid:
                            AdView._MaxNum = AdView.Message.GoogleMaxNum;
                            if (string.IsNullOrEmpty(message.GoogleAdd))
                            {
                                continue;
                            }
                            break;
                        case ExportType.HuaWeiFree:
                        case ExportType.HuaWeiPaid:
                            AdView._MaxNum = AdView.Message.HuaWeiMaxNum;
                            if (string.IsNullOrEmpty(message.HuaWeiAdd))
                            {
                                continue;
                            }
                            break;
                    }
                    randomList.Add(message.AppID);
                }
                 
                // Takes this app's own ID out of the candidates, so the app does not advertise
                // itself.
                for (int i = 0; i < randomList.Count; i++)
                {
                    if(App.MgrConfig._AppID == randomList[i])
                    {
                        randomList.Remove(randomList[i]);
                    }
                }

                // Reset on every run, and left empty when the cap is 0 or no candidates remain;
                // AdView then gets an empty list for non-zero Type.
                AdView.RandomList = new List<int>();
                if (AdView._MaxNum != 0 && randomList.Count > 0)
                {
                    // Randomly discards candidates until at most _MaxNum remain. For example, 7
                    // candidates with a cap of 4 lose 3 random ones.
                    while (randomList.Count > AdView._MaxNum)
                    {
                        randomList.RemoveAt(Random.Range(0, randomList.Count));
                    }

                    // Shuffles by moving a randomly chosen entry to the front _MaxNum times. The
                    // list's length does not change, only its order.
                    for (int i = 0; i < AdView._MaxNum; i++)
                    {
                        int ind = Random.Range(0, randomList.Count);
                        int id = randomList[ind];
                        randomList.RemoveAt(ind);
                        randomList.Insert(0, id);
                    }

                    AdView.RandomList = randomList;

                    // The first shuffled ID becomes the button's ad, with the same own-ID check as
                    // the Type 0 branch.
                    if (App.MgrConfig._AppID == AdView.RandomList[0])
                    {
                        appID = AdView.RandomList[1];
                    }
                    else
                    {
                        appID = AdView.RandomList[0];
                    }
                }
            }

            // Finds the config item for the chosen ID and builds its texture paths from the
            // Chinese or the English names, chosen by system language.
            for (int i = 0; i < AdView.Message.ADItemMessages.Count; i++)
            {
                if (appID == AdView.Message.ADItemMessages[i].AppID)
                {
                    string pathButton = null;
                    string pathTex = null;
                    if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified)
                    {

                        pathButton = AdView.AdUrlRoot + "Texture/" + AdView.Message.ADItemMessages[i].TitleButtonTexNameCn + ".png";
                        pathTex = AdView.AdUrlRoot + "Texture/" + AdView.Message.ADItemMessages[i].BigAdTexNameCn + ".jpg";
                    }
                    else
                    {
                        pathButton = AdView.AdUrlRoot + "Texture/" + AdView.Message.ADItemMessages[i].TitleButtonTexNameEn + ".png";
                        pathTex = AdView.AdUrlRoot + "Texture/" + AdView.Message.ADItemMessages[i].BigAdTexNameEn + ".jpg";
                    }
                    Debug.Log(pathButton);

                    using (WWW wwwIco = new WWW(pathButton))
                    {
                        wwwIco.threadPriority = ThreadPriority.High;
                        yield return wwwIco;

                        if (string.IsNullOrEmpty(wwwIco.error))
                        {
                            UITexture tex = _Button.GetComponent<UITexture>();
                            tex.mainTexture = wwwIco.texture;
                            // Shown at half its pixel size; for example, a 400×120 image is
                            // displayed at 200×60.
                            tex.height = wwwIco.texture.height / 2;
                            tex.width = wwwIco.texture.width / 2;
                            _Tween.enabled = true;
                        }
                    }
                }
            }
        }
        else
        {
            Destroy(gameObject);
        }


        // The listener is added only after all downloads finish, so earlier taps do nothing.
        UIEventListener.Get(_Button).onClick += OnClick;
    }

    /// <summary>
    /// Setting onClick to null clears every handler on _Button, so repeat taps are ignored until
    /// IE_UnlockClick adds this one back 0.3 seconds later. The analytics event and sound play even
    /// when there is no network and no view opens.
    /// </summary>
    void OnClick(GameObject go)
    {
		UIEventListener.Get(_Button).onClick = null;
        FireBaseAnalytic.LogEvent("Open_AD");
        App.MgrAudio.MultPlay("button_press");
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            GameObject adView = Resources.Load("Ad/AdView") as GameObject;
            Instantiate(adView);
        }
		StartCoroutine (IE_UnlockClick ());
    }

	IEnumerator IE_UnlockClick()
	{
		yield return new WaitForSeconds (0.3f);
		UIEventListener.Get(_Button).onClick += OnClick;
	}

    /// <summary>
    /// Sets AdView.AdUrlRoot by export type; one export type picks one of two hosts by country
    /// code. An export type not listed here keeps the default root set in AdView.
    /// </summary>
    void SwithAdress()
    {
        switch (App.MgrConfig._ExportType)
        {
            case ExportType.ApplePay:
                CheckInAppOpenRateNum();
                if(App.MgrUnlock._CountryCode == "CN")
                {
                    AdView.AdUrlRoot = "http://cn.adhost.example/ad/";
                }
                else
                {
                    AdView.AdUrlRoot = "http://us2.adhost.example/ad/";
                }
                break;
            case ExportType.GoogleFree:
            case ExportType.GooglePaid:
            case ExportType.AmazonFree:
            case ExportType.AmazonPaid:
                AdView.AdUrlRoot = "http://us.adhost.example/ad/";
                break;
            case ExportType.HuaWeiFree:
            case ExportType.HuaWeiPaid:
                AdView.AdUrlRoot = "http://cn2.adhost.example/ad/";
                break;
        }
    }

    void CheckInAppOpenRateNum()
    {
    }
}
