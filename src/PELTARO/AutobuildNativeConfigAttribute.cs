/*
 * Attribute for fields only, one per field and not inherited, recording a target PlatformEnum that
 * defaults to Android.
 */
using System;
using UnityEngine;

namespace PELTARO
{
    /// <summary>
    /// 配置native
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public class AutobuildNativeConfigAttribute : Attribute
    {
        public AutobuildNativeConfigAttribute(PlatformEnum platform = PlatformEnum.Android)
        {
            this.platform = platform;
        }


        public PlatformEnum platform { get; private set; }
    }

}
