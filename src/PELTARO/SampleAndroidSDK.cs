/*
 * Example component tagged as an Android SDK for one package without instancing, with two static
 * strings tagged as its SDK data.
 */
using UnityEngine;

namespace PELTARO
{
    [PELTAROAndroidSDK("com.peltaro.sampleSDK.sample", false)]
    public class SampleAndroidSDK : MonoBehaviour
    {
        [PELTAROAndroidSDKData]
        public static string Config1 = "ssss";

        [PELTAROAndroidSDKData]
        public static string Config2 = "dwssff";
    }
}
