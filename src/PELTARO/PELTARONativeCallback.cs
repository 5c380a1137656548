using System;
using UnityEngine;

namespace PELTARO
{
    /// <summary>
    /// 添加此特性的函数算是native回调unity，将使用cis_bridge中的方法导出
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class PELTARONativeCallback:Attribute
    {

    }
}
