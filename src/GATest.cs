using UnityEngine;

public class GATest : MonoBehaviour
{
    private float autofirelogTime = -1;
    private float fireescapetime = 2;

    private void Start ()
    {
        string scriptplatform = string.Empty;
#if UNITY_EDITOR
        scriptplatform = "Editor";
#elif UNITY_ANDROID
        scriptplatform = "Android";
#elif (UNITY_IPHONE || UNITY_IOS)
        scriptplatform = "iOS";
#elif UNITY_STANDALONE_WIN
        scriptplatform = "Windows";
#elif UNITY_STANDALONE_OSX
        scriptplatform = "Mac";
#endif

        PELTARO.ServiceHelper.Init("PELTARO-TEST-USER-ID",string.Empty, string.Empty,string.Empty,string.Empty, null);

        PELTARO.SingletonMonoBehaviourClass<PELTARO.AnalyticsManager>.instance.Init(scriptplatform);
    }

    void Update()
    {
        if (autofirelogTime >= 0)
        {
            autofirelogTime += Time.deltaTime;
            if (autofirelogTime >= fireescapetime)
            {
                GALog();
                autofirelogTime = 0;
            }
        }
    }
    public void GALog()
    {
        PELTARO.SingletonMonoBehaviourClass<PELTARO.AnalyticsManager>.instance.LogEventWithData("TestEvent", "TestCategory", "TestLabel", 0, null);
    }

    public void GALogUserData()
    {
    }

    public void AutoLog()
    {
        if (autofirelogTime < 0)
        {
            autofirelogTime = 0;

        }
        else
        {
            autofirelogTime = -1;
        }
    }

    public void GATransactionLog()
    {
        PELTARO.SingletonMonoBehaviourClass<PELTARO.AnalyticsManager>.instance.LogTransaction("transIDTest", "com.peltaro.test.item.01", 10f, "CNY");
    }

    public void GAExceptionLog()
    {
        PELTARO.SingletonMonoBehaviourClass<PELTARO.AnalyticsManager>.instance.LogException("ExceptionTest", false);
    }

    public void StartSession()
    {
        PELTARO.SingletonMonoBehaviourClass<PELTARO.AnalyticsManager>.instance.StartSession();
    }

    public void EndSession()
    {
        PELTARO.SingletonMonoBehaviourClass<PELTARO.AnalyticsManager>.instance.EndSession();
    }

}
