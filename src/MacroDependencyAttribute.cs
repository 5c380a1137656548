/*
 * Repeatable, non-inherited class attribute that stores one symbol string and returns it through
 * the Macro property.
 */
using System;

/// <summary>
/// Defines the <see cref="MacroDependencyAttribute" />
/// </summary>
[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
public class MacroDependencyAttribute : Attribute
{
    string m_symbol;

    public MacroDependencyAttribute(string symbol)
    {
        m_symbol = symbol;
    }

    public string Macro => m_symbol;

}
