using PELTARO;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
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

    /// <summary>
    /// Base of the SDK managers. It holds one info object per value of TSDKEnum, made from the
    /// info class named like the value (a value without such a class has no info), and calls the
    /// manager's handlers by name: prefix plus info name, e.g. Init_DummyGASDKInfo, for each
    /// active info.
    /// Which infos are active, and the [BaseManagerGlobalConfig] values, come from the common
    /// config on first use: the category named after the manager holds info name to bool, and
    /// property name to value, e.g. "IAPManager": { "DummyIAPSDKInfo": true }; an object under an
    /// info's name sets that info's fields. SetActive in code may change the activity later.
    /// </summary>
    public class BaseManager<TManager, TSDKInfo, TSDKEnum> : SingletonMonoBehaviourClass<TManager>
        where TManager : UnityEngine.MonoBehaviour
        where TSDKInfo : BaseSDKInfo<TSDKEnum>
        where TSDKEnum : struct, Enum
    {
        private List<TSDKInfo> m_infoList;
        private Dictionary<TSDKEnum, TSDKInfo> m_infos;
        private ConfigDic m_config;

        /// <summary>
        /// Values behind the [BaseManagerGlobalConfig] properties, keyed by property name; a key
        /// missing from the common config reads as null.
        /// </summary>
        protected ConfigDic config
        {
            get
            {
                Setup();
                return m_config;
            }
        }

        public void Init()
        {
            Init(null, null);
        }

        /// <summary>
        /// Calls Init_&lt;info name&gt;(args, callback) for each active info. The handlers report
        /// through the callback themselves, and some never do.
        /// </summary>
        public void Init(Hashtable args, Action<TSDKInfo, ResultEnum, Hashtable> callback)
        {
            Dispatch("Init_", null, new object[] { args, callback });
        }

        /// <summary>
        /// The info for that value, or null when the value has no info class.
        /// </summary>
        public TSDKInfo GetSDKInfo(TSDKEnum sdkEnum)
        {
            Setup();
            TSDKInfo info;
            m_infos.TryGetValue(sdkEnum, out info);
            return info;
        }

        /// <summary>
        /// Every info, active or not, in enum order.
        /// </summary>
        public List<TSDKInfo> GetCurrentSDKInfos()
        {
            Setup();
            return new List<TSDKInfo>(m_infoList);
        }

        protected void DispatchCall(string prefix)
        {
            Dispatch(prefix, null, new object[0]);
        }

        /// <summary>
        /// Calls prefix + info name with args on each active info; a null target set means every
        /// active info, otherwise only those whose value is in the set.
        /// </summary>
        protected void DispatchCall(string prefix, HashSet<TSDKEnum> targets, params object[] args)
        {
            Dispatch(prefix, targets, args ?? new object[0]);
        }

        /// <summary>
        /// Calls prefix + info name with (arg0, rest...) on every active info.
        /// </summary>
        protected void DispatchCall(string prefix, object arg0, params object[] rest)
        {
            int restCount = rest == null ? 0 : rest.Length;
            object[] args = new object[1 + restCount];
            args[0] = arg0;
            if (restCount > 0)
            {
                rest.CopyTo(args, 1);
            }
            Dispatch(prefix, null, args);
        }

        /// <summary>
        /// A handler that is missing, or whose parameters don't take these arguments, is skipped
        /// (trailing optional parameters get their defaults). An exception thrown by a handler
        /// reaches the caller as it would from a direct call.
        /// </summary>
        private void Dispatch(string prefix, HashSet<TSDKEnum> targets, object[] args)
        {
            Setup();
            foreach (TSDKInfo info in m_infoList)
            {
                if (!info.IsActive)
                    continue;
                if (targets != null && !targets.Contains(info.SdkEnum))
                    continue;

                string name = prefix + info.Name;
                object[] callArgs;
                MethodInfo handler = FindHandler(name, args, out callArgs);
                if (handler == null)
                {
                    BaseManagerLogger<TManager>.Log("no handler " + name + " for " + args.Length + " argument(s)");
                    continue;
                }
                try
                {
                    handler.Invoke(this, callArgs);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }

        private MethodInfo FindHandler(string name, object[] args, out object[] callArgs)
        {
            foreach (MethodInfo method in GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (method.Name != name || method.ContainsGenericParameters)
                    continue;
                callArgs = FitArguments(method.GetParameters(), args);
                if (callArgs != null)
                    return method;
            }
            callArgs = null;
            return null;
        }

        private static object[] FitArguments(ParameterInfo[] parameters, object[] args)
        {
            if (args.Length > parameters.Length)
                return null;
            object[] callArgs = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                Type type = parameters[i].ParameterType;
                if (i < args.Length)
                {
                    object arg = args[i];
                    bool fits = arg == null
                        ? !type.IsValueType || Nullable.GetUnderlyingType(type) != null
                        : type.IsInstanceOfType(arg);
                    if (!fits)
                        return null;
                    callArgs[i] = arg;
                }
                else if (parameters[i].HasDefaultValue)
                {
                    callArgs[i] = parameters[i].DefaultValue;
                }
                else
                {
                    return null;
                }
            }
            return callArgs;
        }

        /// <summary>
        /// Runs once, on first use: makes the infos, then reads the manager's category of the
        /// common config.
        /// </summary>
        private void Setup()
        {
            if (m_infos != null)
                return;

            List<TSDKInfo> infoList = new List<TSDKInfo>();
            Dictionary<TSDKEnum, TSDKInfo> infos = new Dictionary<TSDKEnum, TSDKInfo>();
            Type baseInfoType = typeof(TSDKInfo);
            foreach (TSDKEnum sdkEnum in Enum.GetValues(typeof(TSDKEnum)))
            {
                if (infos.ContainsKey(sdkEnum))
                    continue;
                Type infoType = baseInfoType.Assembly.GetType(baseInfoType.Namespace + "." + sdkEnum.ToString());
                if (infoType == null || infoType.IsAbstract || !baseInfoType.IsAssignableFrom(infoType)
                    || infoType.GetConstructor(Type.EmptyTypes) == null)
                    continue;
                TSDKInfo info = (TSDKInfo)Activator.CreateInstance(infoType);
                infoList.Add(info);
                infos.Add(sdkEnum, info);
            }

            string category = typeof(TManager).Name;
            foreach (TSDKInfo info in infoList)
            {
                info.IsActive = PELTAROCommonConfigDatabaseRuntime.GetBoolean(category, info.Name, info.IsActive);
                // An object under the info's name instead sets the info's public fields.
                if (PELTAROCommonConfigDatabaseRuntime.ContainKey(category, info.Name)
                    && PELTAROCommonConfigDatabaseRuntime.GetDictionaryByCategory(category)[info.Name] is JObject fields)
                    JsonConvert.PopulateObject(fields.ToString(), info);
            }

            // The config values are read as strings: the one such property, IAPVerify_URL, is a
            // string, and a value of another type is left out.
            ConfigDic configDic = new ConfigDic(typeof(TManager));
            foreach (PropertyInfo property in typeof(TManager).GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!property.IsDefined(typeof(BaseManagerGlobalConfig), false))
                    continue;
                string value = PELTAROCommonConfigDatabaseRuntime.GetString(category, property.Name, null);
                if (value != null)
                    configDic[property.Name] = value;
            }

            m_infoList = infoList;
            m_config = configDic;
            m_infos = infos;
        }
    }
}
