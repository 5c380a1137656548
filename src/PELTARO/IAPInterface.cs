/*
 * Plain data holders for in-app purchases. One holds product details with a currency defaulting to
 * CNY and an open extras dictionary; the other holds a deal's transaction and item.
 */
using System;
using System.Collections.Generic;

namespace PELTARO
{
    [Serializable]
    public class IAPProductInfo
    {
        public string sku;
        public string name;
        public string description;
        public double price;
        public IAPProductType type;
        public string currencyCode = "CNY";
        public Dictionary<string, object> moreinfos = new Dictionary<string, object>();
    }

    public class IAPDeal
    {
        public string TransactionID;
        public string PayItem;
    }

}
