/*
 * Returns the id stored in ReinstallPersistent under "deviceid"; when the stored value is null or
 * empty, it first creates and stores a random GUID.
 */
using System;
using UnityEngine;

namespace PELTARO
{
    public class DeviceID
    {
        public static string GetDeviceID()
        {
            var deviceid = ReinstallPersistent.GetValue("deviceid");
            if (string.IsNullOrEmpty(deviceid))
            {
                deviceid = Guid.NewGuid().ToString();
                ReinstallPersistent.SetKeyValue("deviceid", deviceid);
            }
            return deviceid;
        }
    }
}
