/*
 * Describes one SDK entry keyed by an enum value: its name, a symbol derived from that name,
 * platform and type flags, and whether it is active.
 */
using System;
using Newtonsoft.Json;
using PELTARO;

namespace PELTARO
{
    [Serializable]
    public class BaseSDKInfo<TSDKEnum>
    {
        public BaseSDKInfo(TSDKEnum sdkenum, bool active=true)
        {
            Name = sdkenum.ToString();
            // For an enum value named Foo, Name is "Foo" and DefineSymbol is "Define_Foo".
            DefineSymbol = "Define_"+Name;
            IsActive = active;
            AvailablePlatform = 0;
            SdkEnum = sdkenum;
        }

        public string Name
        {
            get;
            private set;
        }

        public string DefineSymbol
        {
            get;
            private set;
        }

        public int AvailableType
        {
            get;
            protected set;
        }

        // 64 bit 平台支持标志
        public int AvailablePlatform
        {
            get;
            protected set;
        }

        /// <summary>
        /// Left out of JSON, so populating an info from JSON leaves its enum value unchanged.
        /// </summary>
        [JsonIgnore]
        public TSDKEnum SdkEnum
        {
            get;
            protected set;
        }

        public bool IsActive;
    }
}
