/*
 * Boots and resets the game from a single Unity component. Start shows the loading screen with
 * input off, builds the Flash-style stage and runs Init. Init polls the network every two seconds,
 * then chains text loading, analytics, billing, push, Facebook and asset-bundle setup, the consent
 * gate, and either the login panel or auto-login. LoadGame later creates the BigFarm instance.
 * ClosePoint and ResetGameSession tear a session down and rebuild the stage, with FixedUpdate
 * driving the teardown through the static closePoint flag and the closed flag. OnGUI re-sorts
 * render order whenever the stage asks for it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using System.IO;
using EcoFarm;
using EcoFarm.Analytics;
using EcoFarm.Billing;
using EcoFarm.Core;
using EcoFarm.Game;
using Facebook.Unity;
using flash.display;
using flash.events;
using com.evvidor.bigfarm;
using UnityEngine;
using Timer = flash.utils.Timer;
public class main : Singleton<main>
{
    /// <summary>
    /// Shared by every reset path: ReInitialize replaces it with a fresh Stage, and OnGUI and
    /// ForceUpdate read its needUpdate flag.
    /// </summary>
    public  static flash.display.Stage stage;
    public BigFarm gameInstance;
    public static GameObject LoadingScreen;

    /// <summary>
    /// Set in Awake when the device reports under 1500 MB of memory; nothing here sets it back to
    /// false.
    /// </summary>
    public static bool SD;
    /// <summary>
    /// Result of checkThreeDays, recomputed on every LoadGame.
    /// </summary>
    public static bool afterInstall;
    /// <summary>
    /// Written only by the connection-check callback in WaitForInternetConnection; Init does not
    /// continue until it is true.
    /// </summary>
    public static bool isConnected;
    /// <summary>
    /// True once LoadGame has run; while it is false, Facebook hiding Unity closes the session
    /// through OnHideUnity.
    /// </summary>
    bool gameStart;

    private const string KeyBundlesCheck = "Bundles_check";
    private const string KeyInstallYear = "install_year";
    private const string KeyInstallDay = "install_day";
    private const string KeySound = "sound";
    private const string KeyMusic = "music";

    public static bool musicState = true;
    public static bool soundState = true;
    private static bool _timer = false;
    private static bool _timeStart = false;

    /// <summary>
    /// Флаг обновленного сервера
    /// </summary>
    public static bool forcedUpdate = false;

    /// <summary>
    /// True once more than showingTime seconds, 2000 by default, have passed since startup;
    /// realtimeSinceStartup is unaffected by Time.timeScale.
    /// </summary>
    public static bool afterHour
    {
        get
        {
            return Time.realtimeSinceStartup > showingTime;
        }
    }

    public static float showingTime = 2000f;

    /// <summary>
    /// Raised by ClosePoint and consumed by the next FixedUpdate, which then starts NextScene;
    /// ResetGameSession lowers it at once to take its own reset path instead.
    /// </summary>
    static bool closePoint = false;

    public bool force = false;

    bool guiClickBlocked = false;
    /// <summary>
    /// While true, FixedUpdate does nothing; it is set after a teardown starts and cleared by
    /// ReInitialize once the new stage exists.
    /// </summary>
    bool closed = false;




    Material mat;





    private float alpha = 1f;

    public static void showRateUsPopUp()
    {
    }

    // проверяем дату установки
    private bool checkThreeDays()
    {
        // Missing install keys count as past the window. Otherwise the result is true in any later
        // calendar year, or from the third day after install within the same year: installed on
        // day 100, day 102 gives 100 > 100, false, and day 103 gives 101 > 100, true.
        if (!PlayerPrefs.HasKey(KeyInstallYear) || !PlayerPrefs.HasKey(KeyInstallDay))
        {
            return true;
        }

        float lastYear = PlayerPrefs.GetFloat(KeyInstallYear);
        float lastDay = PlayerPrefs.GetFloat(KeyInstallDay);

        DateTime now = DateTime.Now;

        return now.Year > lastYear || DateTime.Now.DayOfYear - 2 > lastDay;
    }

    void Awake()
    {
        // Picks the UI language from the OS language; anything other than the six listed maps to
        // English.
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Russian:
                LocalTexts.Language = "ru";
                break;
            case SystemLanguage.German:
                LocalTexts.Language = "de";
                break;
            case SystemLanguage.Portuguese:
                LocalTexts.Language = "pt";
                break;
            case SystemLanguage.Turkish:
                LocalTexts.Language = "tr";
                break;
            case SystemLanguage.French:
                LocalTexts.Language = "fr";
                break;
            case SystemLanguage.Spanish:
                LocalTexts.Language = "es";
                break;
            default:
                LocalTexts.Language = "en";
                break;
        }

        gameStart = false;
        Debug.Log("systemMemorySize: " + SystemInfo.systemMemorySize);
        // systemMemorySize is in megabytes, so devices with under about 1.5 GB get SD.
        if (SystemInfo.systemMemorySize < 1500)
        {
            SD = true;
        }
    }

    private void HandlerNotification(OSNotificationOpenedResult result)
    {
    }

    /// <summary>
    /// Passed to FB.Init as its hide callback. Only before LoadGame does Facebook hiding Unity tear
    /// the session down with ClosePoint; afterwards hiding is just logged.
    /// </summary>
    void OnHideUnity(bool isGameShown)
    {
        Debug.Log("Unity hiding: " + gameStart + " " + isGameShown);
        if (!gameStart && !isGameShown)
            ClosePoint();

    }

    void Start()
    {
        Debug.Log("main.Start()");
        Debug.LogFormat("App version: {0}", Application.version);
        Debug.LogFormat("PlayerPrefs {0}: {1}", KeySound, PlayerPrefs.GetString(KeySound));
        Debug.LogFormat("PlayerPrefs {0}: {1}", KeyMusic, PlayerPrefs.GetString(KeyMusic));

        // The loading screen stays up and all input stays off until the game is loaded.
        Facade.UserInterface.LoadingScreen.ShowScreen();
        Facade.UserInterface.LoadingScreen.ProgressBar.Hide();
        Facade.UserInterface.EventManager.enabled = false;
        Facade.UserInterface.EventManager.PointerEnabled = false;

        Application.targetFrameRate = 60;

        PlayerPrefs.SetString(KeyBundlesCheck, "false");

        // Sound and music prefs are stored as strings. Any value other than "true", in any letter
        // case, turns the setting off, and a missing key keeps the default on.
        if (PlayerPrefs.HasKey(KeySound))
        {
            soundState = PlayerPrefs.GetString(KeySound).ToLower() == "true";
        }
        if (PlayerPrefs.HasKey(KeyMusic))
        {
            musicState = PlayerPrefs.GetString(KeyMusic).ToLower() == "true";
        }


        // чтобы httpisar работал
        ServicePointManager.ServerCertificateValidationCallback =
            new RemoteCertificateValidationCallback(MyRemoteCertificateValidationCallback);

        // Clears any game left over from an earlier scene load before the managers and the stage
        // are rebuilt.
        BigFarm.instance = null;
        gameInstance = null;

        // Создаём центральные объекты
        Facade.TransportManager.Initialize();
        Facade.TutorialManager.Initialize();

        // Builds the stage, resets the road builder and locks all sectors; the same call is reused
        // after each teardown.
        ReInitialize();

        guiClickBlocked = false;

        // Resets the getTime polling state so its first read starts a fresh 0.1-second wait.
        _timer = false;
        _timeStart = false;

        StartCoroutine(Init());
    }

    IEnumerator Init()
    {
        yield return StartCoroutine(WaitForInternetConnection());

        // WaitForInternetConnection returns only after a check succeeds, so this test is only a
        // guard.
        if (!isConnected)
        {
            yield break;
        }

        // Clears the no-connection warning that failed checks may have shown.
        Facade.UserInterface.LoadingScreen.HideWarning();
        InitializeGame();
    }

    // вначале посреди игры загрузить новый шитос
    void ReInitialize()
    {
        // Shared by Start, NextScene and ResetGameSessionImpl; the latter two destroy the old
        // "Main Flash Stage" object before calling it. Clearing closed lets FixedUpdate run again.
        InitializeFlashStage();
        Facade.RoadBuilder.Reinitialize();
        Facade.GameGround.MarkAllSectorsLocked();

        closed = false;
    }

    void InitializeFlashStage()
    {
        // notActive holds disabled items and is parented under the new stage, so it is replaced
        // together with it.
        stage = new Stage();
        stage.initGameObject();

        stage.notActive.name = "Disabled items";
        stage.addChild(stage.notActive);
    }

    void InitializeGame()
    {
        StartCoroutine(InitializeMobileGameImpl());
    }

    // update
#region update

    IEnumerator InitializeMobileGameImpl()
    {
        // The steps run strictly in this order, each nested coroutine finishing before the next
        // starts. InitializeStatistics and InitializeOneSignal contain no yield, so their bodies
        // run at the call and return null, which only waits one frame.
        yield return LoadDefaultTexts();
        yield return InitializeStatistics();
        yield return InitializeBilling();
        yield return InitializeOneSignal();
        yield return InitializeFacebook();
        yield return LoadAssetBundles();

        // The consent comes before the launch is marked, on every launch until it is given; closing its
        // window without agreeing closes the game.
        if (!PlayerPrefs.HasKey("LicenceAgreementAccepted"))
        {
            Facade.UserInterface.ShowGDPRWindow(null);
            ((WindowWithCloseButton)Facade.WindowsManager.WindowOnTop).CloseClick += Facade.CloseApplication;
            while (!PlayerPrefs.HasKey("LicenceAgreementAccepted"))
                yield return null;
        }

        // IsFirstLaunch is also read by InitializeStatistics above, before MarkLaunched is called
        // here.
        if (Facade.LoginHelper.IsFirstLaunch)
        {
            Debug.Log("First launch detected");
            // The install date feeds checkThreeDays, which reads it back as floats.
            PlayerPrefs.SetFloat(KeyInstallYear, DateTime.Now.Year);
            PlayerPrefs.SetFloat(KeyInstallDay, DateTime.Now.DayOfYear);

            Facade.LoginHelper.MarkLaunched();
            Facade.UserInterface.ShowLoginPanel();
        }
        else
        {
            Debug.Log("Subsequent launch detected");
            Facade.LoginHelper.AutoLogin();
        }
    }

    IEnumerator InitializeStatistics()
    {
        AppsFlyer.setAppID("YOUR_APPSFLYER_APP_ID");
        AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY");
        // Routes in-app purchase validation results to the onInAppBillingSuccess and
        // onInAppBillingFailure methods of the object named AppsFlyerTrackerCallbacks; conversion
        // data goes to that same object.
        AppsFlyer.createValidateInAppListener("AppsFlyerTrackerCallbacks",
            "onInAppBillingSuccess",
            "onInAppBillingFailure");

        AppsFlyer.loadConversionData("AppsFlyerTrackerCallbacks");


        FirebaseAnalytics.Initialize();

        // First and later launches report different analytics events, both tagged with the
        // language chosen in Awake.
        if (Facade.LoginHelper.IsFirstLaunch)
        {
            Facade.Analytics.OnFirstAppLaunch(LocalTexts.Language);
        }
        else
        {
            Facade.Analytics.OnAppLaunch(LocalTexts.Language);
        }

        LogInitializationProgress("Statistics initialized");
        return null;
    }

    IEnumerator InitializeBilling()
    {
        BillingProxy billing = Singleton<BillingProxy>.Instance;

        billing.Initialize();
        // Polls each frame until billing either succeeds or reports errors. A failure is not
        // logged, and startup continues without billing.
        while (!billing.Initialized && !billing.HasErrors)
        {
            yield return null;
        }

        if (billing.Initialized)
        {
            LogInitializationProgress("Billing initialized");
        }
    }
    IEnumerator InitializeOneSignal()
    {
        // Notifications that arrive while the app is in focus are not displayed; opened
        // notifications go to HandlerNotification.
        OneSignal.StartInit("YOUR_ONESIGNAL_APP_ID", null)
                .InFocusDisplaying(OneSignal.OSInFocusDisplayOption.None)
                .HandleNotificationOpened(HandlerNotification)
                .EndInit();
        return null;
    }


    IEnumerator InitializeFacebook()
    {
        // The init callback activates the app event and sets the share dialog mode, and
        // OnHideUnity is the hide handler. The loop below then waits each frame, with no timeout,
        // until the SDK reports it is ready.
        FB.Init(
            () =>
            {
                FB.ActivateApp();

                FB.Mobile.ShareDialogMode = ShareDialogMode.AUTOMATIC;
            },
            OnHideUnity);

        while (!FB.IsInitialized)
            yield return null;

        LogInitializationProgress("Facebook initialized");
    }

    IEnumerator LoadAssetBundles()
    {
        AssetsManagerNew assetManager = Singleton<AssetsManagerNew>.Instance;

        // Initialize must come before Load; the loop waits, with no timeout, until the bundles
        // report loaded.
        assetManager.Initialize();
        assetManager.Load();

        while (!assetManager.BundlesLoaded)
        {
            yield return null;
        }

        LogInitializationProgress("All asset bundles loaded");
    }
#endregion

    private void LogInitializationProgress(string str)
    {
        Debug.Log(str);
    }

    static bool MyRemoteCertificateValidationCallback(System.Object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
    {
        // Installed as the global HTTPS validation callback in Start. Any policy error other than
        // a chain error fails at once. For chain errors, each chain status except
        // RevocationStatusUnknown triggers a rebuild with online revocation checks over the entire
        // chain and a one-minute URL timeout, and a failed rebuild rejects the certificate. A
        // chain whose only problems are unknown revocation status is accepted.
        if ((sslPolicyErrors & ~SslPolicyErrors.RemoteCertificateChainErrors) != SslPolicyErrors.None)
        {
            Debug.LogError("SSL Check Error");
            return false;
        }
        if (sslPolicyErrors != SslPolicyErrors.None)
        {
            for (int i = 0; i < chain.ChainStatus.Length; i++)
            {
                if (chain.ChainStatus[i].Status == X509ChainStatusFlags.RevocationStatusUnknown)
                {
                    continue;
                }
                chain.ChainPolicy.RevocationFlag = X509RevocationFlag.EntireChain;
                chain.ChainPolicy.RevocationMode = X509RevocationMode.Online;
                chain.ChainPolicy.UrlRetrievalTimeout = new TimeSpan(0, 1, 0);
                chain.ChainPolicy.VerificationFlags = X509VerificationFlags.NoFlag;

                bool chainIsValid = chain.Build((X509Certificate2)certificate);
                if (!chainIsValid)
                {
                    Debug.LogError("SSL Check Error");
                    return false;
                }
            }
        }
        Debug.Log("SSL Check success");
        return true;
    }

    IEnumerator WaitForInternetConnection()
    {
        // Starts a new check every two seconds without waiting for the previous one, so several
        // can be in flight on a slow network. The lambda parameter hides the static field, hence
        // the main.isConnected writes. Each failure shows the warning again, and the loop ends at
        // the first tick after a success.
        while (!isConnected)
        {
            StartCoroutine(CheckInternetConnection((isConnected) =>
                           {
                               if (isConnected)
                               {
                                   main.isConnected = true;
                               }
                               else
                               {
                                   main.isConnected = false;
                                   Facade.UserInterface.LoadingScreen.ShowWarning();
                               }
                           }));
            yield return new WaitForSeconds(2f);
        }
    }

    static IEnumerator CheckInternetConnection(Action<bool> action)
    {
        // Any error reported by WWW counts as no connection; the response body is ignored.
        WWW www = new WWW("https://cdn.example/check/");
        yield return www;
        if (www.error != null)
        {
            action(false);
        }
        else
        {
            action(true);
        }
    }

    IEnumerator LoadDefaultTexts()
    {
        string filePath = Path.Combine(Application.streamingAssetsPath, "default_text.xml");
        {
            string result;
            // When streaming assets sit behind a URL, as inside an Android package, the file must
            // be fetched through WWW; otherwise it is read directly from disk.
            if (filePath.Contains("://"))
            {
                WWW www = new WWW(filePath);
                yield return www;
                result = www.text;
            }
            else
                result = System.IO.File.ReadAllText(filePath);

            parseDefaultData(result);
        }
        LogInitializationProgress("Default texts loaded");

    }

    #region XML parser
    /// Парсер для дефолтного языка
    void parseDefaultData(string a)
    {
        // Fills public static fields of BigFarmTexts by reflection, matching each row's id
        // attribute to a field name. A plain row, <row id="X">text</row>, is stored when its end
        // tag arrives. A row of <option> children collects each option's text into arr and is
        // stored as a whole by storeOptions. names tracks which fields were set, so the missing
        // ones can be listed at the end.
        Type T = typeof(BigFarmTexts);

        FieldInfo[] fields = T.GetFields();
        Dictionary<string, bool> names = new Dictionary<string, bool>();
        foreach (FieldInfo f in fields)
        {
            names[f.Name] = false;
        }

        // TXT_EMPTY_STRING is exempt from the missing-text report.
        names["TXT_EMPTY_STRING"] = true;

        bool opt = false;
        bool startVar = false;
        string id = string.Empty;
        string text = string.Empty;
        Vector<string> arr = new Vector<string>(new string[0]);

        // Stores the options collected for the current row as its field's value.
        void storeOptions()
        {
            if (T.GetField(id) != null)
            {
                T.GetField(id).SetValue(null, arr);
            }
            else
            {
                Debug.Log("Cant find string: " + id);
            }
            // An id with no matching field is logged and still added to names as filled, so it
            // never shows up in the missing list.
            names[id] = true;
            opt = false;
            arr = new Vector<string>(new string[0]);
        }

        XmlReader reader = XmlReader.Create(new StringReader(a));
        while (reader.Read())
        {
            switch (reader.NodeType)
            {
                case XmlNodeType.Element:
                    if (reader.Name == "row")
                    {
                        // A row made of options is stored when the next row starts, and the
                        // last row's options after the loop.
                        if (opt)
                        {
                            storeOptions();
                        }
                        startVar = true;
                        id = reader.GetAttribute("id");
                        // Reset so that a row with no text node stores an empty string instead of
                        // the previous row's text.
                        text = string.Empty;
                    }
                    else if (reader.Name == "option")
                    {
                        opt = true;
                        startVar = true;
                    }
                    break;
                case XmlNodeType.Text:
                    if (opt)
                    {
                        arr.push(new string[] { reader.Value });
                    }
                    else
                    {
                        text = reader.Value;
                    }
                    break;
                // For an option row, each option's end tag clears startVar, so the row's own end
                // tag finds it false and stores nothing; storeOptions does that instead. A plain
                // row's end tag finds startVar still set and opt false, so its text is stored
                // here.
                case XmlNodeType.EndElement:
                    if (startVar)
                    {
                        if (!opt)
                        {
                            if (T.GetField(id) != null)
                            {
                                T.GetField(id).SetValue(null, text);
                            }
                            else
                            {
                                Debug.Log("Cant find string: " + id);
                            }
                            names[id] = true;
                        }
                        startVar = false;
                    }
                    break;
            }
        }

        if (opt)
        {
            storeOptions();
        }

        // Lists unfilled field names joined by semicolons, for example TXT_A;TXT_B, and warns only
        // when at least one is missing.
        string els = string.Join(";", names
                                .Where(x => !x.Value)
                                .Select(x => x.Key)
                                .ToArray());

        if (els != string.Empty)
        {
            Debug.LogWarning("List of not filled texts ids: " + els);
        }
    }
    #endregion

    public static void storagePopUp()
    {
        // Closing the panel quits the application.
        Facade.UserInterface.ConnectionLostPanel.ShowPanel(LocalTexts.NotEnoughSpace, Facade.CloseApplication);
    }

    private static IEnumerator NextScene()
    {
        // Run by FixedUpdate after ClosePoint. It continues on the next frame, destroys the old
        // stage object, rebuilds the stage and returns the player to the login panel.
        Debug.Log("main.NextScene()");
        yield return null;

        Obnulyator2000.KillInstance();
        Destroy(GameObject.Find("Main Flash Stage"));
        
        
        Singleton<main>.Instance.ReInitialize();
        Facade.UserInterface.ShowLoginPanel();
        
    }

    public static bool getTime
    {
        get
        {
            // Gives a 0.1-second pulse to callers that poll it. The first read starts the waiting
            // coroutine and returns false, and reads during the wait also return false. The first
            // read after the wait returns true and clears the flag, and the read after that starts
            // a new wait. For example, reads 0.05 and 0.12 seconds after a start give false, then
            // true.
            bool timer = _timer;
            if (timer)
            {
                _timer = false;
                return timer;
            }
            if (!timer && !_timeStart)
            {
                main that = GameObject.Find("Stage").GetComponent<main>();
                // Started by name, so the method must stay named waiting; it needs a GameObject
                // named Stage that carries this component.
                that.StartCoroutine("waiting");
                _timeStart = true;
            }
            return timer;
        }
    }

    private IEnumerator waiting()
    {
        yield return new WaitForSeconds(0.1f);
        _timer = true;
        _timeStart = false;
    }

    /// <summary>
    /// Static teardown used by OnHideUnity and ResetGameSession. It stops IResetable coroutines,
    /// closes the UI back to the loading screen with input off, and halts the runtime, actions,
    /// transport, bonus and timer systems. The stage itself is destroyed later by NextScene or
    /// ResetGameSessionImpl.
    /// </summary>
    public static void ClosePoint()
    {
        // Only active MonoBehaviours are found, so inactive ones are not reset.
        IEnumerable<IResetable> all = FindObjectsOfType<MonoBehaviour>().OfType<IResetable>();
        foreach (var item in all)
        {
            item.ResetCoroutine();
        }


        Facade.WindowsManager.CloseAllWindows();
        Facade.UserInterface.HideHuds();
        Facade.UserInterface.LoadingScreen.ShowScreen();
        Facade.UserInterface.EventManager.enabled = false;
        Facade.UserInterface.EventManager.PointerEnabled = false;

        // Picked up by the next FixedUpdate unless ResetGameSession clears it first.
        closePoint = true;

        com.evvidor.runtime.Runtime.instance.enabled = false;
        com.evvidor.actions.ActionManager.instance.CancelAllActions();
        com.evvidor.bigfarm.transport.TransportManager.Kill();        
        Facade.TransportManager.Kill();
        BonusManager.Kill();
        
        Timer.Kill();
    }

    public void ResetGameSession(Action callback)
    {
        Debug.Log("Resetting game session");
        ClosePoint();
        // Lowering closePoint right after ClosePoint keeps FixedUpdate from starting NextScene.
        // Setting closed halts FixedUpdate until ReInitialize runs in ResetGameSessionImpl.
        closePoint = false;

        closed = true;
        StartCoroutine(ResetGameSessionImpl(callback));
    }

    IEnumerator ResetGameSessionImpl(Action callback)
    {
        // Mirrors NextScene but hands control to the callback instead of the login panel; the
        // callback runs after the new stage exists.
        yield return null;

        Obnulyator2000.KillInstance();
        Destroy(GameObject.Find("Main Flash Stage"));

        ReInitialize();

        if (callback != null)
            callback();
    }

    public void ResetAfterError()
    {
        // Tears down the broken session and logs back in automatically.
        ResetGameSession(Facade.LoginHelper.AutoLogin);
    }

    void OnFacebookLoggedIn()
    {
    }

#region public Loading dependent methods

    // запуск игры
    public void LoadGame(bool guest = false)
    {
        // Recomputed on every load from the install date stored on first launch.
        afterInstall = checkThreeDays();


        Facade.UserInterface.LoadingScreen.ProgressBar.Show();
        Facade.UserInterface.LoadingScreen.ProgressBar.Reset();
        Facade.UserInterface.LoadingScreen.ProgressBar.text = LocalTexts.Loading;

        gameInstance = new BigFarm(guest);
        DisplayObject.CastCoord();
        // Counts down to the reset pop-up, 12000 seconds or 200 minutes later; WaitForSeconds uses
        // scaled time, so a paused game delays it.
        StartCoroutine(resetSession());
        // From here on, OnHideUnity no longer closes the session.
        gameStart = true;

        Facade.UserInterface.EventManager.InputMode = InputModeUse.Instance;
    }
    IEnumerator forceSession()
    {
        // Holds forcedUpdate false for 20 seconds and then raises it.
        forcedUpdate = false;
        yield return new WaitForSeconds(20f);
        forcedUpdate = true;
    }

    IEnumerator resetSession()
    {
        yield return new WaitForSeconds(12000f);
        BigFarm.instance.showResetPopUp();
    }
#endregion

    #region PUBLIC UPDATE
    void FixedUpdate()
    {
        // The order matters. A closed session skips everything; a pending close starts NextScene
        // exactly once and marks the session closed. Only a live session handles the force flag,
        // the GUI click and orientation.
        if (closed)
        {
            return;
        }
        if (closePoint)
        {
            closePoint = false;
            StartCoroutine(NextScene());
            closed = true;
            return;
        }

        // force is a public serialized field that raises forcedUpdate once and resets itself.
        if (force)
        {
            forcedUpdate = true;
            force = false;
        }

        // Handles a GUI click on mouse-up once, then blocks repeats for 0.2 seconds through
        // UnblockGuiClick.
        if (guiClick && Input.GetMouseButtonUp(0) && !guiClickBlocked)
        {
            StartCoroutine(UnblockGuiClick());
            guiClickBlocked = true;
        }

        FixOrientation();
    }

    private void FixOrientation()
    {
        // Acts only when the screen is in portrait. It allows the two landscape orientations,
        // forbids portrait, forces landscape and then returns to auto-rotation, which can now
        // choose only landscape.
        if (Screen.orientation != ScreenOrientation.PortraitUpsideDown &&
            Screen.orientation != ScreenOrientation.Portrait)
        {
            return;
        }

        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;

        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
        Screen.orientation = ScreenOrientation.Landscape;
        Screen.orientation = ScreenOrientation.AutoRotation;
    }

    public void OnGUI()
    {
        // No re-sorting happens while the game is loading.
        if (BigFarmGlobals.LOADING)
        {
            return;
        }

        if (stage != null && stage.needUpdate && gameInstance != null)
        {
            // The flag is cleared before sorting, so a request made during the sort leads to
            // another pass on a later OnGUI.
            stage.needUpdate = false;
            updateSortingLayers();
        }
    }
    #endregion

    /// <summary>
    /// Обновить слои отображения сразу
    /// </summary>
    public void ForceUpdate()
    {
        // Sorts right away without waiting for needUpdate. It needs LoadGame to have created
        // gameInstance, because updateSortingLayers reads its target.
        if (stage != null)
        {
            stage.needUpdate = false;
            updateSortingLayers();
        }
    }

    [HideInInspector]
    public static bool guiClick;
    private IEnumerator UnblockGuiClick()
    {
        yield return new WaitForSeconds(0.2f);
        guiClickBlocked = false;
        guiClick = false;
    }

    public static bool mouseDown
    {
        get
        {
            // True while at least one touch is on the screen; mouse input does not count.
            return Input.touchCount >= 1;
        }
    }

    private void updateSortingLayers()
    {
        if (gameInstance.target != null)
        {
            // Numbering starts at 32767, the top of Unity's sorting-order range, and counts down,
            // so objects numbered first draw in front.
            int sortingOrder = 0x7FFF;
            updateChildLayers(gameInstance.target, ref sortingOrder);
        }
    }

    private void updateChildLayersFlash(flash.display.DisplayObject t, ref int s)
    {
        // Uses the same numbering as updateChildLayers but walks the Flash display list. Children
        // are numbered before their parent, so a container sits behind its contents, and null
        // children are skipped.
        if (t is flash.display.DisplayObjectContainer)
        {
            for (int i = 0; i < (t as flash.display.DisplayObjectContainer).childsList.Count; i++)
            {
                flash.display.DisplayObject child = (t as flash.display.DisplayObjectContainer).childsList[i] == null ? null : (t as flash.display.DisplayObjectContainer).childsList[i];

                if (child != null)
                    updateChildLayersFlash(child, ref s);
            }
        }
        if (t != null)
        {
            t.sortingOrder = s--;
        }


    }
    private void updateChildLayers(GameObject go, ref int s)
    {
        // Post-order walk of the Unity hierarchy. For a root with two leaf children A and B, all
        // with display objects, A gets 32767, B 32766 and the root 32765. Earlier siblings
        // therefore draw over later ones, and parents draw behind their children.
        Transform t = go.transform;
        int numOfChild = t.childCount;
        for (int i = 0; i < numOfChild; i++)
        {
            updateChildLayers(t.GetChild(i).gameObject, ref s);
        }

        flash.display.DisplayObject dObj = go.GetComponent<InputEventBridge>() ? go.GetComponent<InputEventBridge>().dispObj : null;

        if (dObj != null)
        {
            // Always-on-top objects take the maximum order without using up a number.
            if (dObj.AlwaysOnTop)
            {
                dObj.sortingOrder = 0x7FFF;
            }
            else
            {
                dObj.sortingOrder = s--;
            }

        }


        VisualFieldObject vObj = go.GetComponent<VisualFieldObject>();
        if (vObj != null)
        {
            numOfChild = vObj.numOfRenderers;
            // Renderers are numbered from the last index down, so renderer 0 gets the lowest order
            // of the group and draws behind the others. All of them sit behind this object's
            // display object.
            for (int i = numOfChild - 1; i >= 0; --i)
            {
                var rend = vObj.GetSpriteRendererByIdx(i);
                rend.sortingOrder = s--;
            }
        }
    }

    void SyncSort(flash.display.DisplayObject dObj, ref int s)
    {
        // Like updateChildLayers, but starts from a display object and descends only into Unity
        // children that carry an InputEventBridge, following its dispObj. dObj must not be null.
        if (dObj is flash.display.DisplayObjectContainer)
        {
            Transform t = dObj.target.transform;
            int childCount = t.childCount;
            for (int i = 0; i < childCount; i++)
            {
                Transform c = t.GetChild(i);
                InputEventBridge iev = c.gameObject.GetComponent<InputEventBridge>();
                if (iev != null)
                {
                    SyncSort(iev.dispObj, ref s);
                }
            }
        }
        if (!dObj.AlwaysOnTop)
        {
            dObj.sortingOrder = s--;
        }
        else
        {
            dObj.sortingOrder = 0x7FFF;
        }
    }
}
