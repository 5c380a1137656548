using PELTARO;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using ProgressName = System.String;

namespace PELTARO
{
    public class BaseManagerCheck
    {
        /// <summary>
        /// Creates the PELTARO_ProjectRelated folder with Resources and Editor subfolders under the
        /// Assets path if missing; calling it again does nothing.
        /// </summary>
        public static void CheckConfigPath()
        {
            string dataPath = System.IO.Path.Combine(UnityEngine.Application.dataPath, "PELTARO_ProjectRelated");
            if (!System.IO.Directory.Exists(dataPath))
                System.IO.Directory.CreateDirectory(dataPath);
            string resPath = System.IO.Path.Combine(dataPath, "Resources");
            if (!System.IO.Directory.Exists(resPath))
                System.IO.Directory.CreateDirectory(resPath);
            string editorPath = System.IO.Path.Combine(dataPath, "Editor");
            if (!System.IO.Directory.Exists(editorPath))
                System.IO.Directory.CreateDirectory(editorPath);
        }
    }
    /// <summary>
    /// 对manager特性的判断
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
    public class BaseManagerGlobalConfig : Attribute
    {

    }

    /// <summary>
    /// 管理的配置文件的定义
    /// </summary>
    [AutobuildTableSpecialNode]
    public class ConfigDic
    {
        /// <summary>
        /// 这个和配置文件脱钩的，只会在manager中使用
        /// </summary>
        [AutobuildTableIgnore]
        public Type ManagerType;

        // 内部存储使用object，为了方便，是基础种类的数据类型
        [AutobuildTableIgnore]
        public Dictionary<string, object> m_config = new Dictionary<string, object>();

        public ConfigDic(Type mgrtype)
        {
            ManagerType = mgrtype;
        }

        /// <summary>
        /// A missing key yields a CVal holding null; reading it as string gives null, but
        /// converting to int, float or bool throws.
        /// </summary>
        public CVal this[string key]
        {
            get
            {
                if (m_config.ContainsKey(key))
                {
                    return new CVal(m_config[key]);
                }
                return (CVal)(string)null;
            }
            set
            {
                // Setting a key adds it or overwrites it, so duplicate keys never throw.
                if (m_config.ContainsKey(key))
                {
                    m_config[key] = value.val;
                }
                else
                {
                    m_config.Add(key, value.val);
                }
            }
        }

        public struct CVal
        {
            public object val;

            public CVal(object o)
            {
                val = o;
            }

            public static implicit operator string(CVal v)
            {
                return (string)v.val;
            }

            public static implicit operator CVal(string v)
            {
                return new CVal(v);
            }

            /// <summary>
            /// These casts unbox, so the stored type must match exactly; an int stored value read
            /// as float throws InvalidCastException.
            /// </summary>
            public static implicit operator int(CVal v)
            {
                return (int)v.val;
            }

            public static implicit operator CVal(int v)
            {
                return new CVal(v);
            }

            public static implicit operator float(CVal v)
            {
                return (float)v.val;
            }

            public static implicit operator CVal(float v)
            {
                return new CVal(v);
            }

            public static implicit operator bool(CVal v)
            {
                return (bool)v.val;
            }

            public static implicit operator CVal(bool v)
            {
                return new CVal(v);
            }
        }
    }

    /// <summary>
    /// 对Manager配置文件类的忽略特性，如果有，那么该Manager是不拥有配置文件的
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public class AutobuildTableIgnore : Attribute
    {

    }

    /// <summary>
    /// 对Manager配置文件类的特性，如果有，那该配置文件类是一个manager特有类型，manager必须在初始化的时候主动去调用生成，有提供类似默认值的功能
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class AutobuildTableSpecialNode : Attribute
    {

    }

    /// <summary>
    /// 因为所有开源的日志类都存在性能问题，所以我单独写了一个日志模块
    /// 使用ConditionalAttribute来控制日志输出，ReleaseCandidate及正式环境关闭日志，以此来提升性能
    /// </summary>
    // 可以使用宏，控制Logger信息的Log输出
    [MacroDependency("LOG_PELTARO")]
    public class BaseManagerLogger<TManager>
    {
        protected const string LOG_MACRO = "LOG_PELTARO";

        /// <summary>
        /// Calls to these methods are removed at compile time unless LOG_PELTARO is defined,
        /// including evaluation of their arguments.
        /// </summary>
        [Conditional(LOG_MACRO)]
        public static void Log(object info, int level = 3)
        {
            // The level argument is accepted but does not change the output.
            info = info == null ? "Null" : info;
            UnityEngine.Debug.Log(string.Format("[{0}]{1}", typeof(TManager).ToString(), info.ToString()));
        }

        [Conditional(LOG_MACRO)]
        public static void Log(object info, string prefix, int level = 3)
        {
            info = info == null ? "Null" : info;
            UnityEngine.Debug.Log(string.Format("[{0}]{1}", prefix, info.ToString()));
        }

        [Conditional(LOG_MACRO)]
        public static void Log(object info, string prefix, UnityEngine.Color color, int level = 3)
        {
            info = info == null ? "Null" : info;
            // The colour hex is repeated after "@" in a fully transparent colour, so it is present
            // in the log text but not visible in the console.
            LogImpl(string.Format("<color={2}><b>[{0}] {1}</b></color><color=#00000000>@{2}</color>", prefix, info.ToString(), "#" + UnityEngine.ColorUtility.ToHtmlStringRGBA(color), level));
        }

        static void LogImpl(string content)
        {
            UnityEngine.Debug.Log(content);
        }
    }
}
