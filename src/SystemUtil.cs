/*
 * Bridges game code to Java plugin classes on Android through raw JNI calls. Each method looks up
 * a Java class and a method by name and JNI signature, wraps string arguments with NewStringUTF in
 * a jvalue array, and invokes the method. Only the install check returns a value, a Java boolean.
 * The perf and button report methods release their local references after the call, and the
 * once-only variant keeps a static set of ids already sent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class SystemUtil
{

    /// <summary>
    /// Static and never cleared, so an id recorded here stays recorded for the whole process.
    /// </summary>
    private static HashSet<string> s_setMTAReportOnce = new HashSet<string>();
    public static bool IsFacebookAppInstalled()
    {
        IntPtr m_jclass = AndroidJNI.FindClass("com/tencent/game/wrecklessracer/SSGamePluginManager");
        // The signature "()Z" means no arguments and a Java boolean result, which
        // CallStaticBooleanMethod returns as a C# bool.
        IntPtr mid = AndroidJNI.GetStaticMethodID(m_jclass, "WGHasInstallFacebookApp", "()Z");
        jvalue[] args = new jvalue[0];
        bool result = AndroidJNI.CallStaticBooleanMethod(m_jclass, mid, args);
        return result;
    }

    public static void SendFeedback(string text)
    {
        IntPtr clazz = AndroidJNI.FindClass("com/tencent/game/wrecklessracer/utils/Utils");
        // The signature takes one Java String and returns void; the text is passed unchanged as a
        // new Java UTF string.
        IntPtr mid = AndroidJNI.GetStaticMethodID(clazz, "mailFeedback", "(Ljava/lang/String;)V");
        jvalue[] jargs = new jvalue[1];
        jargs[0].l = AndroidJNI.NewStringUTF(text);
        AndroidJNI.CallStaticVoidMethod(clazz, mid, jargs);
    }

    public static void SendEmailFeedback(string category)
    {
        IntPtr clazz = AndroidJNI.FindClass("com/tencent/game/wrecklessracer/utils/Utils");
        IntPtr mid = AndroidJNI.GetStaticMethodID(clazz, "lunchMail", "(Ljava/lang/String;)V");
        jvalue[] jargs = new jvalue[1];
        jargs[0].l = AndroidJNI.NewStringUTF(category);
        AndroidJNI.CallStaticVoidMethod(clazz, mid, jargs);
    }

    public static void MTAPerfReportBegin(MTAPERFEVENT eventId)
    {
        IntPtr clazz = AndroidJNI.FindClass("com/tencent/game/wrecklessracer/MtaHelper");
        // AllocObject creates a Java instance without running any constructor; the report method
        // is an instance method, so it needs an object to be called on.
        IntPtr obj = AndroidJNI.AllocObject(clazz);
        IntPtr mid = AndroidJNI.GetMethodID(clazz, "MTAPerfReportBeginPlugin", "(Ljava/lang/String;)V");
        jvalue[] jargs = new jvalue[1];
        // The enum is sent as its integer value in decimal text, e.g. an event with value 3
        // becomes "3".
        jargs[0].l = AndroidJNI.NewStringUTF(((int)eventId).ToString());
        AndroidJNI.CallVoidMethod(obj, mid, jargs);
        // The string, object and class are local JNI references, released here once the call
        // returns.
        AndroidJNI.DeleteLocalRef(jargs[0].l);
        AndroidJNI.DeleteLocalRef(obj);
        AndroidJNI.DeleteLocalRef(clazz);
    }

    public static void MTAPerfReportEnd(MTAPERFEVENT eventId, int errcode = 0)
    {
        IntPtr clazz = AndroidJNI.FindClass("com/tencent/game/wrecklessracer/MtaHelper");
        IntPtr obj = AndroidJNI.AllocObject(clazz);
        IntPtr mid = AndroidJNI.GetMethodID(clazz, "MTAPerfReportEndPlugin", "(Ljava/lang/String;Ljava/lang/String;)V");
        jvalue[] jargs = new jvalue[2];
        jargs[0].l = AndroidJNI.NewStringUTF(((int)eventId).ToString());
        // errcode defaults to 0, sent as "0"; both values go as strings to match the two-String
        // signature.
        jargs[1].l = AndroidJNI.NewStringUTF(errcode.ToString());

        AndroidJNI.CallVoidMethod(obj, mid, jargs);
        AndroidJNI.DeleteLocalRef(jargs[0].l);
        AndroidJNI.DeleteLocalRef(jargs[1].l);
        AndroidJNI.DeleteLocalRef(obj);
        AndroidJNI.DeleteLocalRef(clazz);
    }

    public static void MTAButtonReport(string eventId)
    {
        IntPtr clazz = AndroidJNI.FindClass("com/tencent/game/wrecklessracer/MtaHelper");
        IntPtr mid = AndroidJNI.GetStaticMethodID(clazz, "reportButtonEvent", "(Ljava/lang/String;)V");
        jvalue[] jargs = new jvalue[1];
        jargs[0].l = AndroidJNI.NewStringUTF(eventId);
        AndroidJNI.CallStaticVoidMethod(clazz, mid, jargs);
        AndroidJNI.DeleteLocalRef(jargs[0].l);
        AndroidJNI.DeleteLocalRef(clazz);
    }

    public static void MTAButtonReportOnce(string eventId)
    {
        // Only the first call for an id reaches MTAButtonReport; later calls with the same id are
        // dropped.
        if (!s_setMTAReportOnce.Contains(eventId))
        {
            s_setMTAReportOnce.Add(eventId);
            MTAButtonReport(eventId);
        }
    }

    public static void AdStatisticsEvent(string eventId, string openId)
    {
        IntPtr clazz = AndroidJNI.FindClass("com/tencent/game/wrecklessracer/AdStatisticsManager");
        IntPtr mid = AndroidJNI.GetStaticMethodID(clazz, "reportAdStatisticsEvent", "(Ljava/lang/String;Ljava/lang/String;)V");
        jvalue[] jargs = new jvalue[2];
        jargs[0].l = AndroidJNI.NewStringUTF(eventId);
        jargs[1].l = AndroidJNI.NewStringUTF(openId);
        AndroidJNI.CallStaticVoidMethod(clazz, mid, jargs);
    }
}
