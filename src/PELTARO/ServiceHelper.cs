/*
 * Builds and holds the header values sent with service requests: user id and token, app id and
 * signature, and channel. Init resolves the channel, stores the header, then starts the framework
 * config load, which reads the header back. GetHeaderInfo falls back to a default header when Init
 * has not run. The CreateHttpRequest overloads put those values on a JSON or raw-byte request.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json.Linq;

namespace PELTARO
{
    /// <summary>
    /// 用来访问接口的头部信息的辅助类
    /// </summary>
    public class ServiceHelper
    {
        public class Header
        {
            public Header(string _userid, string _usertoken,
                string _apiid, string _apisig, string _channelversion)
            {
                userid = _userid;
                usertoken = _usertoken;
                channelversion = _channelversion;
                // An empty or null app id or signature is replaced by the one from AppIdentifier,
                // which loads it from the common config on first use.
                if (string.IsNullOrEmpty(_apiid))
                    apiid = PELTARO.AppIdentifier.Id;
                else apiid = _apiid;
                if (string.IsNullOrEmpty(_apisig))
                    apisig = PELTARO.AppIdentifier.Sig;
                else
                    apisig = _apisig;
            }

            public string userid { get; private set; }
            public string usertoken { get; private set; }

            public string apiid { get; private set; }
            public string apisig { get; private set; }

            public string channelversion { get; private set; }

            /// <summary>
            /// Hashes the user id's first four equal pieces in a new order. For a 10-character id
            /// the piece length is 10/4 = 2, giving pieces at characters 0-1, 2-3, 4-5, 6-7 and
            /// 8-9. Pieces 2, 0, 3, 1 are joined, so the last two characters are dropped.
            /// </summary>
            public string userseed {
                get {
                    if (userid == null || userid.Length < 4)
                    {
                        // Ids shorter than four characters get a hash of a new GUID, which differs
                        // on every read.
                        return Helper.CalculateMD5Hash(Guid.NewGuid().ToString());
                    }
                    IEnumerable<string> pieces = userid.SplitInParts(userid.Length / 4);
                    List<string> pieceList = new List<string>();
                    foreach (string piece in pieces)
                    {
                        pieceList.Add(piece);
                    }
                    if (pieceList.Count < 4)
                    {
                        return Helper.CalculateMD5Hash(Guid.NewGuid().ToString());
                    }
                    else
                    {
                        return Helper.CalculateMD5Hash(pieceList[2]+ pieceList[0]+ pieceList[3]+ pieceList[1]);
                    }
                    
                }
            }
        }

        static Header _block = null;

        public static void Init(string userid, string usertoken, 
            string apiid=null, string apisig=null, string channelversion="", Action<JObject> callback=null)
        {
            // With no channel given, a public static GetChannel on PELTARO.GameChannelManager is
            // looked up by reflection; if that type or method is absent the value falls back to
            // "default".
            if (string.IsNullOrEmpty(channelversion))
            {
                Type channelManagerType = Type.GetType("PELTARO.GameChannelManager,Assembly-CSharp");
                if (channelManagerType != null)
                {
                    System.Reflection.MethodInfo methodInfo = channelManagerType.GetMethod("GetChannel", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
                    if (methodInfo != null)
                    {
                        channelversion = methodInfo.Invoke(null, null).ToString();
                    }
                }
            }
            if (string.IsNullOrEmpty(channelversion))
            {
                channelversion = "default";
            }
            // The header is stored before FrameworkConfig.Init because the server fetch that Init
            // may start reads the channel through GetHeaderInfo.
            _block = new Header(userid, usertoken, apiid, apisig, channelversion);
            
            // 初始化Framework Configure
            FrameworkConfig.Init(callback);
        }

        public static Header GetHeaderInfo()
        {
            // Before Init runs, this caches a header with an empty user and token, the
            // AppIdentifier id and signature, and channel "default"; a later Init replaces it.
            if (_block == null)
            {
                _block = new Header(string.Empty, string.Empty, null, null, "default");
            }

            return _block;
        }

        /// <summary>
        /// 用给定的方法类型、Url地址和内容体生成一个封装好的HTTP请求
        /// </summary>
        /// <param name="method"></param>
        /// <param name="url"></param>
        /// <param name="body"></param>
        /// <returns></returns>
        public static HTTP.Request CreateHttpRequest(string method, string url, string body, Dictionary<string, string> otherheader = null)
        {
            // Content-Type is JSON and the body is set as text. The byte overload below differs
            // only in its octet-stream Content-Type and byte body.
            Header h = GetHeaderInfo();
            HTTP.Request request = new HTTP.Request(method, url);
            request.headers.Add("Accept", "application/json");
            request.headers.Add("Content-Type", "application/json");
            request.headers.Add("UserId", h.userid);
            request.headers.Add("Authorization", h.usertoken);
            request.headers.Add("X-API-ID", h.apiid);
            request.headers.Add("X-API-SIG", h.apisig);
            // Extra headers are added after the standard ones.
            if (otherheader != null)
            {
                foreach (string key in otherheader.Keys)
                {
                    request.headers.Add(key, otherheader[key]);
                }
            }
            request.Text = body;
            return request;
        }

        public static HTTP.Request CreateHttpRequest(string method, string url, byte[] body, Dictionary<string, string> otherheader = null)
        {
            Header h = GetHeaderInfo();
            HTTP.Request request = new HTTP.Request(method,url);
            request.headers.Add("Accept", "application/json");
            request.headers.Add("Content-Type", "application/octet-stream");
            request.headers.Add("UserId", h.userid);
            request.headers.Add("Authorization", h.usertoken);
            request.headers.Add("X-API-ID", h.apiid);
            request.headers.Add("X-API-SIG", h.apisig);
            if (otherheader != null)
            {
                foreach (string key in otherheader.Keys)
                {
                    request.headers.Add(key, otherheader[key]);
                }
            }
            request.Bytes = body;
            return request;
        }
    }

    static class StringExtensions
    {
        /// <summary>
        /// Yields consecutive pieces of partLength characters, the last one shorter when the length
        /// does not divide evenly; "abcdefg" with 3 gives "abc", "def", "g". Because it is an
        /// iterator, its argument checks run only when enumeration starts.
        /// </summary>
        public static IEnumerable<string> SplitInParts(this string s, Int32 partLength)
        {
            if (s == null)
                throw new ArgumentNullException("s");
            if (partLength <= 0)
                throw new ArgumentException("Part length has to be positive.", "partLength");

            for (var i = 0; i < s.Length; i += partLength)
                yield return s.Substring(i, Math.Min(partLength, s.Length - i));
        }
    }
}
