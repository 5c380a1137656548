/*
 * Interprets one line of C#-like script at a time. Parse points the shared static s_data at the
 * caller's table. DoParse then either logs "exit" or matches the trimmed line against the regex
 * rules and runs the paired handler. Every log line goes into a List<string> stored under "log" in
 * that table. The only registered rule is assignment: RuleAssign resolves a dotted path through
 * CISCSreflector, checks its type, and stores the result under a name in s_heap, which persists
 * between calls. AddLog works only while Parse has s_data set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

namespace PELTARO
{
    public static class PELTAROCommandorCS
    {
        private static Hashtable s_data;
        private static List<string> s_outputs;

        /// <summary>
        /// Keys are the pattern strings themselves, shared with s_ruleFunc so a matched regex finds
        /// its handler. The first rule in enumeration order that matches wins.
        /// </summary>
        private static Dictionary<string, Regex> s_rules = new Dictionary<string, Regex>()
        {
            {CSrules.assign, new Regex(CSrules.assign) },
        };

        private static Dictionary<string, Action<Match>> s_ruleFunc = new Dictionary<string, Action<Match>>();

        /// <summary>
        /// Variables created by assignments, keyed by identifier. They are static, so they outlive
        /// each Parse call.
        /// </summary>
        private static Dictionary<string, CISCSobj> s_heap = new Dictionary<string, CISCSobj>();

        static PELTAROCommandorCS()
        {
            s_ruleFunc.Add(CSrules.assign, RuleAssign);
        }

        /// <summary>
        /// data must be non-null whenever a log line is written, since AddLog reads it directly.
        /// </summary>
        public static void Parse(string cmd, ref Hashtable data)
        {
            s_data = data;
            DoParse(cmd);
            s_data = null;
            // The list stays in the caller's table; the next Parse takes it from there.
            s_outputs = null;
        }

        private static void AddLog(string s)
        {
            // The list is stored in the table under "log" on first use; a table that already
            // holds one, from an earlier Parse, gets the new lines appended.
            if (!s_data.ContainsKey("log"))
            {
                s_data.Add("log", new List<string>());
            }
            s_outputs = (List<string>)s_data["log"];
            s_outputs.Add(s);
        }

        private static void DoParse(string cmd)
        {
            // The exit check runs before trimming, so only the exact string matches. A command
            // that matches no rule adds no log line.
            switch (cmd)
            {
                case "exit":
                    AddLog(">>>>>>>>>>> exit cs");
                    
                return;
            }
            cmd = cmd.Trim();
            foreach (var kv in s_rules)
            {
                var m = kv.Value.Match(cmd);
                if(m.Success)
                {
                    s_ruleFunc[kv.Key](m);
                    return;
                }
            }
        }

        private class CSrules
        {
            /// <summary>
            /// The pattern is not anchored. Group 1 is a word, then one whitespace character, group
            /// 2 is a word plus any spaces before '=', and group 3 is the rest. For "var x =
            /// Foo.bar;" the groups are "var", "x " and " Foo.bar;".
            /// </summary>
            public static readonly string assign = @"(\w+)[\s](\w+\s*)[=](\s*.+)";
            public static readonly string json = string.Empty;
            public static readonly string call = string.Empty;
        }

        private static void RuleAssign(Match match)
        {
            string type = match.Groups[1].ToString();
            string identifier = match.Groups[2].ToString();
            string toIdentifier = match.Groups[3].ToString();
            if (toIdentifier.EndsWith(";"))
            {
                // TrimEnd removes every trailing semicolon, so "Foo.bar;;" becomes "Foo.bar".
                toIdentifier = toIdentifier.TrimEnd(';');
            }
            Debug.Log(">>>>>" +toIdentifier);
            string[] parts = toIdentifier.Split('.');
            for (int i = 0; i < parts.Length; i++)
                parts[i] = parts[i].Trim();

            foreach (var part in parts)
                Debug.Log(part);

            var s = CISCSreflector.GetSymbol(parts);
            if (s == null)
            {
                AddLog("symbol not found");
                return;
            }
            if (s.HasError)
            {
                AddLog(s.ErrorMsg);
                return;
            }

            Type t = null;
            
            // With var, the type comes from the resolved path. Otherwise the name is looked up
            // among this assembly's types by simple name, so types outside it, such as String,
            // fail with "type parse error".
            if (type.ToLower() == "var")
            {
                t = s.tarType;
            }
            else
            {
                t = CISCSreflector.GetSymbolType(type);
            }

            if (t == null)
            {
                AddLog("type parse error");
                return;
            }

            // Both the resolved type and the runtime type of any value must equal t exactly; a
            // base class or interface does not match.
            if((s.tarObj != null && s.tarObj.GetType() != t) || s.tarType != t)
            {
                AddLog("type not matching");
                return;
            }

            CISCSobj o = new CISCSobj();
            o.type = t;
            o.obj = s.tarObj;
            // Assigning an existing identifier replaces its entry.
            if (s_heap.ContainsKey(identifier))
            {
                s_heap[identifier] = o;
            }
            else
            {
                s_heap.Add(identifier, o);
            }
            AddLog(string.Format("{0} {1}:{2}", identifier, o.obj, o.type));
        }
    }

    public class CISCSobj
    {
        public Type type;
        public object obj;
    }

    public class CISCSsymbol
    {
        public Type tarType;
        public object tarObj;
        public bool HasError = false;
        public string ErrorMsg = string.Empty;

        public CISCSsymbol(string error)
        {
            ErrorMsg = error;
            HasError = true;
        }

        public CISCSsymbol(Type t, object o)
        {
            tarType = t;
            tarObj = o;
        }
    }

    public class CISCSreflector
    {
        /// <summary>
        /// Maps simple type names to types from the assembly that declares CISCSreflector. When two
        /// types share a name, the first one listed is kept.
        /// </summary>
        private static Dictionary<string, Type> s_types;

        static CISCSreflector()
        {
            s_types = new Dictionary<string, Type>();
            var asm = Assembly.GetAssembly(typeof(CISCSreflector));
            var types = asm.GetTypes();
            foreach(var type in types)
            {
                if(!s_types.ContainsKey(type.Name))
                {
                    s_types.Add(type.Name, type);
                }
            }
        }

        public static Type GetSymbolType(string identifier)
        {
            if(s_types.ContainsKey(identifier))
            {
                return s_types[identifier];
            }
            return null;
        }

        /// <summary>
        /// Resolves a dotted path: the first part must be a type name, and each later part is
        /// looked up by GetSub on the type and value reached so far. For "Foo.bar", Foo gives the
        /// type and bar gives a static field's type and value. A single part gives the type with a
        /// null value.
        /// </summary>
        public static CISCSsymbol GetSymbol(string[] expr)
        {
            // An empty path returns null, which RuleAssign reports as "symbol not found".
            if (expr.Length == 0) return null;
            if (!s_types.ContainsKey(expr[0])) return new CISCSsymbol("can't find: " + expr[0]);
            Type t = s_types[expr[0]];
            Debug.Log(t);
            if(expr.Length == 1)
            {
                return new CISCSsymbol(t, null);
            }
            
            int i = 1;
            Type tcache = t;
            object ocache = null;
            while(i < expr.Length)
            {
                Type tsub = null;
                object osub = GetSub(tcache, ocache, expr[i], out tsub);
                // A field holding null still returns its type, so the walk continues; only a
                // failed lookup returns both null.
                if(tsub == null && osub == null)
                {
                    return new CISCSsymbol("can't find: " + expr[i]);
                }
                
                tcache = tsub;
                ocache = osub;
                ++i;
            }

            return new CISCSsymbol(tcache, ocache);
        }

        public static object GetSub(Type t, object o, string identifier, out Type st)
        {
            // Parts with "(", property members and instance fields reached without an instance
            // resolve to nothing, so a path through them reports "can't find".
            if(identifier.Contains("("))
            {
            }
            else
            {
                // GetMember with no flags finds public static and instance members, with
                // case-sensitive names. A missing name and several same-named members both fail
                // the single-match test.
                var mis = t.GetMember(identifier);
                if (mis.Length != 1)
                {
                    st = null;
                    return null;
                }
                var mi = mis[0];
                switch (mi.MemberType)
                {
                    case MemberTypes.Field:
                        FieldInfo fi = mi as FieldInfo;
                        if (!fi.IsStatic && o == null)
                            break;
                        st = fi.FieldType;
                        return fi.GetValue(o);
                    case MemberTypes.Property:
                        break;
                }
            }
            
            st = null;
            return null;
        }
    }
}
