using System;
using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// Native notifications handle class API.
    /// </summary>
    public static class NativeNotifications
    {
        #region Fields

        /// <summary>
        /// Every native call goes through this Java class, so it must be in the Android build.
        /// </summary>
        private const string native_android_class_name = "com.psvplugins.notification.Notification";
        /// <summary>
        /// Static: once false, every later native call is skipped for the rest of the session.
        /// </summary>
        private static bool valid_class = true;

        #endregion

        #region Methods

        [AwakeStatic]
        public static void StaticAwake()
        {
            AwakeStaticAttribute.Done(typeof(NativeNotifications));

            // Deferred to the next frame, so the restore does not run during Awake.
            NextFrameCall.Add(RestorePausedNotifications);
        }

        /// <summary>
        /// Alias for NativeNotificationBuilder.Build() method.
        /// </summary>
        [Obsolete("Better use NativeNOtifications.Builder() intead")]
        public static void Notify(string title, string message, long delay, long repeatRate = 0, string intentInfo = "",
            bool sound = true, bool vibrate = true, string url = "", int styleType = 0,
            string backgroundName = "")
        {
            // DelayMillis always sets a nonzero target time, so Build accepts this even with delay
            // 0.
            new Builder(title, message).DelayMillis(delay).RepeatMillis(repeatRate).OpenIntent(intentInfo).Sound(sound)
                .OpenUrl(url).StyleType(styleType).Background(backgroundName)
                .Build();
        }

        public static void CancelByMessage(string message)
        {
            CallNative("cancelNotification", message);
        }

        public static void CancelByTitle(string title)
        {
            CallNative("cancelNotificationByTitle", title);
        }

        /// <summary>
        /// Native handler MUST to work!
        /// Do not call this method in Awake, because then user will not be able to send any notifications.
        /// Only in Start.
        /// Sends all stored notifications if theirs time have passed. After that, all information about them is deleted.
        /// </summary>
        public static void RestorePausedNotifications()
        {
            CallNative("restorePausedNotifications");
        }

        public static string GetLaunchIntent()
        {
            return CallNative<string>("getLastIntentContent");
     }

        public static void SetBlockInRuntime(bool isBlock = true)
        {
            // The native side takes 0 or 1 as a byte, not a bool.
            CallNative("setBlockShow", Convert.ToByte(isBlock));
        }

        /// <summary>
        /// Does nothing off Android or after a failed lookup. An exception thrown by the native
        /// method itself also lands in the catch and disables all later calls.
        /// </summary>
        public static void CallNative(string nameMethod, params object[] args)
        {
            if (!valid_class || Application.platform != RuntimePlatform.Android)
                return;

            try
            {
                using (AndroidJavaClass nativeClass = new AndroidJavaClass(native_android_class_name))
                {
                    if (nativeClass.GetRawClass() != IntPtr.Zero)
                    {
                        nativeClass.CallStatic(nameMethod, args);
                    }
                    else valid_class = false;
                }
            }
            catch
            {
                Debug.LogError("NativeNotifications: com.psvplugins.notification.Notification class not found!");
                valid_class = false;
            }
        }

        public static ReturnType CallNative<ReturnType>(string nameMethod, params object[] args)
        {
            // The invalid-class check comes before the platform check in this overload.
            if (!valid_class)
                return default;

            if (Application.platform == RuntimePlatform.Android)
            {
                try
                {
                    using (AndroidJavaClass nativeClass = new AndroidJavaClass(native_android_class_name))
                    {
                        if (nativeClass.GetRawClass() != IntPtr.Zero)
                        {
                            return nativeClass.CallStatic<ReturnType>(nameMethod, args);
                        }
                    }
                }
                catch
                {
                    Debug.LogError("NativeNotifications: com.psvplugins.notification.Notification class not found!");
                }
            }

            // Reached on every path without a native result, including non-Android platforms, so
            // later calls of both overloads are skipped.
            valid_class = false;
            return default;
        }

        #endregion

        #region Classes

        /// <summary>
        /// Use this builder to configure your notification.
        /// </summary>
        public class Builder
        {
            #region Fields

            private string title;
            private string message;
            /// <summary>
            /// Milliseconds since the Unix epoch in UTC. Zero means no time was set.
            /// </summary>
            private long targetTime;
            private long repeatRate;
            private string intentInfo = string.Empty;
            private bool sound = true;
            private bool visibleIcon = true;
            private string url = string.Empty;
            private int style;
            private string backgroundName = string.Empty;
            private string channelName = string.Empty;

            #endregion

            #region Constructor

            public Builder(string title, string message)
            {
                this.title = title;
                this.message = message;
            }

            public void Build()
            {
                // Call DelayMillis, DelaySeconds or TargetTime first, or nothing is scheduled.
                if (targetTime == 0)
                {
                    Debug.LogError("NativeNotifications: Unable to build a notification without target time.");
                    return;
                }

                // The channel name goes out as a separate native call, only when set, before the
                // notification itself.
                if (!string.IsNullOrEmpty(channelName))
                    CallNative("setNotifyChannelName", channelName);
                // Argument order and types must match the native method. The bools go as 0/1
                // bytes.
                CallNative("initNotificationToTime", title, message, targetTime, repeatRate, intentInfo,
                    Convert.ToByte(sound), Convert.ToByte(visibleIcon),
                    url, style, backgroundName);
            }

            #endregion

            #region Methods

            /// <summary>
            /// Title of your notification (shows in shader panel).
            /// </summary>
            public Builder Title(string title)
            {
                this.title = title;
                return this;
            }

            /// <summary>
            /// Notification text (shows in shader panel).
            /// </summary>
            public Builder Message(string message)
            {
                this.message = message;
                return this;
            }

            /// <summary>
            /// How much milliseconds shold pass before notification appear.
            /// </summary>
            public Builder DelayMillis(long delay)
            {
                var origin = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                // Now plus the delay. With now at 1,700,000,000,000 ms and a delay of 5000, the
                // target is 1,700,000,005,000.
                targetTime = (long)(DateTime.UtcNow - origin).TotalMilliseconds + delay;
                return this;
            }

            /// <summary>
            /// How much seconds shold pass before notification appear.
            /// </summary>
            public Builder DelaySeconds(long delay)
            {
                // Seconds become milliseconds: 60 gives 60000.
                return DelayMillis(delay * 1000);
            }

            /// <summary>
            /// Target time in UTC timezone.
            /// You can ignore timezone parameter.
            /// But if you need to support different timezones, pass here an UTC date.
            /// </summary>
            public Builder TargetTime(DateTime time)
            {
                // A time of Unspecified kind is treated as local time here.
                time = time.ToUniversalTime();
                var origin = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                // A time 10 s after the epoch gives 10000.
                targetTime = (long)(time - origin).TotalMilliseconds;
                return this;
            }

            /// <summary>
            /// Repeat period.
            /// Notification will always added to notifications queue.
            /// So there may be more repetitions than you expect.
            /// To cancel all repetitions, just call NativeNotifications.CancelByTitle() 
            /// or call Android.Settings and delete notifications there.
            /// Zero if you do not need repeatable notification.
            /// </summary>
            public Builder RepeatMillis(long repeatRate)
            {
                this.repeatRate = repeatRate;
                return this;
            }

            /// <summary>
            /// Repeat period.
            /// Notification will always added to notifications queue.
            /// So there may be more repetitions than you expect.
            /// To cancel all repetitions, just call NativeNotifications.CancelByTitle() 
            /// or call Android.Settings and delete notifications there.
            /// Zero if you do not need repeatable notification.
            /// </summary>
            public Builder RepeatSeconds(long repeatRate)
            {
                // The 1000L keeps the product in long: 3600 gives 3,600,000.
                return RepeatMillis(repeatRate * 1000L);
            }

            /// <summary>
            /// Intent data, may be used to react on notification
            /// when user taps on it. ApplicationBehaviour.OnApplicationPause not worked in this case;
            /// </summary>
            public Builder OpenIntent(string intentInfo)
            {
                this.intentInfo = intentInfo;
                return this;
            }

            /// <summary>
            /// Default device sound for notification.
            /// </summary>
            public Builder Sound(bool enabled)
            {
                sound = enabled;
                return this;
            }

            /// <summary>
            /// Make icon visible or invisible in the notification shader panel.
            /// </summary>
            public Builder VisibleIcon(bool isVisible)
            {
                visibleIcon = isVisible;
                return this;
            }

            /// <summary>
            /// URL string that will be opened by browser when notification tapped.
            /// </summary>
            public Builder OpenUrl(string url)
            {
                this.url = url;
                return this;
            }

            /// <summary>
            /// DEFAULT = 0;
            /// IMAGE = 1;
            /// BIG_TEXT = 2;
            /// INBOX = 3;
            /// </summary>
            public Builder StyleType(int type)
            {
                style = type;
                return this;
            }

            /// <summary>
            /// Name of native restore in folder 'drawable'.
            /// </summary>
            public Builder Background(string resName)
            {
                backgroundName = resName;
                return this;
            }

            /// <summary>
            /// Channel Name (shows in android settings)
            /// </summary>
            public Builder SetChannelName(string channel)
            {
                channelName = channel;
                return this;
            }

            #endregion
        }

        #endregion
    }
}
