/*
 * Attributes that tag a class as a platform SDK, recording a package name, an instancing flag and
 * a RuntimePlatform. The base carries no AttributeUsage. Both subclasses are class-only,
 * single-use and not inherited, and each fixes the platform.
 */
using System;
using UnityEngine;

namespace PELTARO
{
    public class CISSDKAttribute : Attribute
    {
        public CISSDKAttribute(string package, bool instancing, RuntimePlatform platform)
        {
            PackageName = package;
            Instancing = instancing;
            Platform = platform;
        }

		public string PackageName { get; private set; }
		public bool Instancing { get; private set; }
        public RuntimePlatform Platform { get; private set; }
        
    }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public class CISiOSSDK : CISSDKAttribute
	{
        /// <summary>
        /// The iOS form always passes instancing as true.
        /// </summary>
        public CISiOSSDK(string packagename) : base(packagename, true, RuntimePlatform.IPhonePlayer)
		{

		}
        
    }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public class PELTAROAndroidSDK : CISSDKAttribute
	{
        public PELTAROAndroidSDK(string packageName, bool instancing = false) : base (packageName, instancing, RuntimePlatform.Android)
		{

		}
    }
}
