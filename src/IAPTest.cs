/*
 * Test component for the in-app purchase manager. Its public no-argument methods either register
 * one product with IAPManager.instance.Init, start a purchase by SKU, or query past purchases.
 * Start reads and logs the device id, calls ServiceHelper.Init with a fixed user id, and then
 * publishes itself as the static instance. Purchase and query callbacks pass a result string,
 * where only "OK" counts as success, plus a list of IAPDeal records. The transaction ids of those
 * deals are collected and handed to MakePurchaseProcessed in one call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PELTARO;

public class IAPTest : MonoBehaviour {
    /// <summary>
    /// Set only in Start, so Instance returns null until this component's Start has run.
    /// </summary>
    private static IAPTest _instance;

    public static IAPTest Instance {
        get {
            return _instance;
        }
    }

	// Use this for initialization
	void Start () {
		string deviceid = DeviceID.GetDeviceID ();
		Debug.Log ("DeviceID:" + deviceid);
		// Only the user id is filled in; the four string options are empty and the last argument
		// is null.
		ServiceHelper.Init ("PELTARO-TEST-USER-ID", string.Empty, string.Empty, string.Empty, string.Empty, null);
		_instance = this;
	}
	
	// Update is called once per frame
	void Update () {
	  
	}

	/// <summary>
	/// On ResultEnum.OK this asks for purchases not yet marked processed. If that query reports
	/// "OK", it logs each deal and marks all of their transaction ids processed in one call, even
	/// when the list is empty. Any other init result only produces the two log lines.
	/// </summary>
	private void InitCallback(IAPSDKInfo info, ResultEnum initresult, Hashtable table)
	{
		Debug.Log (string.Format ("SDK:{0} init is {1}", info.Name, initresult.ToString ()));
		Debug.Log ("DeviceID:" + DeviceID.GetDeviceID ());
        if (initresult == ResultEnum.OK)
        {
            // Declared outside the lambda so the query callback captures it and fills it.
            List<string> trans = new List<string>();
            IAPManager.instance.QueryUnprocessedPurchase((result, userid, list) =>
            {
                if (result == "OK")
                {
                    foreach (IAPDeal deal in list)
                    {
                        Debug.Log(string.Format("IAP TransactionID:{0},PayItem:{1}", deal.TransactionID, deal.PayItem));
                        trans.Add(deal.TransactionID);
                    }
                    // The callback is empty, so the outcome of marking is not checked.
                    IAPManager.instance.MakePurchaseProcessed(trans, (a, b) => { });
                }
                else
                {
                    Debug.Log("IAP test failed:" + result);
                }
            });
        }
    }

    public void InitMidasIAP()
    {
        IAPProductInfo info = new IAPProductInfo();
        info.type = IAPProductType.Consumable;
        info.sku = "com.peltaro.haywiredream.shop1";
        info.price = 1.0f;
        info.name = "少量罐头";
        info.description = "11111";
        info.currencyCode = "CNY";
        // The init callback is empty, so unlike InitGiftPack1 no unprocessed purchases are queried
        // after this Init.
        IAPManager.instance.Init(new List<IAPProductInfo>() { info }, (iAPSDKInfo, result, hashtable) =>
        {
        });
    }
    public void BuyMidasItem()
    {
        // An empty Hashtable serializes to "{}", which is sent as the purchase's extra data
        // string.
        Hashtable data = new Hashtable();
        string jsonstr = Newtonsoft.Json.JsonConvert.SerializeObject(data);
        IAPManager.instance.PurchaseItem("com.peltaro.haywiredream.shop1", jsonstr, (result, userid, list) =>
        {
            if (result == "OK")
            {
                List<string> trans = new List<string>();
                foreach (IAPDeal deal in list)
                {
                    Debug.Log(string.Format("IAP TransactionID:{0},PayItem:{1}", deal.TransactionID, deal.PayItem));
                    trans.Add(deal.TransactionID);
                }
                // Skips the mark call when the purchase returned no deals.
                if (trans.Count > 0)
                {
                    IAPManager.instance.MakePurchaseProcessed(trans, null);
                }
            }
            else
            {
                Debug.Log("IAP test failed:" + result);
            }
        }, null);
    }

	public void InitGiftPack1()
	{
		IAPProductInfo info = new IAPProductInfo ();
		info.type = IAPProductType.Consumable;
		info.sku = "com.peltaro.frameworks.shop1";
		info.price = 1.0f;
		info.name = "少量罐头";
		info.description = "11111";
		info.currencyCode = "CNY";
		IAPManager.instance.Init (new List<IAPProductInfo> () { info }, InitCallback);
	}

	/// <summary>
	/// Same flow as BuyMidasItem, but for the SKU that InitGiftPack1 registers and with an empty
	/// string as extra data.
	/// </summary>
	public void BuyButtonClicked()
	{
        IAPManager.instance.PurchaseItem("com.peltaro.frameworks.shop1", string.Empty, (result, userid, list) =>
        {
            if (result == "OK")
            {
                List<string> trans = new List<string>();
                foreach (IAPDeal deal in list)
                {
                    Debug.Log(string.Format("IAP TransactionID:{0},PayItem:{1}", deal.TransactionID, deal.PayItem));
                    trans.Add(deal.TransactionID);
                }
                if (trans.Count > 0)
                {
                    IAPManager.instance.MakePurchaseProcessed(trans, null);
                }
            }
            else
            {
                Debug.Log("IAP test failed:" + result);
            }
        }, null);
	}

	public void InitGiftPack3()
	{
		IAPProductInfo info = new IAPProductInfo ();
		info.type = IAPProductType.Consumable;
		info.sku = "com.peltaro.frameworks.shop3";
		info.price = 3.0f;
		info.name = "少量罐头";
		info.description = "11111";
		info.currencyCode = "CNY";
		IAPManager.instance.Init (new List<IAPProductInfo> () { info }, InitCallback);
	}

	/// <summary>
	/// Buys the SKU that InitGiftPack3 registers; here the returned deals are only logged.
	/// </summary>
	public void BuyAnotherButtonClicked()
	{
        IAPManager.instance.PurchaseItem("com.peltaro.frameworks.shop3", string.Empty, (result, userid, list) =>
        {
            if (result == "OK")
            {
                foreach (IAPDeal deal in list)
                {
                    Debug.Log(string.Format("IAP TransactionID:{0},PayItem:{1}", deal.TransactionID, deal.PayItem));
                }
            }
            else
            {
                Debug.Log("IAP test failed:" + result);
            }
        }, null);
    }

    /// <summary>
    /// Issues QueryAllPurchase directly after Init in the same call, with no currencyCode set on
    /// the product. On "OK" it logs both the unprocessed and the processed lists as JSON.
    /// </summary>
    public void GetAllPurchase()
    {
        IAPProductInfo info = new IAPProductInfo();
        info.type = IAPProductType.Consumable;
        info.sku = "com.peltaro.ch.giftpack1";
        info.price = 1.0f;
        info.name = "物品1";
        info.description = "11111";
        IAPManager.instance.Init(new List<IAPProductInfo>() { info }, InitCallback);

        IAPManager.instance.QueryAllPurchase((result, userid, unprocessed, processed) =>
        {
            if (result == "OK")
            {
                Debug.Log(Newtonsoft.Json.JsonConvert.SerializeObject(unprocessed));
                Debug.Log(Newtonsoft.Json.JsonConvert.SerializeObject(processed));
            }
        });
    }

    /// <summary>
    /// Same setup as GetAllPurchase, but it queries and logs only the unprocessed list.
    /// </summary>
    public void GetUnProcessed()
    {
        IAPProductInfo info = new IAPProductInfo();
        info.type = IAPProductType.Consumable;
        info.sku = "com.peltaro.ch.giftpack1";
        info.price = 1.0f;
        info.name = "物品1";
        info.description = "11111";
        IAPManager.instance.Init(new List<IAPProductInfo>() { info }, InitCallback);

        IAPManager.instance.QueryUnprocessedPurchase((result, userid, unprocessed) =>
        {
            if (result == "OK")
            {
                Debug.Log(Newtonsoft.Json.JsonConvert.SerializeObject(unprocessed));
            }
        });
    }

    /// <summary>
    /// Calls UnInit on the manager; the other methods call Init again before using it.
    /// </summary>
    public void ExitSDK()
    {
        IAPManager.instance.UnInit();
    }
}
