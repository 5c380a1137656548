/*
 * Declares an attribute that tags a class or field with a keyed config value of type int, double,
 * string or bool, filed under a category and a CommonConfigType.
 */
using System;
namespace PELTARO
{
    /// <summary>
    /// 1. Before release, update common config json.
    /// 2. Only runable on UnityEditor.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = true, Inherited = false)]
    public class PELTAROCommonConfigAttribute : Attribute
    {
        /// <summary>
        /// The four constructors differ only in the value type: each boxes the value into Value,
        /// and the category defaults to Uncategorized and the type to EditorConfig.
        /// </summary>
        public PELTAROCommonConfigAttribute(string _key, int _var, string _category = "Uncategorized", CommonConfigType _config_type = CommonConfigType.EditorConfig)
        {
            Key = _key;
            Value = _var;
            Category = _category;
            ConfigType = _config_type;
        }

        public PELTAROCommonConfigAttribute(string _key, double _var, string _category = "Uncategorized", CommonConfigType _config_type = CommonConfigType.EditorConfig)
        {
            Key = _key;
            Value = _var;
            Category = _category;
            ConfigType = _config_type;
        }

        public PELTAROCommonConfigAttribute(string _key, string _var, string _category = "Uncategorized", CommonConfigType _config_type = CommonConfigType.EditorConfig)
        {
            Key = _key;
            Value = _var;
            Category = _category;
            ConfigType = _config_type;
        }

        public PELTAROCommonConfigAttribute(string _key, bool _var, string _category = "Uncategorized", CommonConfigType _config_type = CommonConfigType.EditorConfig)
        {
            Key = _key;
            Value = _var;
            Category = _category;
            ConfigType = _config_type;
        }

        public string Key;
        /// <summary>
        /// Holds the boxed argument, so readers must test its runtime type. A class or field may
        /// carry several of these attributes, and subclasses do not inherit them.
        /// </summary>
        public object Value;
        public string Category;
        public CommonConfigType ConfigType;
    }

}
