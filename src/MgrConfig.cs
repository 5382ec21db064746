/*
 * Holds build settings as inspector fields: the export type, which defaults to GoogleFree, an app
 * number, and a rate page string for each store in free and paid editions.
 */
using UnityEngine;

/// <summary>
/// 打包配置：导出平台、应用编号和各平台评分地址（占位值）。
/// </summary>
public class MgrConfig : MonoBehaviour
{
    public ExportType _ExportType = ExportType.GoogleFree;
    public int _AppID = 1;

    public string _RateUrlApplePay = "https://store.example/apple/rate/1";
    public string _RateUrlGoogleFree = "https://store.example/google/rate/1";
    public string _RateUrlGooglePaid = "https://store.example/google/rate/1-paid";
    public string _RateUrlAmazonFree = "https://store.example/amazon/rate/1";
    public string _RateUrlAmazonPaid = "https://store.example/amazon/rate/1-paid";
    public string _RateUrlHuaWeiFree = "https://store.example/huawei/rate/1";
    public string _RateUrlHuaWeiPaid = "https://store.example/huawei/rate/1-paid";
}
