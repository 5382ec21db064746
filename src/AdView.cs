/*
 * Builds the scrolling ad list shown after the ad button is clicked, from the static config and
 * random list that AdButton filled. Start chooses the ID list by Message.Type and export type and
 * passes it to InitAdItems. It also wires the close button to destroy the view and unload unused
 * assets. InitAdItems adds one AdItem for each listed ID found in Message.ADItemMessages, skipping
 * this app's own ID, and stacks the items downward with spacers between them.
 */
using System.Collections.Generic;
using UnityEngine;

public class AdView : MonoBehaviour
{
    public GameObject _Root;
    public GameObject _AdItem;
    public GameObject _AdSpace;
    public GameObject _Close;
    public GameObject _MoveView;
    public UITexture _BG;
    /// <summary>
    /// The cap on random ads, set by AdButton from the current export's MaxNum in the config.
    /// </summary>
    public static int _MaxNum;

    /// <summary>
    /// Used as is when AdButton's SwithAdress matches no export type.
    /// </summary>
    public static string AdUrlRoot = "http://adhost.example/AD/";
    public static AdMessage Message;
    public static List<int> RandomList;

    void Start()
    {
        // Forces full alpha, so the background is opaque whatever alpha the config gave.
        Message.BGColor.a = 255;
        _BG.color = Message.BGColor;
        Detection.DetectionDeviceModel(_Close, Detection.DeviceType.AdClose);

        if (Message.Type == 0)
        {
            switch (App.MgrConfig._ExportType)
            {
                case ExportType.ApplePay:
                    InitAdItems(Message.AppleList);
                    break;
                case ExportType.GoogleFree:
                case ExportType.GooglePaid:
                    InitAdItems(Message.GoogleList);
                    break;
                case ExportType.AmazonFree:
                case ExportType.AmazonPaid:
                    InitAdItems(Message.AmazonList);
                    break;
                case ExportType.HuaWeiFree:
                case ExportType.HuaWeiPaid:
                    InitAdItems(Message.HuaWeiList);
                    break;
            }
        }
        else
        {
            InitAdItems(RandomList);
        }

        UIEventListener.Get(_Close).onPress = (go, isDown) =>
        {
            // Closes on press-down, not on release.
            if (isDown)
            {
                App.MgrAudio.MultPlay("button_press");
                Destroy(gameObject);
                Resources.UnloadUnusedAssets();
                System.GC.Collect();
            }
        };
    }

    public void InitAdItems(List<int> list)
    {
        // With a single ID, the item is centred by a UIAnchor and scrolling is turned off. If that
        // ID is this app's own, nothing is added.
        if (list.Count == 1)
        {
            foreach (int id in list)
            {
                if(id == App.MgrConfig._AppID)
                {
                    continue;
                }

                _MoveView.AddComponent<UIAnchor>().side = UIAnchor.Side.Center;
                _MoveView.GetComponent<UIScrollView>().enabled = false;
                foreach (AdItemMessage message in Message.ADItemMessages)
                {
                    if (id == message.AppID)
                    {
                        GameObject item = NGUITools.AddChild(_MoveView, _AdItem);
                        item.GetComponent<AdItem>().Init(message);
                        item.transform.localPosition = new Vector3(0, 0, 0);
                        return;
                    }
                }
            }
        }
        else
        {
            // num tracks the next free y going down. A top spacer at -10 leaves num at -20. An
            // item of height 300 is then centred at -170, num becomes -320, its spacer sits at
            // -330, and num becomes -340.
            int num = 0;
            GameObject space = NGUITools.AddChild(_MoveView, _AdSpace);
            space.transform.localPosition = new Vector3(0, -10, 0);
            num -= 20;

            foreach (int id in list)
            {
                if (id == App.MgrConfig._AppID)
                {
                    continue;
                }
                foreach (AdItemMessage message in Message.ADItemMessages)
                {
                    if (id == message.AppID)
                    {
                        GameObject item = NGUITools.AddChild(_MoveView, _AdItem);
                        item.GetComponent<AdItem>().Init(message);
                        // These heights must match those AdItem gives its placeholder, or the
                        // items overlap or leave gaps.
                        if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified)
                        {
                            item.transform.localPosition = new Vector3(0, num - message.BigAdTexHeightCn / 2, 0);
                            num -= message.BigAdTexHeightCn;
                        }
                        else
                        {
                            item.transform.localPosition = new Vector3(0, num - message.BigAdTexHeightEn / 2, 0);
                            num -= message.BigAdTexHeightEn;
                        }

                        GameObject spaceInfo = NGUITools.AddChild(_MoveView, _AdSpace);
                        spaceInfo.transform.localPosition = new Vector3(0, num - 10, 0);
                        num -= 20;
                    }
                }
            }
        }
    }
}
