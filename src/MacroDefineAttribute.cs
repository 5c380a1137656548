/*
 * Class-level attribute, repeatable and not inherited, that stores a macro string together with
 * the platform it applies to, which defaults to all platforms.
 */
using System;

[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
public class MacroDefineAttribute : Attribute
{
    string m_Macro;

    MacroPlatform m_platform;

    public MacroDefineAttribute(string Macro, MacroPlatform platform = MacroPlatform.All)
    {
        m_Macro = Macro;
        m_platform = platform;
    }

    public string Macro => m_Macro;

    public MacroPlatform Platform => m_platform;
}
