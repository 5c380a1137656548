/*
 * Reads the app's id and signature from the "AutoBuild" category of the common config the first
 * time Id or Sig is accessed. It keeps them in static fields and returns an empty string instead
 * of null; Reset makes the next access read them again.
 */
using UnityEngine;
using PELTARO;

namespace PELTARO
{
    public class AppIdentifier
    {
        static string _id = null;
        static string _sig = null;

        public static void PrintId()
        {
            Debug.Log(Id + " " + Sig);
        }

        static void _getIdentifier()
        {
            PELTAROFramework.InitLoad();
            // Both values are reloaded while either is still null. Load errors are only logged, so
            // callers get whatever was read.
            if (_id == null || _sig == null)
            {
                _id = PELTAROCommonConfigDatabaseRuntime.GetString("AutoBuild", "AppId", string.Empty);
                _sig = PELTAROCommonConfigDatabaseRuntime.GetString("AutoBuild", "AppSecret", string.Empty);
                if (string.IsNullOrEmpty(_id) || _id == "test-id") Debug.LogError("Load AppId Error");
                if (string.IsNullOrEmpty(_sig) || _sig == "test-id") Debug.LogError("Load AppSecret Error");
            }
        }

        public static string Id
        {
            get
            {
                _getIdentifier();
                return _id == null ? string.Empty : _id;
            }
        }

        public static string Sig
        {
            get
            {
                _getIdentifier();
                return _sig == null ? string.Empty : _sig;
            }
        }

        public static void Reset()
        {
            _id = null;
            _sig = null;
        }
    }
}
