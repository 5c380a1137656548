/*
 * Declares three marker attributes that carry no data and, being Conditional on UNITY_EDITOR, are
 * kept only where that symbol is defined; EGUIobj may mark fields only.
 */
using UnityEngine;
using System;  
using System.Diagnostics;

[Conditional("UNITY_EDITOR")]
public class EGUIspace : System.Attribute
{
	public EGUIspace() {
	}
}

[Conditional("UNITY_EDITOR")]
public class EGUIline : System.Attribute
{
	public EGUIline() {
	}
}

[Conditional("UNITY_EDITOR")]
[AttributeUsage(AttributeTargets.Field)]
public class EGUIobj : System.Attribute
{
	public EGUIobj() {
	}
}

public class V {
	public string k;
	public string t;
	public int kk;
	public float vew;
}
