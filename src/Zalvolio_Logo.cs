/*
 * Drives the startup logo scene. It plays the logo music if BGM is enabled, and the OnAnimFinished
 * coroutine pauses the Cloud01 animation while the startup work runs, then resumes it. On first
 * run it deletes cached sound and font files, then starts the game-preparation plugin and the
 * platform SDK plugin through JNI, waiting on flags that the matching callback methods set, and
 * then runs ssUtil.PrepareForRun with a progress bar. Later runs wait only for the SDK. OnLoading
 * hides the bar and loads the next scene.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;
using Protocol;

public class Zalvolio_Logo : MonoBehaviour
{
    public AudioSource logoMusik;
    public GameObject fLoadTip;
    public Renderer prograssRender;
    public GameObject loading;
    Material prograssMat;
    /// <summary>
    /// Starts true and is cleared just before the plugin call, so only the first-run path waits on
    /// it.
    /// </summary>
    bool PrepareGameFinished = true;
    bool InitPlatformSDKFinished = false;
    /// <summary>
    /// Set by the three failure handlers; nothing here clears it.
    /// </summary>
    public static bool InitFailed = false;

    static Zalvolio_Logo mInstance = null;
    public static Zalvolio_Logo Instance
    {
        get { return mInstance; }
    }

    /// <summary>
    /// Scrolls the bar texture left by half the percent; for example, 0.4 gives an x offset of -0.2
    /// and 1 gives -0.5.
    /// </summary>
    public void SetProgressVal(float percent)
    {
        prograssMat.SetTextureOffset("_MainTex", new Vector2(percent * -0.5f, 0f));
    }

    void Awake()
    {
        ssLogger.Log("Zalvolio_Logo Awake()");
        mInstance = this;
        prograssMat = prograssRender.material;
    }
    void Start()
    {
        ssLogger.Log("Zalvolio_Logo Start()");
        bool bEnableSounds = true;
        // A missing EnableBGM key counts as enabled.
        bEnableSounds = PlayerPrefs.GetInt("EnableBGM", 1) == 1;
        logoMusik.loop = false;
        if (bEnableSounds)
        {
            logoMusik.Play();
        }
    }

    IEnumerator OnAnimFinished()
    {
        ssLogger.Log("Zalvolio_Logo OnAnimFinished()");
        PauseAnim();
        if (ssUtil.FirstRun)
        {			
            ssLogger.Log("Zalvolio_Logo ssUtil.FirstRun");
            
           if (System.IO.Directory.Exists(Utility.streamingAssetsPath + "/Sounds"))
			{				
				System.IO.Directory.Delete (Utility.streamingAssetsPath + "/Sounds",true);
			}
            if (System.IO.File.Exists(Application.streamingAssetsPath + "/ssFont"))
            {
                System.IO.File.Delete(Application.streamingAssetsPath + "/ssFont");
            }

            PrepareGameFinished = false;
            ssLogger.Log("Zalvolio_Logo do PrepareGamePlugin()");
            PrepareGamePlugin();
            ActiveLoading(1);
            // Polled once per frame; if OnPrepareGameFinished is never called, the coroutine never
            // moves on.
            while (!PrepareGameFinished)
            {
                yield return null;
            }

            ssLogger.Log("Zalvolio_Logo InitPlatformSDKPlugin()");
            InitPlatformSDKPlugin(true);
            while (!InitPlatformSDKFinished)
            {
                yield return null;
            }
            ActiveLoading(0);
            FirstTip();
            yield return null;                      //一定要等到UI设置出来！否则不成功
            ssLogger.Log("Zalvolio_Logo ield return StartCoroutine(ssUtil.PrepareForRun(SetProgressVal)))");
            // PrepareForRun reports progress through SetProgressVal while this coroutine waits for
            // it to finish.
            yield return StartCoroutine(ssUtil.PrepareForRun(SetProgressVal));
            ContinueAnim();
        }
        else
        {
            ssLogger.Log("Zalvolio_Logo not ssUtil.FirstRun");
            InitPlatformSDKPlugin(true);
            while (!InitPlatformSDKFinished)
            {
                yield return null;
            }
            ContinueAnim();
        }
    }

    /// <summary>
    /// Clears the singleton before loading scene index 10, so Instance is null from then on.
    /// </summary>
    void OnLoading()
    {
        prograssRender.gameObject.SetActiveRecursively(false);
        mInstance = null;
        Application.LoadLevel(10);
    }

    void PauseAnim()
    {
        animation["Cloud01"].speed = 0;
    }

    void ContinueAnim()
    {
        animation["Cloud01"].speed = 1.0f;
    }

    public void FirstTip()
    {
        if (prograssRender != null)
        {
            prograssRender.gameObject.SetActiveRecursively(true);
        }
    }

    /// <summary>
    /// 1 shows both the tip and the loading object, 3 hides the tip but shows the loading object,
    /// and any other value hides only the loading object, leaving the tip as it is.
    /// </summary>
    public void ActiveLoading(int activeStatu = 1)
    {
        if (activeStatu == 1)
        {
            if (fLoadTip != null)
            {
                fLoadTip.SetActiveRecursively(true);
            }
            loading.SetActiveRecursively(true);
        }
        else if (activeStatu == 3)
        {
            if (fLoadTip != null)
            {
                fLoadTip.SetActiveRecursively(false);
            }
            loading.SetActiveRecursively(true);
        }
        else
        {
            loading.SetActiveRecursively(false);
        }
    }

    void OnPrepareGameFinished()
    {
        PrepareGameFinished = true;
    }

    /// <summary>
    /// Each failure handler sets InitFailed and shows a localized alert; none of them stops the
    /// startup coroutine.
    /// </summary>
    void OnInitSoundFailed()
    {
        InitFailed = true;
        ssUtil.ShowAlertDialog(Localization.instance.Get("AlertDialogTitle"), Localization.instance.Get("InitFailedAlertMessage  OnInitSoundFailed"), Localization.instance.Get("AlertDialogCancelButtonTitle"));
    }

    void OnInitFontFailed()
    {
        InitFailed = true;
        ssUtil.ShowAlertDialog(Localization.instance.Get("AlertDialogTitle  OnInitFontFailed"), Localization.instance.Get("InitFailedAlertMessage"), Localization.instance.Get("AlertDialogCancelButtonTitle"));
    }

    void OnInitObbFailed()
    {
        InitFailed = true;
        ssUtil.ShowAlertDialog(Localization.instance.Get("AlertDialogTitle OnInitObbFailed"), Localization.instance.Get("InitFailedAlertMessage"), Localization.instance.Get("AlertDialogCancelButtonTitle"));
    }

    void OnInitPlatformSDKFinished()
    {
        InitPlatformSDKFinished = true;
    }

    /// <summary>
    /// Calls a static Java method with a single boolean argument, matching the (Z)V signature; the
    /// coroutine then waits for OnInitPlatformSDKFinished.
    /// </summary>
    void InitPlatformSDKPlugin(bool bReleasePay)
    {
        IntPtr cls = AndroidJNI.FindClass("com/tencent/game/wrecklessracer/SSGamePluginManager");
        IntPtr method = AndroidJNI.GetStaticMethodID(cls, "InitPlatformSDKPlugin", "(Z)V");
        jvalue[] jvs = new jvalue[1];
        jvs[0].z = bReleasePay;
        AndroidJNI.CallStaticVoidMethod(cls, method, jvs);
    }

    /// <summary>
    /// Same JNI pattern with no arguments; the coroutine treats OnPrepareGameFinished as the signal
    /// that this work is done.
    /// </summary>
    void PrepareGamePlugin()
    {
        IntPtr cls = AndroidJNI.FindClass("com/tencent/game/wrecklessracer/SSGamePluginManager");
        IntPtr method = AndroidJNI.GetStaticMethodID(cls, "PrepareGamePlugin", "()V");
        jvalue[] jvs = new jvalue[0];
        AndroidJNI.CallStaticVoidMethod(cls, method, jvs);
    }
}
