/*
 * Attribute for fields and properties with an optional alternative name. AlterName stays null when
 * the parameterless constructor is used. The Android and iOS subclasses only forward their
 * constructors and take the base usage, since AttributeUsage is itself inherited.
 */
using System;

namespace PELTARO 
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public class CISSDKDataAttribute : Attribute
    {
        public CISSDKDataAttribute()
        {
            
        }
        public CISSDKDataAttribute(string alterName)
        {
            AlterName = alterName;
        }
        public string AlterName { get; private set; }
    }

    public class PELTAROAndroidSDKData : CISSDKDataAttribute
    {
        public PELTAROAndroidSDKData() : base()
        {

        }
        public PELTAROAndroidSDKData(string altername) : base (altername)
        {

        }
    }

    public class CISiOSSDKData : CISSDKDataAttribute
    {
        public CISiOSSDKData() : base()
        {
            
        }
        public CISiOSSDKData(string altername) : base(altername)
        {
            
        }
    }
}
