/*
 * Handles in-app purchases. It keeps a static catalog of products keyed by SKU, and passes
 * purchase, uninit and confirm requests to the base class's DispatchCall, using the prefixes that
 * the per-SDK methods here are named after. Through the nested IAPVerifier it asks a verification
 * server which deals are unprocessed or processed, and which to mark processed. The nested
 * IAPLogger holds one record per purchase attempt, moves it through the IAPSTATE values, posts
 * each change to the server's log endpoint, and from Update resends unacknowledged records every
 * 10 seconds and saves the list every 30 seconds. Init has to run first: it sets the user id used
 * by queries, callbacks and new log records, loads the saved log list and fills the catalog, which
 * remote config may later replace. Callers get results as a status string ("OK", "Failed" or
 * exception text), the user id and deal lists; after a purchase, an empty answer can start a
 * bounded retry loop run by a coroutine.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using HTTP;
using System.Collections;
using UnityEngine;
using Debug = UnityEngine.Debug;
using System.Linq;

namespace PELTARO
{
    /// <summary>
    /// The class is used as a singleton component. IAPLogger reads IAPVerify_URL through
    /// SingletonMonoBehaviourClass&lt;IAPManager&gt;.instance, so log posts need that instance to
    /// exist. StartCoroutine runs the retry wait. The MacroDependency attribute names the same
    /// symbol as LOG_MACRO, which gates the logging helpers below.
    /// </summary>
    [Serializable]
    [MacroDependencyAttribute(LOG_MACRO)]
    public class IAPManager : BaseManager<IAPManager, IAPSDKInfo, IAPSDKEnum>
    {
        /// <summary>
        /// Builds that do not define this symbol drop calls to the helpers marked Conditional with
        /// it, and the arguments of those calls are not evaluated there either.
        /// </summary>
        private const string LOG_MACRO = "LOG_CISIAP";

        /// <summary>
        /// Read from ServiceHelper's header info in Init and null until then. It is the second
        /// argument of every result callback, the client id handed to IAPVerifier.Init and the user
        /// id of new log records.
        /// </summary>
        private string _userid;

        /// <summary>
        /// Stored by SetReloadGameAction and run by ReloadGame, which does nothing while this is
        /// null.
        /// </summary>
        public System.Action reloadGameAction;

        private System.Action<string, string, List<IAPDeal>> _alipayiapcallback = null;
        private System.Action<string, string, IAPProductInfo> _alipaytransactioncallback = null;
        private IAPProductInfo _alipayinfo = null;

        private Action<string, string, List<IAPDeal>> _dangleiapcallback = null;
        private Action<string, string, IAPProductInfo> _dangletransactioncallback = null;
        private IAPProductInfo _dangleinfo = null;

        private Action<string, string, List<IAPDeal>> _huaweiiapcallback = null;
        private Action<string, string, IAPProductInfo> _huaweitransactioncallback = null;
        private IAPProductInfo _huaweiinfo = null;

        private Action<string, string, List<IAPDeal>> _jinliiapcallback = null;
        private Action<string, string, IAPProductInfo> _jinlitransactioncallback = null;
        private IAPProductInfo _jinliinfo = null;

        /// <summary>
        /// CheckPurchases reads these three MeiZu fields. It logs the completion for _meizuinfo's
        /// SKU, reports through _meizutransactioncallback and then starts the retry query with
        /// _meizuiapcallback.
        /// </summary>
        private Action<string, string, List<IAPDeal>> _meizuiapcallback = null;
        private Action<string, string, IAPProductInfo> _meizutransactioncallback = null;
        private IAPProductInfo _meizuinfo = null;
        private int delayTime = 0;

        private Action<string, string, List<IAPDeal>> _midasiapcallback = null;
        private Action<string, string, IAPProductInfo> _midastransactioncallback = null;
        private IAPProductInfo _midasinfo = null;

        private Action<string, string, List<IAPDeal>> _oppoiapcallback = null;
        private Action<string, string, IAPProductInfo> _oppotransactioncallback = null;
        private IAPProductInfo _oppoinfo = null;

        private Action<string, string, List<IAPDeal>> _uciapcallback = null;
        private Action<string, string, IAPProductInfo> _uctransactioncallback = null;
        private IAPProductInfo _ucinfo = null;

        private Action<IAPSDKInfo, ResultEnum, Hashtable> _unityInitCallback = null;
        private Action<string, string, List<IAPDeal>> _unityBuyItemCallback = null;
        private Action<string, string, IAPProductInfo> _unityTransactionCallback = null;

        private Action<string, string, List<IAPDeal>> _vivoiapcallback = null;
        private Action<string, string, IAPProductInfo> _vivotransactioncallback = null;
        private IAPProductInfo _vivoinfo = null;

        private Action<string, string, List<IAPDeal>> _wdjiapcallback = null;
        private Action<string, string, IAPProductInfo> _wdjtransactioncallback = null;
        private IAPProductInfo _wdjinfo = null;

        private Action<string, string, List<IAPDeal>> _ysdkiapcallback = null;
        private Action<string, string, IAPProductInfo> _ysdktransactioncallback = null;
        private IAPProductInfo _ysdkinfo = null;

        private Action<string, string, List<IAPDeal>> _yijieiapcallback = null;
        private Action<string, string, IAPProductInfo> _yijietransactioncallback = null;
        private IAPProductInfo _yijieinfo = null;

        private Action<string, string, List<IAPDeal>> _zsyiapcallback = null;
        private Action<string, string, IAPProductInfo> _zsytransactioncallback = null;
        private IAPProductInfo _zsyinfo = null;

        /// <summary>
        /// Static, so every instance and the static Products property share one catalog. Init and
        /// remote config clear and refill this same object rather than replacing it.
        /// </summary>
        private static Dictionary<string, IAPProductInfo> _products = new Dictionary<string, IAPProductInfo>();

        /// <summary>
        /// Retry budget for the unprocessed-purchase loop: -1 means no loop is running, and 0 or
        /// more means the loop is armed with that many retries left. With the default of 10, an
        /// answer that keeps coming back empty leads to 11 queries, each reported to the caller,
        /// followed by one final "OK" with an empty list.
        /// </summary>
        private int _autoQueryTimes = -1;

        /// <summary>
        /// Kept in the base class config under the key "IAPVerify_URL". It is the base address for
        /// the verifier endpoints /IAP_Query, /IAP_QueryAll and /IAP_Processed, and for the log
        /// endpoint /IAPLogRequest.
        /// </summary>
        [BaseManagerGlobalConfig]
        public string IAPVerify_URL
        {
            get { return (string)config["IAPVerify_URL"]; }
            set { config["IAPVerify_URL"] = value; }
        }

        /// <summary>
        /// Returns the shared dictionary itself, so changes a caller makes alter the catalog, and a
        /// held reference sees later reloads.
        /// </summary>
        public static Dictionary<string, IAPProductInfo> Products
        {
            get { return _products; }
        }

        public void SetReloadGameAction(Action _action)
        {
            reloadGameAction = _action;
        }

        public void ReloadGame()
        {
            if (reloadGameAction != null)
                reloadGameAction();
        }

        /// <summary>
        /// Order matters: the catalog is rebuilt from products, the listener is registered, and
        /// then the current framework config is applied, so an "IAPManager_ProductInfo" entry there
        /// replaces the list just added. Loading the saved log list replaces the in-memory list
        /// whenever a saved one exists, so log records created before Init are dropped.
        /// </summary>
        public void Init(List<IAPProductInfo> products, System.Action<IAPSDKInfo, ResultEnum, Hashtable> callback)
        {
            // Clearing first makes a repeated Init rebuild the catalog instead of merging into the
            // old one.
            _products.Clear();

            _userid = ServiceHelper.GetHeaderInfo().userid;

            //设置IAP日志缓存
            IAPLogger.LoadIAPLoggerFromLocalPersistant();

            //添加列表中的产品
            foreach (var item in products)
            {
                // Duplicate SKUs keep the later entry. For two items with sku "gem_10", the second
                // overwrites the first and one warning is logged.
                if (_products.ContainsKey(item.sku))
                {
                    Debug.LogWarning("IAP Manager Warning:" + item.sku + "already exist!");
                    _products[item.sku] = item;
                }
                else
                {
                    _products.Add(item.sku, item);
                }
            }

            // Registered before the current config is read, so config messages sent after Init
            // returns can still refresh the catalog.
            Messenger.RegisterListener("PELTARO_FrameworkConfig", _MessengerSignalHandler);
            // If the current framework config is null or has no product entry, the catalog keeps
            // the list passed in.
            _TryGetProductInfoRemoteConfig(FrameworkConfig.GetFrameworkConfig());

            base.Init(null, callback);
        }

        /// <summary>
        /// The prefix "UnInit_" matches the UnInit_ methods defined here for JinLi, Oppo, UC and
        /// WDJ.
        /// </summary>
        public void UnInit()
        {
            DispatchCall("UnInit_");
        }

        private void _MessengerSignalHandler(string sender, string content)
        {
            // Only messages from "PELTARO_Support" with non-empty content are used. Unparsable
            // content is ignored, and the products stay as they are.
            if (!string.IsNullOrEmpty(sender) && !string.IsNullOrEmpty(content))
            {
                if (sender == "PELTARO_Support")
                {
                    try
                    {
                        JObject datacontainer = JObject.Parse(content);

                        _TryGetProductInfoRemoteConfig(datacontainer);
                    }
                    catch (Exception)
                    {

                    }
                }
            }
        }

        /// <summary>
        /// Replaces the whole catalog with the list under "IAPManager_ProductInfo" instead of
        /// merging. Deserialization runs before Clear, so unparsable JSON leaves the old catalog as
        /// it was. An exception inside the loop, such as from a null entry, leaves only the entries
        /// added before it. A value of null leaves the catalog empty. Every exception is swallowed.
        /// </summary>
        private void _TryGetProductInfoRemoteConfig(Newtonsoft.Json.Linq.JObject config)
        {
            if (config == null)
                return;

            JProperty pt = config.Property("IAPManager_ProductInfo");
            if (pt != null)
            {
                try
                {
                    // ToString on the token gives JSON text for an array and the raw text for a
                    // string value. Either an inline array or a string holding the array's JSON
                    // can therefore be read.
                    List<IAPProductInfo> products = JsonConvert.DeserializeObject<List<IAPProductInfo>>(pt.Value.ToString());
                    _products.Clear();


                    foreach (var item in products)
                    {
                        if (_products.ContainsKey(item.sku))
                        {
                            Debug.LogWarning("IAP Manager Warning:" + item.sku + "already exist!");
                            _products[item.sku] = item;
                        }
                        else
                        {
                            _products.Add(item.sku, item);
                        }
                    }
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// A log record with a new GUID order id is created and posted before the request goes to
        /// DispatchCall, so each call leaves a STARTPURCHASE record whatever the dispatch does
        /// afterwards. The transactioncallback argument may be omitted.
        /// </summary>
        public void PurchaseItem(string item_sku,
                                 string additional_info,
                                 System.Action<string, string, List<IAPDeal>> resultcallback,
                                 System.Action<string, string, IAPProductInfo> transactioncallback = null)
        {
            IAPLogger.StartPurchase(_userid, item_sku);

            DispatchCall("PurchaseItem_", item_sku, additional_info, resultcallback, transactioncallback);
        }

        /// <summary>
        /// Arms the retry loop with a budget of trytimes before the first query. A direct call to
        /// QueryUnprocessedPurchase while the counter is -1 is answered once with no retry.
        /// </summary>
        private void _QueryUnprocessedPurchase(System.Action<string, string, List<IAPDeal>> resultcallback, int trytimes = 10)
        {
            _autoQueryTimes = trytimes;
            QueryUnprocessedPurchase(resultcallback);
        }

        /// <summary>
        /// Runs after every empty or failed query answer inside a retry loop. A budget that is
        /// still 0 or more buys another query. Once the count drops below zero, the caller gets a
        /// final "OK" with an empty list, and no new query is made.
        /// </summary>
        private IEnumerator NeedNextAutoQuery(System.Action<string, string, List<IAPDeal>> resultcallback)
        {
            _autoQueryTimes--;
            if (_autoQueryTimes < 0)
            {
                // Puts the counter back to the idle value -1.
                _autoQueryTimes = -1;
                //callback
                if (resultcallback != null)
                    resultcallback("OK", _userid, new List<IAPDeal>());
                yield break;
            }

            // WaitForSecondsRealtime ignores Time.timeScale, so the 2-second gap between retries
            // still passes while the game runs at a time scale of 0.
            yield return new WaitForSecondsRealtime(2);
            QueryUnprocessedPurchase(resultcallback);
        }

        /// <summary>
        /// Hands the current URL and user id to IAPVerifier on every call; IAPVerifier.Init skips
        /// empty values, so an empty URL keeps whatever was set before. The callback gets one of
        /// three answers: "OK" with the deal list, "Failed" with null when the response could not
        /// be read, or exception text with null when sending throws.
        /// </summary>
        public void QueryUnprocessedPurchase(System.Action<string, string, List<IAPDeal>> resultcallback)
        {
            try
            {
                IAPVerifier.Init(IAPVerify_URL, _userid);
                // The lambda runs later, when the HTTP response arrives. IAPVerifier returns
                // without calling it while its URL or client id is empty, and in that case the
                // caller gets no answer and no retry is scheduled.
                IAPVerifier.GetUnprocessedDeals((list) =>
                {
                    //callback
                    if (list == null && resultcallback != null)
                        resultcallback.Invoke("Failed", _userid, null);
                    else if (list != null && resultcallback != null)
                        resultcallback.Invoke("OK", _userid, list);

                    // The caller has already been told about this answer. Inside an armed retry
                    // loop an empty or null list starts a retry step; a direct query is answered
                    // once. A non-empty list ends any retry loop.
                    if ((list == null || list.Count <= 0) && _autoQueryTimes >= 0)
                        StartCoroutine(NeedNextAutoQuery(resultcallback));
                    else
                        _autoQueryTimes = -1;
                });
            }
            catch (Exception e)
            {
                // Disarms the retry loop so that the next direct query is not counted as a retry.
                _autoQueryTimes = -1;

                //callback
                if (resultcallback != null)
                    resultcallback(e.ToString(), _userid, null);
            }
        }

        /// <summary>
        /// Same flow as QueryUnprocessedPurchase but with no retries. The callback receives the
        /// unprocessed list first, then the processed list.
        /// </summary>
        public void QueryAllPurchase(System.Action<string, string, List<IAPDeal>, List<IAPDeal>> resultcallback)
        {
            try
            {
                IAPVerifier.Init(IAPVerify_URL, _userid);
                IAPVerifier.GetAllDeals((unprocessedlist, processedlist) =>
                {
                    // A missing list of either kind counts as a failure. The two branches exclude
                    // each other, so the callback runs once per response. For example, a response
                    // with "unprocessed" but no "processed" arrives here as (list, null) and is
                    // reported as "Failed".
                    if (unprocessedlist == null || processedlist == null)
                    {
                        if (resultcallback != null)
                            resultcallback.Invoke("Failed", _userid, null, null);
                    }

                    //callback
                    if (unprocessedlist != null && processedlist != null && resultcallback != null)
                        resultcallback.Invoke("OK", _userid, unprocessedlist, processedlist);
                });
            }
            catch (Exception e)
            {
                //callback
                if (resultcallback != null)
                    resultcallback(e.ToString(), _userid, null, null);
            }
        }

        /// <summary>
        /// Three steps run in order. First the server request is sent. Then each id's log record is
        /// moved to ENDPURCHASE at once, without waiting for the reply. Last,
        /// "ConfirmPurchasedItem_" is dispatched, a prefix defined here only for Unity IAP. The
        /// callback receives the raw response body as its result string.
        /// </summary>
        public void MakePurchaseProcessed(List<string> transactionids, System.Action<string, string> resultcallback)
        {
            IAPVerifier.Init(IAPVerify_URL, _userid);
            IAPVerifier.ProcessDeals(transactionids, (result) =>
             {
                 //callback
                 if (resultcallback != null)
                     resultcallback(result, _userid);
             });

            foreach (string tranid in transactionids)
            {
                // EndPurchase skips an id that has no matching log record or whose record has
                // failed.
                IAPLogger.EndPurchase(tranid);
            }

            DispatchCall("ConfirmPurchasedItem_", transactionids);
        }

        [System.Diagnostics.Conditional(LOG_MACRO)]
        void IAPDebug(string message)
        {
            BaseManagerLogger<IAPManager>.Log(message, 3);
        }

        /// <summary>
        /// Static, so it can be called without an instance. Like the IAPDebug overloads, it passes
        /// 3 as the second argument to BaseManagerLogger.Log.
        /// </summary>
        [System.Diagnostics.Conditional(LOG_MACRO)]
        public static void Log(object info)
        {
            BaseManagerLogger<IAPManager>.Log(info, 3);

        }

        /// <summary>
        /// Taking a delegate defers building the message: it is built only in builds that define
        /// the symbol, and only when the delegate is not null.
        /// </summary>
        [System.Diagnostics.Conditional(LOG_MACRO)]
        void IAPDebug(System.Func<string> stringFunc)
        {
            if (stringFunc != null)
                BaseManagerLogger<IAPManager>.Log(stringFunc(), 3);

        }

        /// <summary>
        /// Returns true as soon as an active SDK info's Name equals the IAPSDKEnum name of
        /// OppoIAPSDKInfo, JinLiIAPSDKInfo, WDJIAPSDKInfo or UCIAPSDKInfo. Null and inactive
        /// entries are skipped. For example, a list with an inactive Oppo entry and an active
        /// "UCIAPSDKInfo" entry gives true.
        /// </summary>
        public bool IsUsingSDKExit()
        {
            List<IAPSDKInfo> currentSDKInfo = GetCurrentSDKInfos();
            for (int i = 0; i < currentSDKInfo.Count; i++)
            {
                if (currentSDKInfo[i] != null && currentSDKInfo[i].IsActive == true)
                {
                    string s = currentSDKInfo[i].Name;
                    if (s.Equals(IAPSDKEnum.OppoIAPSDKInfo.ToString()) || s.Equals(IAPSDKEnum.JinLiIAPSDKInfo.ToString())
                        || s.Equals(IAPSDKEnum.WDJIAPSDKInfo.ToString()) || s.Equals(IAPSDKEnum.UCIAPSDKInfo.ToString()))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Called every frame as a Unity message. Each logger call keeps its own timer and does
        /// real work only every 30 or 10 seconds. Saving runs first, so records the save prunes are
        /// not visited by the send in the same frame.
        /// </summary>
        private void Update()
        {
            IAPLogger.SaveIAPLoggerToLocalPersistant();
            IAPLogger.SendIAPLoggerToServer();
        }

        #region SDKIAPManagers
        private void AlipayPurchaseOK()
        {

        }

        private void AlipayPurchaseFailed()
        {

        }

        private void Init_AlipayIAPSDKInfo(Hashtable args, Action<IAPSDKInfo, ResultEnum, Hashtable> callback)
        {

        }

        private void PurchaseItem_AlipayIAPSDKInfo(string item_sku, string additional_info, Action<string, string, List<IAPDeal>> resultcallback, Action<string, string, IAPProductInfo> transactioncallback)
        {

        }
        #region Unused_RSA   old version
        public void RequestOrderInfo(string price, string sku, string userID, string num = "1")
        {

        }
        #endregion

        #region Unused_DangLe
        private void DangLePurchaseOK()
        {

        }

        private void DangLePurchaseFailed()
        {

        }

        private void Init_DangLeIAPSDKInfo(Hashtable args, Action<IAPSDKInfo, ResultEnum, Hashtable> callback)
        {

        }

        private void PurchaseItem_DangLeIAPSDKInfo(string item_sku, string additional_info, Action<string, string, List<IAPDeal>> resultcallback, Action<string, string, IAPProductInfo> transactioncallback)
        {

        }
        #endregion



        #region Dummy
        private void Init_DummyIAPSDKInfo(Hashtable args, Action<IAPSDKInfo, ResultEnum, Hashtable> callback)
        {

        }

        private void PurchaseItem_DummyIAPSDKInfo(string item_sku, string additional_info, Action<string, string, List<IAPDeal>> resultcallback, Action<string, string, IAPProductInfo> transactioncallback)
        {

        }
        #endregion

        #region Unused_HuaWei
        private void HuaWeiPurchaseOK()
        {

        }

        private void HuaWeiPurchaseFailed()
        {

        }

        private void Init_HuaWeiIAPSDKInfo(Hashtable args, Action<IAPSDKInfo, ResultEnum, Hashtable> callback)
        {

        }

        private void PurchaseItem_HuaWeiIAPSDKInfo(string item_sku, string additional_info, Action<string, string, List<IAPDeal>> resultcallback, Action<string, string, IAPProductInfo> transactioncallback)
        {

        }
        #endregion
        #region Unused_JingLi
        private void JinLiPurchaseOK()
        {

        }

        private void JinLiPurchaseFailed()
        {

        }

        private void Init_JinLiIAPSDKInfo(Hashtable args, Action<IAPSDKInfo, ResultEnum, Hashtable> callback)
        {

        }

        private void PurchaseItem_JinLiIAPSDKInfo(string item_sku, string additional_info, Action<string, string, List<IAPDeal>> resultcallback, Action<string, string, IAPProductInfo> transactioncallback)
        {

        }

        /// <summary>
        /// Turns text into a 16-character code. The UTF-8 bytes are hashed with SHA-256, and each
        /// of the first 16 hash bytes picks a character from the 36-symbol set by its remainder.
        /// For instance, a byte of 200 gives 200 % 36 = 20, which picks 'K'. The same text always
        /// gives the same code, and a null text makes GetBytes throw.
        /// </summary>
        public static string HashString(string text)
        {
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(text);
            System.Security.Cryptography.SHA256Managed crypt = new System.Security.Cryptography.SHA256Managed();

            byte[] hash = crypt.ComputeHash(bytes);

            char[] charset = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray();
            char[] result = new char[16];

            for (int i = 0; i < result.Length; ++i)
                result[i] = charset[hash[i] % charset.Length];

            return new string(result);
        }

        private void UnInit_JinLiIAPSDKInfo()
        {

        }
        #endregion
        #region Unused_MeiZu
        private void MeiZuPurchaseOK()
        {

        }

        /// <summary>
        /// Logs the completion against the oldest STARTPURCHASE record for _meizuinfo's SKU.
        /// TransactionComplete treats string.Empty as no transaction id, so that record's id stays
        /// as it was. The transaction callback then gets "OK", the user id and _meizuinfo, which is
        /// null when no product was stored. The retry query then starts with the default budget of
        /// 10.
        /// </summary>
        private void CheckPurchases()
        {
            if (_meizuinfo != null)
            {
                //_userid将会作为可选参数返回，此处仅作标记表示TRANSACTIONCOMPLETE
                IAPLogger.TransactionComplete(_meizuinfo.sku, string.Empty);
            }

            if (_meizutransactioncallback != null)
                _meizutransactioncallback("OK", _userid, _meizuinfo);
            _QueryUnprocessedPurchase(_meizuiapcallback);
        }

        private void MeiZuPurchaseFailed()
        {

        }

        private void Init_MeiZuIAPSDKInfo(Hashtable args, Action<IAPSDKInfo, ResultEnum, Hashtable> callback)
        {

        }

        private void PurchaseItem_MeiZuIAPSDKInfo(string item_sku, string additional_info, Action<string, string, List<IAPDeal>> resultcallback, Action<string, string, IAPProductInfo> transactioncallback)
        {

        }
        #endregion



        #region Unused_Midas

        private void MidasPurchaseOK()
        {

        }

        private void MidasPurchaseFailed()
        {

        }


        private void Init_MidasIAPSDKInfo(Hashtable args, Action<IAPSDKInfo, ResultEnum, Hashtable> callback)
        {

        }

        private void PurchaseItem_MidasIAPSDKInfo(string item_sku, string additional_info, Action<string, string, List<IAPDeal>> resultcallback, Action<string, string, IAPProductInfo> transactioncallback)
        {

        }
        #endregion

        #region Unused_Oppo
        private void OppoPurchaseOK()
        {

        }

        private void OppoPurchaseFailed()
        {

        }

        private void Init_OppoIAPSDKInfo(Hashtable args, Action<IAPSDKInfo, ResultEnum, Hashtable> callback)
        {

        }

        private void PurchaseItem_OppoIAPSDKInfo(string item_sku, string additional_info, Action<string, string, List<IAPDeal>> resultcallback, Action<string, string, IAPProductInfo> transactioncallback)
        {

        }

        private void UnInit_OppoIAPSDKInfo()
        {

        }
        #endregion
        #region Unused_UC
        private void UCPurchaseOK()
        {

        }

        private void UCPurchaseFailed()
        {

        }

        private void Init_UCIAPSDKInfo(Hashtable args, Action<IAPSDKInfo, ResultEnum, Hashtable> callback)
        {

        }

        private void PurchaseItem_UCIAPSDKInfo(string item_sku, string additional_info, Action<string, string, List<IAPDeal>> resultcallback, Action<string, string, IAPProductInfo> transactioncallback)
        {

        }

        private void UnInit_UCIAPSDKInfo()
        {

        }
        #endregion



        #region Unity_IAP
        private void Init_UnityIAPSDKInfo(Hashtable args, Action<IAPSDKInfo, ResultEnum, Hashtable> callback)
        {

        }

        private void PurchaseItem_UnityIAPSDKInfo(string item_sku, string additional_info, Action<string, string, List<IAPDeal>> resultcallback, Action<string, string, IAPProductInfo> transactioncallback)
        {

        }

        private void ConfirmPurchasedItem_UnityIAPSDKInfo(List<string> transactionids)
        {


        }
        #endregion
        #region Unused_Vivo

        private void VivoPurchaseOK()
        {

        }

        private void VivoPurchaseFailed()
        {

        }

        private void Init_VivoIAPSDKInfo(Hashtable args, Action<IAPSDKInfo, ResultEnum, Hashtable> callback)
        {

        }

        private void PurchaseItem_VivoIAPSDKInfo(string item_sku, string additional_info, Action<string, string, List<IAPDeal>> resultcallback, Action<string, string, IAPProductInfo> transactioncallback)
        {

        }
        #endregion
        #region Unused_WDJ
        private void WDJPurchaseOK()
        {

        }

        private void WDJPurchaseFailed()
        {

        }

        private void Init_WDJIAPSDKInfo(Hashtable args, Action<IAPSDKInfo, ResultEnum, Hashtable> callback)
        {

        }

        private void PurchaseItem_WDJIAPSDKInfo(string item_sku, string additional_info, Action<string, string, List<IAPDeal>> resultcallback, Action<string, string, IAPProductInfo> transactioncallback)
        {

        }

        private void UnInit_WDJIAPSDKInfo()
        {

        }
        #endregion
        #region Unused_YSDK
        private void YSDKPurchaseOK()
        {

        }

        private void YSDKPurchaseFailed()
        {

        }

        private void Init_YSDKIAPSDKInfo(Hashtable args, Action<IAPSDKInfo, ResultEnum, Hashtable> callback)
        {

        }

        private void PurchaseItem_YSDKIAPSDKInfo(string item_sku, string additional_info, Action<string, string, List<IAPDeal>> resultcallback, Action<string, string, IAPProductInfo> transactioncallback)
        {

        }
        #endregion
        #region Unused_YiJie
        private void YiJiePurchaseOK()
        {

        }

        private void YiJiePurchaseFailed()
        {

        }

        private void Init_YiJieIAPSDKInfo(Hashtable args, Action<IAPSDKInfo, ResultEnum, Hashtable> callback)
        {

        }


        private void _InitYiJie(Action<IAPSDKInfo, ResultEnum, Hashtable> callback)
        {

        }

        private void PurchaseItem_YiJieIAPSDKInfo(string item_sku, string additional_info, Action<string, string, List<IAPDeal>> resultcallback, Action<string, string, IAPProductInfo> transactioncallback)
        {

        }
        #endregion
        #region Unused_ZSY
        private void ZSYPurchaseOK()
        {

        }

        private void ZSYPurchaseFailed()
        {

        }

        private void Init_ZSYIAPSDKInfo(Hashtable args, Action<IAPSDKInfo, ResultEnum, Hashtable> callback)
        {

        }

        private void PurchaseItem_ZSYIAPSDKInfo(string item_sku, string additional_info, Action<string, string, List<IAPDeal>> resultcallback)
        {

        }
        #endregion

        #endregion

        /// <summary>
        /// One purchase attempt, as stored in the log list and posted as purchasedata. Each
        /// constructor call gets a new GUID as orderid, and the server log receives that orderid
        /// with every post about this attempt.
        /// </summary>
        public class IAPLoggerData
        {
            public IAPSTATE state = IAPSTATE.STARTPURCHASE;
            public string orderid = string.Empty;
            public string userid = string.Empty;
            public string sku = string.Empty;
            public string transactionid = string.Empty;

            public IAPLoggerData(string _userid, string _sku)
            {
                orderid = System.Guid.NewGuid().ToString();
                state = IAPSTATE.STARTPURCHASE;

                userid = _userid;
                sku = _sku;
            }
        }

        /// <summary>
        /// Pairs a record with needsend, which is true while the server has not acknowledged the
        /// record's latest change. Each state change sets it to true and a 200 response sets it to
        /// false. The save prunes only ENDPURCHASE records whose needsend is false.
        /// </summary>
        public class IAPLoggerCache
        {
            public IAPLoggerData data;

            public bool needsend = true;

            public IAPLoggerCache(string userid, string sku)
            {
                data = new IAPLoggerData(userid, sku);
                needsend = true;
            }
        }

        #region IAPLogger 用于记录IAPTransactions
        /// <summary>
        /// All members are static, so one log list serves the whole app. The state-change methods
        /// walk the list from the oldest record. Most change the first match, though
        /// ConfirmUnprocessed may fall back to a later one. The changed record is posted at once
        /// and returned, or null is returned when nothing matches.
        /// </summary>
        public class IAPLogger
        {
            /// <summary>
            /// Seconds added up from Time.deltaTime toward the 10-second send interval and the
            /// 30-second save interval.
            /// </summary>
            static float sendinterval = 0;
            static float saveinterval = 0;

            /// <summary>
            /// LoadIAPLoggerFromLocalPersistant replaces this list wholesale, and
            /// SaveIAPLoggerToLocalPersistant prunes it.
            /// </summary>
            static List<IAPLoggerCache> _cache = new List<IAPLoggerCache>();


            /************ IAPLogger ************/

            public static IAPLoggerCache StartPurchase(string userid, string sku)
            {
                // The record is posted before it is added to the list. If that post fails,
                // needsend stays true and the timed resend picks the record up once it is in the
                // list.
                IAPLoggerCache logger = new IAPLoggerCache(userid, sku);
                logger.needsend = true;
                _SendLoggerToServer(logger);

                _cache.Add(logger);

                return logger;
            }

            /// <summary>
            /// Picks a record in STARTPURCHASE. With both arguments empty it takes the oldest one
            /// of any SKU; with a SKU it takes the oldest one for that SKU and stores a non-empty
            /// transactionid on it. With only transactionid given, neither branch runs and null is
            /// returned. For example, with started records for "a" then "b", a call with sku "b"
            /// and id "t9" marks the "b" record complete with id "t9".
            /// </summary>
            public static IAPLoggerCache TransactionComplete(string sku = null, string transactionid = null)
            {
                if (string.IsNullOrEmpty(sku) && string.IsNullOrEmpty(transactionid))
                {
                    foreach (var item in _cache)
                    {
                        if (item.data.state == IAPSTATE.STARTPURCHASE)
                        {
                            item.data.state = IAPSTATE.TRANSACTIONCOMPLETE;
                            item.needsend = true;
                            _SendLoggerToServer(item);
                            return item;
                        }
                    }
                }
                else if (!string.IsNullOrEmpty(sku))
                {

                    foreach (var item in _cache)
                    {
                        if (item.data.sku == sku && item.data.state == IAPSTATE.STARTPURCHASE)
                        {
                            if (!string.IsNullOrEmpty(transactionid))
                                item.data.transactionid = transactionid;

                            item.data.state = IAPSTATE.TRANSACTIONCOMPLETE;
                            item.needsend = true;
                            _SendLoggerToServer(item);

                            return item;
                        }
                    }

                }

                return null;
            }

            /// <summary>
            /// Matches like TransactionComplete but takes no transaction id. With no SKU the oldest
            /// STARTPURCHASE record is marked failed; otherwise the oldest one for that SKU is.
            /// ConfirmUnprocessed and EndPurchase then skip the failed record.
            /// </summary>
            public static IAPLoggerCache TransactionFailed(string sku = null)
            {
                if (string.IsNullOrEmpty(sku))
                {
                    foreach (var item in _cache)
                    {
                        if (item.data.state == IAPSTATE.STARTPURCHASE)
                        {
                            item.data.state = IAPSTATE.TRANSACTIONFAILED;
                            item.needsend = true;
                            _SendLoggerToServer(item);
                            return item;
                        }
                    }
                }
                else
                {
                    foreach (var item in _cache)
                    {
                        if (item.data.sku == sku && item.data.state == IAPSTATE.STARTPURCHASE)
                        {
                            item.data.state = IAPSTATE.TRANSACTIONFAILED;
                            item.needsend = true;
                            _SendLoggerToServer(item);
                            return item;
                        }
                    }
                }
                return null;
            }

            /// <summary>
            /// Called for each deal the server reports as unprocessed. Among the records for the
            /// SKU that are neither ended nor failed, one that already carries this transaction id
            /// wins at once; otherwise the id goes to an id-less record. A record already in
            /// CONFIRMUNPROCESSED with the same id matches again and is reposted. If either
            /// argument is empty, null is returned.
            /// </summary>
            public static IAPLoggerCache ConfirmUnprocessed(string sku, string transactionid)
            {
                if (!string.IsNullOrEmpty(sku) && !string.IsNullOrEmpty(transactionid))
                {
                    IAPLoggerCache special = null;

                    foreach (var item in _cache)
                    {
                        if (item.data.sku == sku && item.data.state != IAPSTATE.ENDPURCHASE && item.data.state != IAPSTATE.TRANSACTIONFAILED)
                        {
                            // special is reassigned on every id-less match, so it ends up as the
                            // newest such record. Example: A and B for SKU "s" have no id and C
                            // has "t1". A call with "t2" matches no id, so B receives "t2".
                            if (string.IsNullOrEmpty(item.data.transactionid))
                                special = item;

                            if (item.data.transactionid == transactionid)
                            {
                                item.data.state = IAPSTATE.CONFIRMUNPROCESSED;
                                item.needsend = true;
                                _SendLoggerToServer(item);
                                return item;
                            }
                        }
                    }

                    if (special != null)
                    {
                        special.data.transactionid = transactionid;
                        special.data.state = IAPSTATE.CONFIRMUNPROCESSED;
                        special.needsend = true;
                        _SendLoggerToServer(special);
                        return special;
                    }
                }
                return null;
            }

            /// <summary>
            /// Matches only on transaction id, so a record that never got one cannot be ended here.
            /// A record in any state but TRANSACTIONFAILED moves to ENDPURCHASE, including
            /// STARTPURCHASE and TRANSACTIONCOMPLETE. An empty id returns null.
            /// </summary>
            public static IAPLoggerCache EndPurchase(string transactionid)
            {
                if (!string.IsNullOrEmpty(transactionid))
                {
                    foreach (var item in _cache)
                    {
                        if (item.data.transactionid == transactionid && item.data.state != IAPSTATE.TRANSACTIONFAILED)
                        {
                            item.data.state = IAPSTATE.ENDPURCHASE;
                            item.needsend = true;
                            _SendLoggerToServer(item);
                            return item;
                        }
                    }
                }
                return null;
            }

            /************ IAPLogger Network ************/
            private static void _SendLoggerToServer(IAPLoggerCache cache)
            {
                // Posts one record as JSON to IAPVerify_URL + "/IAPLogRequest". The body holds the
                // record's user id as clientid, a fresh GUID as logid, the whole record serialized
                // to a JSON string under purchasedata, and its orderid. Records already
                // acknowledged are skipped. Only status 200 clears needsend; any other status
                // leaves it set for the next timed resend, which carries a new logid with the same
                // orderid.
                if (cache == null)
                    return;

                if (!cache.needsend)
                    return;

                JObject data = new JObject();
                data["clientid"] = cache.data.userid;
                data["logid"] = Guid.NewGuid().ToString();
                data["purchasedata"] = JsonConvert.SerializeObject(cache.data);

                data["orderid"] = cache.data.orderid;

                Request request = ServiceHelper.CreateHttpRequest("POST", SingletonMonoBehaviourClass<IAPManager>.instance.IAPVerify_URL + "/IAPLogRequest", data.ToString());
                UniWeb.Instance.Send(request, delegate (Response response)
                {
                    if (response.status == 200)
                    {
                        cache.needsend = false;
                    }
                });
            }

            public static void SendIAPLoggerToServer()
            {
                // Time.deltaTime adds up across calls. Once 10 seconds have built up, the timer
                // goes back to 0, dropping any surplus, and every record is offered to
                // _SendLoggerToServer, which skips the acknowledged ones. At 60 frames per second
                // that is about every 600 frames.
                sendinterval += Time.deltaTime;
                if (sendinterval < 10)
                    return;

                sendinterval = 0;

                foreach (var item in _cache)
                {
                    _SendLoggerToServer(item);
                }
            }

            /************ IAPLogger Persist ************/
            public static void SaveIAPLoggerToLocalPersistant()
            {
                // Every 30 seconds the list is pruned and then written under the key
                // "IAPLoggerCache" through ReinstallPersistent. Only ENDPURCHASE records the
                // server has acknowledged are removed; records in every other state are kept and
                // saved. The loop runs backward so that RemoveAt does not shift items not yet
                // visited.
                saveinterval += Time.deltaTime;
                if (saveinterval < 30)
                    return;

                saveinterval = 0;

                for (int i = _cache.Count - 1; i >= 0; i--)
                {
                    if (_cache[i].data.state == IAPSTATE.ENDPURCHASE && _cache[i].needsend == false)
                        _cache.RemoveAt(i);
                }

                string result = JsonConvert.SerializeObject(_cache);

                ReinstallPersistent.SetKeyValue("IAPLoggerCache", result);
            }

            public static void LoadIAPLoggerFromLocalPersistant()
            {
                // A missing or empty stored value leaves the current list in place; otherwise the
                // stored list replaces it.
                string result = ReinstallPersistent.GetValue("IAPLoggerCache");
                if (!string.IsNullOrEmpty(result))
                {
                    _cache = JsonConvert.DeserializeObject<List<IAPLoggerCache>>(result);
                }
            }

        }
        #endregion

        #region IAP验证器
        /// <summary>
        /// IAP验证~
        /// </summary>
        public class IAPVerifier
        {
            /// <summary>
            /// The URL and client id are static and shared by all calls. The query methods return
            /// without calling back while either is empty.
            /// </summary>
            private static string _url = string.Empty;
            private static string _clientid = string.Empty;

            /// <summary>
            /// Shape of the /IAP_QueryAll response body: a JSON object with an "unprocessed" and a
            /// "processed" deal array.
            /// </summary>
            private class QueryAllResult
            {
                public List<IAPDeal> unprocessed;
                public List<IAPDeal> processed;
            }

            /// <summary>
            /// Empty or null arguments are ignored, so a value once set cannot be cleared through
            /// here.
            /// </summary>
            public static void Init(string url, string id = null)
            {
                if (!string.IsNullOrEmpty(url))
                    _url = url;

                if (!string.IsNullOrEmpty(id))
                    _clientid = id;
            }

            /// <summary>
            /// Posts the client id to /IAP_Query and expects a JSON array of deals. For each deal,
            /// the text of PayItem before the first '*' is taken as the SKU, so "gem_10*2" gives
            /// "gem_10", and the matching log record moves to CONFIRMUNPROCESSED. Unreadable
            /// bodies, and a body of null that leaves the list null, end in the catch and pass null
            /// to the callback.
            /// </summary>
            public static void GetUnprocessedDeals(System.Action<List<IAPDeal>> callback)
            {
                if (string.IsNullOrEmpty(_url) || string.IsNullOrEmpty(_clientid))
                    return;

                string folder = string.Empty;

                JObject data = new JObject();
                data["clientid"] = _clientid;
                Request request = ServiceHelper.CreateHttpRequest("POST", _url + "/IAP_Query" + folder, data.ToString());
                UniWeb.Instance.Send(request, delegate (Response response)
                {
                    try
                    {
                        List<IAPDeal> list = JsonConvert.DeserializeObject<List<IAPDeal>>(response.Text);
                        foreach (var item in list)
                        {
                            IAPLogger.ConfirmUnprocessed(item.PayItem.Split('*')[0], item.TransactionID);
                        }

                        if (callback != null)
                            callback.Invoke(list);
                    }
                    catch (Exception)
                    {
                        if (callback != null)
                            callback.Invoke(null);
                    }
                });

            }


            /// <summary>
            /// Works like GetUnprocessedDeals but against /IAP_QueryAll, and only the unprocessed
            /// deals update the log. A body without "unprocessed" fails in the loop and gives
            /// (null, null); one without "processed" gives the list and null.
            /// </summary>
            public static void GetAllDeals(System.Action<List<IAPDeal>, List<IAPDeal>> callback)
            {
                if (string.IsNullOrEmpty(_url) || string.IsNullOrEmpty(_clientid))
                    return;

                string folder = string.Empty;

                JObject data = new JObject();
                data["clientid"] = _clientid;
                Request request = ServiceHelper.CreateHttpRequest("POST", _url + "/IAP_QueryAll" + folder, data.ToString());
                UniWeb.Instance.Send(request, (Response response) =>
                        {
                            try
                            {
                                QueryAllResult result = JsonConvert.DeserializeObject<QueryAllResult>(response.Text);

                                foreach (var item in result.unprocessed)
                                {
                                    IAPLogger.ConfirmUnprocessed(item.PayItem.Split('*')[0], item.TransactionID);
                                }

                                if (callback != null)
                                    callback.Invoke(result.unprocessed, result.processed);
                            }
                            catch (Exception)
                            {
                                if (callback != null)
                                    callback.Invoke(null, null);
                            }
                        });
            }

            /// <summary>
            /// Posts the client id and the ids as a JSON array under "trans" to /IAP_Processed. The
            /// callback gets the response text whatever the status code.
            /// </summary>
            public static void ProcessDeals(List<string> transids, System.Action<string> callback)
            {
                if (string.IsNullOrEmpty(_url) || string.IsNullOrEmpty(_clientid))
                    return;

                string folder = string.Empty;

                JObject data = new JObject();
                data["clientid"] = _clientid;
                data["trans"] = JToken.FromObject(transids);
                Request request = ServiceHelper.CreateHttpRequest("POST", _url + "/IAP_Processed" + folder, data.ToString());
                UniWeb.Instance.Send(request, delegate (Response response)
                {
                    if (callback != null)
                        callback.Invoke(response.Text);
                });

            }

        }
        #endregion

        /// <summary>
        /// Newtonsoft writes these values as numbers by default, both into the saved log list and
        /// into posted purchasedata, so reordering or inserting members changes what saved records
        /// mean. Records start in STARTPURCHASE. TransactionComplete or TransactionFailed move them
        /// on, ConfirmUnprocessed sets CONFIRMUNPROCESSED when the server lists the deal, and
        /// EndPurchase sets ENDPURCHASE from MakePurchaseProcessed.
        /// </summary>
        public enum IAPSTATE
        {
            STARTPURCHASE,
            TRANSACTIONCOMPLETE,
            TRANSACTIONFAILED,
            CONFIRMUNPROCESSED,
            ENDPURCHASE
        }
    }
}
