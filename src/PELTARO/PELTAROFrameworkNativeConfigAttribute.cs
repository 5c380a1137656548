/*
 * Attribute that records a RuntimePlatform on classes and may be applied several times to one
 * class. Being conditional on UNITY_EDITOR, it takes effect only in code built with that symbol
 * defined. The Android subclass adds app, activity, launcher activity and project names.
 */
using System;
using System.Diagnostics;
using UnityEngine;

namespace PELTARO
{
    [Conditional("UNITY_EDITOR")]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public abstract class PELTAROFrameworkNativeConfigAttribute : Attribute
    {
        public PELTAROFrameworkNativeConfigAttribute(RuntimePlatform platform)
        {
            Platform = platform;
        }

        public RuntimePlatform Platform { get; protected set; }
    }

    public class PELTAROFrameworkNativeConfigAndroid : PELTAROFrameworkNativeConfigAttribute
    {
        public string Android_LauncherActivityClass;

        public string Android_AppClass;

        public string Android_ActivityClass;

        public string Android_ProjName;

        public PELTAROFrameworkNativeConfigAndroid(string appClass, string activityClass, string projName, string LauncherActivityClass = null)
            : base(RuntimePlatform.Android)
        {
            Android_AppClass = appClass;
            Android_ActivityClass = activityClass;
            Android_ProjName = projName;
            // A null launcher class falls back to the activity class.
            Android_LauncherActivityClass = LauncherActivityClass == null ? activityClass : LauncherActivityClass;
        }
    }
}
