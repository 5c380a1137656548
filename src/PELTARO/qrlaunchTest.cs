/*
 * Debug MonoBehaviour that subscribes to CISQRcodeHandler, then initializes it, and shows the last
 * received QR string on screen, or "null" until one arrives.
 */
using UnityEngine;

namespace PELTARO
{
    public class qrlaunchTest : MonoBehaviour
    {
        string info = "null";

        // Use this for initialization
        void Start()
        {
            CISQRcodeHandler.instance.onReceiveQRcodeString += Instance_onReceiveQRcodeString;
            CISQRcodeHandler.instance.Init();
        }

        private void Instance_onReceiveQRcodeString(string qrcodeString)
        {
            this.info = qrcodeString;
        }

        // Update is called once per frame
        void Update()
        {
        }

        void OnGUI()
        {
            GUILayout.Label(info);
        }
    }
}
