/*
 * Root of the ad config JSON. Type 0 uses the fixed ID list of each export; other values use
 * ADItemMessages flagged RandomAd, capped by that export's MaxNum.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AdMessage
{
    public int Type;
    public Color32 BGColor;
    public int AppMaxNum;
    public int GoogleMaxNum;
    public int AmazonMaxNum;
    public int HuaWeiMaxNum;
    public int OthersMaxNum;
    public List<int> GoogleList;
    public List<int> AppleList;
    public List<int> AmazonList;
    public List<int> HuaWeiList;
    public List<int> OthersList;
    public List<AdItemMessage> ADItemMessages;
}
