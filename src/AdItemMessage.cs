/*
 * One item of the LitJson-parsed ad config. It holds the AppID that the lists refer to, links for
 * each export, and texture names and heights for each language.
 */
using UnityEngine;

[System.Serializable]
public class AdItemMessage
{
    public int AppID;
    public string Name;
    public int SortID;
    public bool RandomAd;
    public string IcoName;
    public string AppleAdd;
    public string GoogleAdd;
    public string AmazonAdd;
    public string HuaWeiAdd;
    public string OthersAdd;
    public string TitleButtonTexNameEn;
    public string TitleButtonTexNameCn;
    public string BigAdTexNameEn;
    public string BigAdTexNameCn;
    public int BigAdTexHeightEn;
    public int BigAdTexHeightCn;
}
