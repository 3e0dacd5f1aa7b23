/*
 * Writes a timestamped line holding the message, the method name and the device platform to the
 * Crashlytics log, with an optional priority level. Any exception while building or logging the
 * line is caught and dropped, so a call never throws to its caller.
 */
using CrashlyticsKit;
using NLog;
using Plugin.DeviceInfo;
using System;
using Newtonsoft.Json;

namespace Quadator
{
    public class Trace
    {
        public static void Error(string error, string methodname)
        {
            try
            {
                string _error = DateTime.Now.ToString() + ": " + error + " method name: " + methodname + ",platform: " + Plugin.DeviceInfo.CrossDeviceInfo.Current.Platform;
                Crashlytics.Instance.Log(_error);
            }
            catch (Exception e)
            {


            }
        }

        public static void Error(string error, string methodname, LogLevel priority)
        {
            try
            {
                string _error = DateTime.Now.ToString() + ": " + error + " method name: " + methodname + ",platform: " + Plugin.DeviceInfo.CrossDeviceInfo.Current.Platform;
                Crashlytics.Instance.Log(_error, priority);
            }
            catch (Exception e)
            {

            }
        }

    }
}
