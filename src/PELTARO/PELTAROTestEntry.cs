/*
 * Attribute holding a menu item name, taking effect only in code built with UNITY_EDITOR defined.
 */
using System;

namespace PELTARO
{
    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    public class PELTAROTestEntry : Attribute
    {
        public string MenuItemName;
        public PELTAROTestEntry(string menuitem)
        {
            MenuItemName = menuitem;
        }
    }

}
