/*
 * Declares serializable records that describe SDKs by category, a record pairing a count with a
 * table name, and a container holding one count and a list of entries, plus a singleton
 * MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
namespace PELTARO
{
    [Serializable]
    public class CommonSDKInfoNode
    {
        public string category;
        public string sdk;
        /// <summary>
        /// Joins the two fields with a colon, so category "ads" and sdk "a1" give "ads:a1".
        /// </summary>
        public string Info
        {
            get { return category + ":" + sdk; }
        }
    }
    [Serializable]
    public class CommonSDKInfoCount
    {
        public int count;
        public string tablename;
    }
    public class CommonSDKManagerGlobalConfig
    {
        public CommonSDKInfoCount Count = new CommonSDKInfoCount();
        public List<CommonSDKInfoNode> CommonSDK = new List<CommonSDKInfoNode>();
    }
    public class CommonSDKManager : SingletonMonoBehaviourClass<CommonSDKManager>
    {
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
