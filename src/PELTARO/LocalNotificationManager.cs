/*
 * Drives an Android Java alarm class through Unity's JNI bridge. Register looks up the class and
 * caches the current Unity activity and its base context in static fields. ScheduleNotification
 * and CleanAllNotifications then call the class's static setAlarm and cancelAlarm with that
 * context. Register must run first; until then the class handle is null, so scheduling only logs a
 * failure and clearing does nothing.
 */
using UnityEngine;

namespace PELTARO
{
    public class LocalNotificationManager : SingletonClass<LocalNotificationManager>
    {
        /// <summary>
        /// Static, so all instances share these handles; only Register assigns them.
        /// </summary>
        private static AndroidJavaClass m_classCISnotify;
        private static AndroidJavaObject m_unityActivity;
        private static AndroidJavaObject m_context;

        public void Register()
        {
            m_classCISnotify = new AndroidJavaClass("com.peltaro.android.PELTARONotifyAlarm");
            AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            m_unityActivity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            m_context = m_unityActivity.Call<AndroidJavaObject>("getBaseContext");
            Debug.Log("[notification] :" + m_classCISnotify + " " + m_unityActivity + " " + m_context);
        }

        /// <summary>
        /// Android系统本身提供了接口,无需考虑用户权限
        /// </summary>
        public bool HasLocalNotificationPermission()
        {
            return true;
        }

        /// <summary>
        /// The time is truncated to int, so 10.7 becomes 10. It is passed to setAlarm after the
        /// context and before the title and subtitle, in that order.
        /// </summary>
        public int ScheduleNotification(float fTime, string title, string subTitle)
        {
            int id = 0;
            if (m_classCISnotify != null)
            {
                Debug.Log("[notification] send notification :" + fTime + " " + title + " " + subTitle);
                m_classCISnotify.CallStatic("setAlarm", new object[] { m_context, (int)fTime, title, subTitle });
            }
            else
            {
                Debug.Log("[notification] send notification fail: cisnotify is null");
            }

            return id;
        }


        /// <summary>
        /// Without a prior Register this returns silently, with no call and no log.
        /// </summary>
        public void CleanAllNotifications()
        {
            if (m_classCISnotify != null)
            {
                Debug.Log("[notification] clear call notification");
                m_classCISnotify.CallStatic("cancelAlarm", new object[] { m_context });
            }
        }
    };
}
