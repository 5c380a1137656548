/*
 * Pairs a target object with local positions for left and right.
 */
using System;
using UnityEngine;

[Serializable]
public class LeftRightSetting
{
    public GameObject targetObj;
    public Vector3[] leftRightLocalPos;
}
