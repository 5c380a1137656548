/*
 * Routes analytics calls for sessions, events, transactions and exceptions from one manager to
 * per-SDK handler methods. Each public entry point hands DispatchCall a method-name prefix such as
 * "LogEvent_" plus its arguments, and each private handler below is named with that prefix
 * followed by an SDK enum member name, one group per SDK. Event logging narrows the target SDKs
 * with an inclusion set built from the caller's exclusion set, while session, transaction and
 * exception calls pass null instead. Init(string) packs the channel and user id into a Hashtable
 * that the UMeng init handler reads, and that handler applies the channel before it flags the
 * manager as initialized.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

namespace PELTARO
{
	[MacroDependency(LOG_MACRO)]
    public class AnalyticsManager : BaseManager<AnalyticsManager,GASDKInfo, GASDKEnum> 
	{
		private const string LOG_MACRO = "LOG_CISANALYTICS";

		private GameObject GoogleGAObj;

	    /// <summary>
	    /// Set by Init_UMengGASDKInfo; once true, SetChannel_UMengGASDKInfo refuses further channel
	    /// changes and logs an error instead.
	    /// </summary>
	    private bool m_inited = false;

        private float m_lastSessionTiming = -1f;

		public AnalyticsManager()
		{
		}

	    public void StartSession()
	    {
            DispatchCall("StartSession_", null);
	    }

	    public void EndSession()
	    {
            DispatchCall("EndSession_", null);
        }

	    /// <summary>
	    /// Turns an exclusion set into the set of every GASDKEnum value not in it; null counts as
	    /// an empty exclusion, so null yields every value. Example: excluding {UMengGASDKInfo}
	    /// returns all other members of the enum.
	    /// </summary>
	    HashSet<GASDKEnum> reverseExcept(HashSet<GASDKEnum> except_channels)
	    {
            HashSet<GASDKEnum> result = new HashSet<GASDKEnum>();

            if (except_channels == null)
            {
               except_channels = new HashSet<GASDKEnum>();
            }
                    
            foreach (var value in Enum.GetValues(typeof(GASDKEnum)))
            {
                if (except_channels.Contains((GASDKEnum)value))
                
                    continue;
                result.Add((GASDKEnum)value);
            }
	        return result;
	    }

	    public void LogEvent(string eventName, HashSet<GASDKEnum> except_channels = null)
	    {
            // The caller's exclusion set is inverted, so DispatchCall is given the SDKs to include
            // rather than those to skip.
            DispatchCall("LogEvent_", reverseExcept(except_channels), eventName);
	    }

	    public void LogEventWithData(string eventName, string category, string label, int value, HashSet<GASDKEnum> except_channels = null)
	    {
            DispatchCall("LogEventWithData_", reverseExcept(except_channels), eventName, category, label, value);
        }

	    public void LogTransaction(string transID, string sku, float price, string currencyCode)
	    {
            // Unlike the event methods, no channel set is built here; null is passed in its place.
            DispatchCall("LogTransaction_", null, transID, sku, price, currencyCode);
	    }

	    public void LogException(string exceptionDescription, bool isFatal)
	    {
            DispatchCall("LogException_", null, exceptionDescription, isFatal);
	    }

	    /// <summary>
	    /// Builds the argument table for the base Init: the "channel" key is the one
	    /// Init_UMengGASDKInfo reads, and the user id comes from ServiceHelper's header info. No
	    /// completion callback is passed.
	    /// </summary>
	    public void Init(string channelId)
	    {
            Hashtable args = new Hashtable();
            args["channel"] = channelId;
            args["userid"] = PELTARO.ServiceHelper.GetHeaderInfo().userid;
            this.Init(args, null);
        }

	    /// <summary>
	    /// sdkname must match a GASDKEnum member name exactly, since Enum.Parse is called
	    /// case-sensitively here, or an ArgumentException is thrown; a valid name with no
	    /// registered info is silently ignored.
	    /// </summary>
	    public void SetActive(string sdkname,bool active)
	    {
            GASDKEnum sdkEnum = (GASDKEnum)Enum.Parse(typeof(GASDKEnum), sdkname);
            GASDKInfo info = GetSDKInfo(sdkEnum);
            if (info != null)
                info.IsActive = active;
	    }

        /// <summary>
        /// You can copy the PELTAROConfiuration.asset->GmaeGASDKInfo into PELTAROCommonConfigDataBase.xml without any change
        /// </summary>
		public void SetActiveByConfig(Dictionary<string, bool> configdic)
		{
		    // Keys are applied one by one, so an unknown key throws from SetActive partway through
		    // and leaves the keys already visited applied. A null dictionary throws on access.
		    foreach (string activekey in configdic.Keys)
		    {
                SetActive(activekey, configdic[activekey]);
		    }
		}

		/// <summary>
		/// With the Conditional attribute, calls to Log are removed at compile time unless
		/// LOG_CISANALYTICS is defined, and their argument expressions are then not evaluated
		/// either.
		/// </summary>
		[Conditional(LOG_MACRO)]
		static public void Log(object info)
		{
			BaseManagerLogger<AnalyticsManager>.Log(info);
		}


        #region Adjust
        /// <summary>
        /// The Adjust handlers have empty bodies; this init never invokes its callback.
        /// </summary>
        private void Init_AdjustGASDKInfo(Hashtable args, Action<GASDKInfo, ResultEnum, Hashtable> callback)
        {
        }


        private void StartSession_AdjustGASDKInfo()
        {
            
            
        }

        private void EndSession_AdjustGASDKInfo()
        {
            
        }

        private void LogEvent_AdjustGASDKInfo(string eventName)
        {

            
        }

        private void LogEventWithData_AdjustGASDKInfo(string eventName, string category, string label, float value, AMDictionary parameters)
        {
           
                
        }

        private void LogTransaction_AdjustGASDKInfo(string transID, string affiliation, double revenue, double tax, double shipping, string currencyCode, float paygrid = 0F)
        {

            
        }

        private void LogException_AdjustGASDKInfo(string exceptionDescription, bool isFatal)
        {

        }

        private void LogUserData_AdjustGASDKInfo(int age, string gender = "", string userId = "", string version = "")
        {

        }
        #endregion
    
        /// <summary>
        /// The Dummy handlers only write "GA:"-prefixed lines to the Unity console, which shows
        /// each dispatched call without a real SDK; this init does nothing and never invokes its
        /// callback.
        /// </summary>
        private void Init_DummyGASDKInfo(Hashtable args, Action<GASDKInfo, ResultEnum, Hashtable> callback)
        {

        }
        private void StartSession_DummyGASDKInfo()
        {
            Debug.Log("GA: place holder sdk start a session.");
        }

        private void EndSession_DummyGASDKInfo()
        {
            Debug.Log("GA: place holder sdk end a session.");
        }

        private void LogEvent_DummyGASDKInfo(string eventName)
        {
            Debug.Log("GA: place holder sdk log event, name = " + eventName);
        }

        private void LogEventWithData_DummyGASDKInfo(string eventName, string category, string label, int value)
        {
            string output = string.Empty;
            Debug.Log("GA: place holder sdk log event, name = " + eventName + " : " + output);
        }
        private void LogTransaction_DummyGASDKInfo(string transID, string sku, float price, string currencyCode)
        {
            Debug.Log(string.Format("GA: place holder sdk log transaction transId:{0} sku:{1} price:{2} currencyCode:{3}", transID, sku, price, currencyCode));
        }
        private void LogException_DummyGASDKInfo(string exceptionDescription, bool isFatal)
        {
            Debug.Log(string.Format("GA: place holder sdk log execption isFatal:{0} desc:{1}", isFatal, exceptionDescription));
        }

        private void LogUserData_DummyGASDKInfo(int age, string gender = "", string userId = "", string version = "")
        {
            // Format indexes are reordered, {2} userId, {0} age, {1} gender, {3} version, so the
            // message reads userId first while the arguments stay in signature order.
            Debug.Log(string.Format("GA: place holder sdk log execption userId:{2} age:{0} gender:{1} ver:{3}", age, gender, userId, version));
        }

        #region FirebaseGASDKInfo
        /// <summary>
        /// A non-null callback always receives Failed with null data and the registered Firebase
        /// info; no setup is attempted.
        /// </summary>
        private void Init_FirebaseGASDKInfo(Hashtable args, Action<GASDKInfo, ResultEnum, Hashtable> callback)
        {
            var info = GetSDKInfo(GASDKEnum.FirebaseGASDKInfo);
            if(callback != null)
                callback(info, ResultEnum.Failed, null);
        }

        private void StartSession_FirebaseGASDKInfo()
        {
        }

        private void EndSession_FirebaseGASDKInfo()
        {
        }

        private void LogEvent_FirebaseGASDKInfo(string eventName)
        {

        }

        private void LogEventWithData_FirebaseGASDKInfo(string eventName, string category, string label, float value, AMDictionary parameters)
        {

        }

        private void LogTransaction_FirebaseGASDKInfo(string transID, string affiliation, double revenue, double tax, double shipping, string currencyCode, float paygrid = 0F)
        {

        }

        private void LogException_FirebaseGASDKInfo(string exceptionDescription, bool isFatal)
        {

        }

        private void LogUserData_FirebaseGASDKInfo(int age, string gender = "", string userId = "", string version = "")
        {

        }

        #endregion

        #region GASDK

        /// <summary>
        /// Empty body, so a callback passed to this init is never invoked.
        /// </summary>
        private void Init_GameGASDKInfo(Hashtable args, Action<GASDKInfo, ResultEnum, Hashtable> callback)
	    {
           
	       
	    }

	    private void StartSession_GameGASDKInfo()
	    {
        }

        private void EndSession_GameGASDKInfo()
	    {
        }

        private void LogEvent_GameGASDKInfo(string eventName)
	    {
            
        }

        private void LogEventWithData_GameGASDKInfo(string eventName, string category, string label, int value)
	    {
            
        }

        private void LogTransaction_GameGASDKInfo(string transID, string sku, float price, string currencyCode)
	    {
            
        }

        private void LogException_GameGASDKInfo(string exceptionDescription, bool isFatal)
	    {
            
        }

        private void LogUserData_GameGASDKInfo(int age, string gender = "", string userId = "", string verion = "")
	    {
            
        }
        #endregion

        #region GoogleGASDKInfo

        public void CopyGooglyGAConfig(GASDKInfo info)
        {
        }

        /// <summary>
        /// Same as the Firebase init: a non-null callback always receives Failed with null data.
        /// </summary>
        private void Init_GoogleGASDKInfo(Hashtable args, Action<GASDKInfo, ResultEnum, Hashtable> callback)
        {
            var info = GetSDKInfo(GASDKEnum.GoogleGASDKInfo);
            if (callback != null)
                callback(info, ResultEnum.Failed, null);
        }

        private void StartSession_GoogleGASDKInfo()
        {
        }

        private void EndSession_GoogleGASDKInfo()
        {
        }

        private void LogEvent_GoogleGASDKInfo(string eventName)
        {
        }

        private void LogEventWithData_GoogleGASDKInfo(string eventName, string category, string label, int value)
        {
        }

        private void LogTransaction_GoogleGASDKInfo(string transID, string sku, float price, string currencyCode)
        {
        }

        private void LogException_GoogleGASDKInfo(string exceptionDescription, bool isFatal)
        {
        }

        private void LogUserData_GoogleGASDKInfo(int age, string gender = "", string userId = "", string verion = "")
        {
        }

        private void OnGoogleGASDKInfoSettingChanged(GASDKInfo info)
        {
        }

        private void OnGoogleGASDKInfoActiveChanged(GASDKInfo info)
        {
        }
        #endregion

        #region UMengGASDKInfo

        /// <summary>
        /// Order matters: the channel is applied before m_inited is set, because
        /// SetChannel_UMengGASDKInfo rejects calls once the flag is true. A missing, non-string or
        /// empty "channel" leaves channelid unchanged. m_inited becomes true even when args is
        /// null, and the callback is never invoked.
        /// </summary>
        private void Init_UMengGASDKInfo(Hashtable args, Action<GASDKInfo, ResultEnum, Hashtable> callback)
        {
            if (args != null)
            {
                if (args.ContainsKey("channel") && !string.IsNullOrEmpty(args["channel"] as string))
                    SetChannel_UMengGASDKInfo(args["channel"] as string);
            }
            m_inited = true;
        }

        private void SetChannel_UMengGASDKInfo(string channelId)
        {
            // Guard for the order above: a second UMeng init, or any later call, logs an error and
            // leaves channelid as it was.
            if (m_inited)
            {
                Debug.LogError("Umeng GA SDK: should set channel before call init!");
                return;
            }
            // Direct cast: if the registered info for this enum is some other GASDKInfo subtype
            // this throws InvalidCastException; a null result passes through and is skipped below.
            var info = (UMengGASDKInfo)GetSDKInfo(GASDKEnum.UMengGASDKInfo);
            if (info != null)
                info.channelid = channelId;
        }

        private void StartSession_UMengGASDKInfo()
        {
        }

        private void EndSession_UMengGASDKInfo()
        {
        }

        private void LogEvent_UMengGASDKInfo(string eventName)
        {
        }

        private void LogEventWithData_UMengGASDKInfo(string eventName, string category, string label, int value)
        {
        }

        private void LogTransaction_UMengGASDKInfo(string transID, string sku, float price, string currencyCode)
        {
        }

        private void LogException_UMengGASDKInfo(string exceptionDescription, bool isFatal)
        {
        }

        private void LogUserData_UMengGASDKInfo(int age, string gender = "", string userId = "", string version = "")
        {
        }
        #endregion
    }
}
