/*
 * Test component that initializes the supplementary manager, registers the notification manager
 * when permission is reported, and draws two buttons: one schedules a test notification with a
 * time value of 10, the other clears all notifications.
 */
using UnityEngine;
using PELTARO;

public class LocalNotificationTest : MonoBehaviour {
    private bool avail;
    
	// Use this for initialization
	void Start () {
        PELTARO.SingletonMonoBehaviourClass<SupplementaryManager>.instance.Init(null, null);

        // HasLocalNotificationPermission returns true unconditionally, so Register always runs
        // here.
        bool avail = PELTARO.SingletonClass<PELTARO.LocalNotificationManager>.instance.HasLocalNotificationPermission();
        Debug.Log("[localnotification] availbale: " + avail);
        if(avail)
        {
            PELTARO.SingletonClass<PELTARO.LocalNotificationManager>.instance.Register();
            Debug.Log("[localnotification] register");
        }
    }
	
	// Update is called once per frame
	void Update () {
	  
	}

    void OnGUI()
    {
        // GUILayout.Button returns true only for the click event, so each press schedules one
        // notification.
        if(GUILayout.Button("send notification", GUILayout.Width(400), GUILayout.Height(100)))
        {
            int id = PELTARO.SingletonClass<PELTARO.LocalNotificationManager>.instance.ScheduleNotification(10, "test", "test msg");
            Debug.Log("[localnotification] notification id: " + id);
        }

        if(GUILayout.Button("clear notification", GUILayout.Width(400), GUILayout.Height(100)))
        {
            PELTARO.SingletonClass<PELTARO.LocalNotificationManager>.instance.CleanAllNotifications();
            Debug.Log("[localnotification] clear notification");
        }
    }
}
