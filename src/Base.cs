/*
 * Drives the startup scene and also gives the game one shared component. Start registers this
 * component's fade, exit and scene-change handlers with SceneManager, shows the logo and
 * initializes the ad libraries. When the ad plugin reports that initialization has finished,
 * LogoCorutiuen shows the logo, then the title art for the saved play count, and then pushes the
 * main scene. The public methods open popups, play sound and vibration according to saved on/off
 * flags, download asset bundles with a progress popup, register bundle audio at run time and send
 * analytics events. Story type, ending index and current music live in static fields, so they
 * survive scene changes.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class Base : Scene
{
    //--- 상수
    public static string TYPE_STORY = "";

    //--- 검은 화면
    private const float FADE_DURATION = 0.25f;
    public delegate void Notification();
    public static event Notification RefreshNotification;

    /// <summary>
    /// Raises RefreshNotification for every subscriber. The null check skips the call when nobody
    /// has subscribed, because invoking a null event would throw.
    /// </summary>
    public static void refresh()
    {
        if (RefreshNotification != null)
        {
            RefreshNotification();
        }
    }

    /// <summary>
    /// Assigned in Start, so it stays null until the first Base has started, and each later Base
    /// that starts overwrites it.
    /// </summary>
    public static Base _instance { get; set; }
    //--- EndScene 인덱스
    public static int TYPE_ENDING_INDEX = -1;
    //--- Jukebox 배경음악
    public static string CURRENT_BGM = "";

    void OnEnable()
    {
        // Paired with the removal in OnDisable, so the static event does not keep calling a
        // disabled or destroyed component.
        BecomeAdPlugin.InitAdComplete += initAdComplete;
    }

    void OnDisable()
    {
        BecomeAdPlugin.InitAdComplete -= initAdComplete;       
    }


    void OnGUI()
    {
    }

    /// <summary>
    /// Completion of ad initialization is what starts the logo sequence. The bool argument is never
    /// read, so any completion report starts it.
    /// </summary>
    void initAdComplete(bool flag)
    {
        StartCoroutine(LogoCorutiuen());
    }    

    void Awake()
    {
        // Awake runs before Start, so this save-location default is set before the saved-data
        // reads that Start performs.
        ES2GlobalSettings.defaultSaveLocation = ES2Settings.SaveLocation.File;

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // targetFrameRate is ignored while vSyncCount is above zero, so vsync is turned off first
        // for the 45 fps cap to take effect.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 45;
    }

    void Start()
    {
        Base._instance = this;

        // Four callbacks give SceneManager this component's fades, its exit handling and its Intro
        // cleanup. The current level is then pushed onto the stack that SceneManager holds.
        SceneManager.Instance.onFadeIn = fadeIn;
        SceneManager.Instance.onFadeOut = fadeOut;
        SceneManager.Instance.onExit = exit;
        SceneManager.Instance.onSceneChanged = sceneChanged;
        SceneManager.Instance.mSceneManager.Push(Application.loadedLevelName);

        // The wind effect plays only when the saved SE flag is false, the same test that
        // setSoundPlaySE uses.
        if (UserInfoManager.instance().getSaveSEOnOff() == false)
        {
            AudioController.Play("e_wind");
        }

        // Puts Intro into its logo state (logo sprite, title and Sprite children hidden,
        // Camera_Feather on) while the ad libraries initialize. LogoCorutiuen repeats this setup
        // after initialization completes.
        Intro.GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("Image/00_7day");
        Intro.transform.FindChild("title").gameObject.SetActive(false);
        Intro.transform.FindChild("Sprite").gameObject.SetActive(false);
        Camera_Feather.SetActive(true);

        int savePlay = UserInfoManager.instance().getSavePlay();
        BC21ADLib.Init(BC21ADLib.Domain._7DAY, BC21ADLib.Orientation.landscape, new Vector2(1280, 720));

        BecomeAdPlugin.Instance.initAd("YOUR_AD_APP_KEY", "YOUR_ADMOB_AD_UNIT_ID", BecomeAdPlugin.DOMAIN_7DAY);
    }

    void invokeWind()
    {
        AudioController.Play("e_wind");
    }

    public void onClickStart()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// Switches Intro from logo to title: hides Camera_Feather, shows the title children and picks
    /// background and title art by saved play count, 0 for the first set and 1 for the second. Any
    /// other value keeps the sprites assigned earlier.
    /// </summary>
    void BgUI(int play)
    {
        Camera_Feather.SetActive(false);
        Intro.transform.FindChild("title").gameObject.SetActive(true);
        Intro.transform.FindChild("Sprite").gameObject.SetActive(true);
        if (play == 0)
        {
            Intro.GetComponent<UIButton>().normalSprite2D = Resources.Load<Sprite>("Image/background/default_and1");
            Intro.transform.FindChild("title").FindChild("_title").GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("Image/Main/bg_main1_1");
        }
        else if (play == 1)
        {
            Intro.GetComponent<UIButton>().normalSprite2D = Resources.Load<Sprite>("Image/background/default_and2");
            Intro.transform.FindChild("title").FindChild("_title").GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("Image/Main/bg_main1_2");
        }
    }

    /// <summary>
    /// Timeline after ad initialization: the logo shows for 5 seconds, the title from BgUI shows
    /// for 4 seconds, then the wind effect stops and startMain runs. The main scene is pushed about
    /// 10 seconds after this coroutine starts (5 + 4 + the 1 second in startMain).
    /// </summary>
    IEnumerator LogoCorutiuen()
    {
        Intro.GetComponent<UIButton>().normalSprite2D = Resources.Load<Sprite>("Image/00_7day");
        Intro.transform.FindChild("title").gameObject.SetActive(false);
        Intro.transform.FindChild("Sprite").gameObject.SetActive(false);
        Camera_Feather.SetActive(true);
        yield return new WaitForSeconds(5.0f);

        BgUI(UserInfoManager.instance().getSavePlay());

        yield return new WaitForSeconds(4.0f);
        
        AudioController.Stop("e_wind");
        StartCoroutine(startMain());
    }

    //--- 검은 화면
    IEnumerator fadeIn()
    {
        mFadeInOut.SetActive(true);
        TweenAlpha.Begin(mFadeInOut, FADE_DURATION, 1.0f);
        yield return new WaitForSeconds(FADE_DURATION);
    }

    /// <summary>
    /// Reverse of fadeIn. The overlay is deactivated only after the tween time, so it does not
    /// vanish mid-fade.
    /// </summary>
    IEnumerator fadeOut()
    {
        TweenAlpha.Begin(mFadeInOut, FADE_DURATION, 0.0f);
        yield return new WaitForSeconds(FADE_DURATION);
        mFadeInOut.SetActive(false);
    }

    /// <summary>
    /// Registered as SceneManager's onExit in Start.
    /// </summary>
    void exit()
    {
        BC21ADLib.ReqADEnd();
    }

    //--- onSceneChanged
    void sceneChanged(string newSceneName)
    {
        if (Intro != null)
        {
            //--- 인트로 파일
            GameObject.Destroy(Intro);
            Intro = null;
        }
    }

    /// <summary>
    /// Only hides Intro; sceneChanged is where Intro is destroyed. The one-second wait comes before
    /// the main scene is pushed.
    /// </summary>
    IEnumerator startMain()
    {
        Intro.SetActive(false);
        yield return new WaitForSeconds(1.0f);
        SceneManager.Instance.pushScene(Strings.SCENE_MAIN, null);
    }

    public GameObject Intro;
    public GameObject Camera_Feather;
    public GameObject mFadeInOut;
    /// <summary>
    /// Holds the callback for the parameterless FadeInOutCoroutine, which reads it only when the
    /// screen reaches black. A second FadeInOut call within that second replaces it, and both
    /// running fades then call the newer callback.
    /// </summary>
    EventDelegate.Callback mFadeInOutCallback;

    public void FadeInOut(string scene_name)
    {
        StartCoroutine(FadeInOutCoroutine(scene_name));
    }

    public void FadeInOut(EventDelegate.Callback callback)
    {
        mFadeInOutCallback = callback;
        StartCoroutine(FadeInOutCoroutine());
    }

    /// <summary>
    /// Takes 2 seconds in total: 1 second to black, the stored callback runs while the screen is
    /// fully covered, then 1 second back to clear. A null callback throws at the call, after the
    /// overlay has already turned opaque.
    /// </summary>
    IEnumerator FadeInOutCoroutine()
    {
        float duration = 1.0f;
        mFadeInOut.SetActive(true);
        TweenAlpha.Begin(mFadeInOut, duration, 1.0f);
        yield return new WaitForSeconds(duration);
        mFadeInOutCallback();
        TweenAlpha.Begin(mFadeInOut, duration, 0.0f);
        yield return new WaitForSeconds(duration);
        mFadeInOut.SetActive(false);
    }

    /// <summary>
    /// Unlike the callback version, this pushes the scene only after the screen is clear again. It
    /// fades to black over 1 second and back over 1 second, hides the overlay and waits one more
    /// second, so pushScene runs about 3 seconds after the call.
    /// </summary>
    IEnumerator FadeInOutCoroutine(string scene_name)
    {
        float duration = 1.0f;

        mFadeInOut.SetActive(true);
        TweenAlpha.Begin(mFadeInOut, duration, 1.0f);
        yield return new WaitForSeconds(duration);
        TweenAlpha.Begin(mFadeInOut, duration, 0.0f);
        yield return new WaitForSeconds(duration);
        mFadeInOut.SetActive(false);
        yield return new WaitForSeconds(duration);
        SceneManager.Instance.pushScene(scene_name, null);
    }

    /// <summary>
    /// Same 3-second timing as FadeInOutCoroutine(string), but it ends with pushSceneForAdd instead
    /// of pushScene.
    /// </summary>
    IEnumerator FadeInOutAddCoroutine(string scene_name)
    {
        float duration = 1.0f;

        mFadeInOut.SetActive(true);
        TweenAlpha.Begin(mFadeInOut, duration, 1.0f);
        yield return new WaitForSeconds(duration);
        TweenAlpha.Begin(mFadeInOut, duration, 0.0f);
        yield return new WaitForSeconds(duration);
        mFadeInOut.SetActive(false);
        yield return new WaitForSeconds(duration);
        SceneManager.Instance.pushSceneForAdd(scene_name, null);
    }

    //--- Download
    public GameObject Popup_DownMent;
    /// <summary>
    /// Controls whether repeatDot keeps cycling the label; settingDownload sets it true when the
    /// first download starts.
    /// </summary>
    public bool isActionDownload;
    /// <summary>
    /// Index of the next label that repeatDot shows. It is kept in a field because each repeatDot
    /// run is a new coroutine.
    /// </summary>
    int mRepeat;

    /// <summary>
    /// Branches on the saved download flag. On the first download it attaches the progress,
    /// completion and failure callbacks, starts the dot animation and requests the four bundles.
    /// Once the flag is saved it clears those callbacks so no popup UI is touched, unloads the
    /// manager's pool and requests the same four bundles again with no progress display.
    /// </summary>
    public void settingDownload()
    {
        if (UserInfoManager.instance().getSaveDownload() == false)
        {
            AssetBundleManager.Instance.downloadProgress = onDownLoadProgress;
            AssetBundleManager.Instance.downloadComplete = onDownLoadComplete;
            AssetBundleManager.Instance.downloadFailed = onDownLoadFailed;

            string[] assetArray = { "prologue", "character", "dream_illust", "crash" };
            string[] assetPath = new string[assetArray.Length];
            for (int i = 0; i < assetArray.Length; i++)
            {
                // Each path is the fixed base location followed by the bundle name, giving four
                // paths in the order of assetArray.
                assetPath[i] = string.Format("{0}{1}", "https://cdn.example/Whokilledher/Android/", assetArray[i]);
            }

            isActionDownload = true;
            StartCoroutine(repeatDot());
            StartCoroutine(AssetBundleManager.Instance.assetBundleRequestArray(assetPath, 1));
        }
        else
        {
            AssetBundleManager.Instance.downloadProgress = null;
            AssetBundleManager.Instance.downloadComplete = null;
            AssetBundleManager.Instance.downloadFailed = null;
            AssetBundleManager.Instance.unloadPool();
            string[] assetArray = { "prologue", "character", "dream_illust", "crash" };
            string[] assetPath = new string[assetArray.Length];
            for (int i = 0; i < assetArray.Length; i++)
            {
                assetPath[i] = string.Format("{0}{1}", "https://cdn.example/Whokilledher/Android/", assetArray[i]);
            }

            StartCoroutine(AssetBundleManager.Instance.assetBundleRequestArray(assetPath, 1));
        }
    }

    /// <summary>
    /// Each run waits one second, shows the next of five labels and starts a fresh copy of itself,
    /// so while isActionDownload is true the text steps through zero to four trailing dots once per
    /// second. Traced: with mRepeat at 4 it shows text[4] and moves to 5; the next run takes the
    /// else branch, resets to 0, shows text[0] and leaves mRepeat at 1.
    /// </summary>
    IEnumerator repeatDot()
    {
        string[] text = new string[5];        
        text[0] = "용의자 리스트 확보중";
        text[1] = "용의자 리스트 확보중.";
        text[2] = "용의자 리스트 확보중..";
        text[3] = "용의자 리스트 확보중...";
        text[4] = "용의자 리스트 확보중....";

        yield return new WaitForSeconds(1.0f);
        if (!isActionDownload)
        {
            StopCoroutine(repeatDot());
        }
        else
        {
            if (mRepeat < 5)
            {
                mLabel_Text.text = text[mRepeat];
                mRepeat += 1;
                StartCoroutine(repeatDot());
            }
            else
            {
                mRepeat = 0;
                mLabel_Text.text = text[mRepeat];
                mRepeat += 1;
                StartCoroutine(repeatDot());
            }
        }
    }

    /// <summary>
    /// Forwards its arguments unchanged to onDownProgress.
    /// </summary>
    void onDownLoadProgress(float f, int index, int totalSize)
    {
        onDownProgress(f, index, totalSize);
    }

    /// <summary>
    /// f is written to the progress bar, and the percent label is computed from the value read back
    /// from the bar, so f = 0.42 shows "42%". index and totalSize fill the count label, for example
    /// 2 and 4 give "2 / 4".
    /// </summary>
    void onDownProgress(float f, int index, int totalSize)
    {
        ProgressBar.GetComponent<UIProgressBar>().value = f;
        mLabelProgress.GetComponent<UILabel>().text = Mathf.RoundToInt(ProgressBar.GetComponent<UIProgressBar>().value * 100) + "%";
        mLabelCount.GetComponent<UILabel>().text = index + " / " + totalSize;
    }

    /// <summary>
    /// Saves the download flag, so the next settingDownload call takes the branch without progress
    /// display. It then shows a toast and closes the download popup.
    /// </summary>
    void onDownLoadComplete()
    {
        UserInfoManager.instance().setSaveDownload(true);
        BecomeAdPlugin.Instance.showToast("다운로드가 완료되었습니다.\n이제 사건의 진실을 찾아보십시오");
        Popup_Download_2.SetActive(false);
    }

    void onDownLoadFailed()
    {
    }

    public GameObject Label_Down;
    public GameObject Popup_Download_2;
    public GameObject Popup_Download_Btn;
    public GameObject ProgressBar;
    public GameObject mLabelProgress;
    public GameObject mLabelCount;
    public UILabel mLabel_Text;


    // Popup Menu
    public void onPopupMenu()
    {
        // Every instantiated popup follows the same steps: load the prefab from Resources, parent
        // it to this object, set its local scale to 1 and its local position to (1,1,1), then
        // activate and animate it. Assigning transform.parent keeps the world transform, which is
        // why the local values are set afterwards. Each call creates a new instance.
        GameMenu popup = (GameMenu)Instantiate(Resources.Load<GameMenu>("Prefab/Popup_GameMenu"));
        popup.transform.parent = this.transform;
        popup.transform.localScale = new Vector3(1f, 1f, 1f);
        popup.transform.localPosition = new Vector3(1f, 1f, 1f);
        popup.gameObject.SetActive(true);
        popup.popupAnimation();
    }

    public Popup_Note Popup_Note;
    public void onPopupNote()
    {
        // Popups held in fields, like this one, are existing objects that are only activated and
        // animated, so repeated calls reuse the same instance.
        Popup_Note.gameObject.SetActive(true);
        Popup_Note.popupAnimation();
    }

    public void onPopupNoteDetected()
    {
        Popup_Detected_Hint popup = (Popup_Detected_Hint)Instantiate(Resources.Load<Popup_Detected_Hint>("Prefab/Popup_Detected_Hint"));
        popup.transform.parent = this.transform;
        popup.transform.localScale = new Vector3(1f, 1f, 1f);
        popup.transform.localPosition = new Vector3(1f, 1f, 1f);
        popup.gameObject.SetActive(true);
        popup.popupAnimation();
    }

    public void onPopupNoteRense()
    {
        Popup_Detected_Rens popup = (Popup_Detected_Rens)Instantiate(Resources.Load<Popup_Detected_Rens>("Prefab/Popup_Detected_Rens"));
        popup.transform.parent = this.transform;
        popup.transform.localScale = new Vector3(1f, 1f, 1f);
        popup.transform.localPosition = new Vector3(1f, 1f, 1f);
        popup.gameObject.SetActive(true);
        popup.popupAnimation();
    }

    public void onPopupDetectedBuy()
    {
        // Returns without creating the popup once both saved note flags are true.
        if(UserInfoManager.instance().getSaveNoteDetected() && UserInfoManager.instance().getSaveNoteRens())
        {
            return;
        }
        Popup_Detec popup = (Popup_Detec)Instantiate(Resources.Load<Popup_Detec>("Prefab/Popup_Detec"));
        popup.transform.parent = this.transform;
        popup.transform.localScale = new Vector3(1f, 1f, 1f);
        popup.transform.localPosition = new Vector3(1f, 1f, 1f);
        popup.gameObject.SetActive(true);
        popup.popupAnimation();
    }

    public GameOver Popup_GameOver;
    public void onPopupGameOver()
    {
        Popup_GameOver.gameObject.SetActive(true);
        Popup_GameOver.popupAnimation();
    }

    public GameOver Popup_GameOver_2;
    public void onPopupGameOver_2()
    {
        Popup_GameOver_2.gameObject.SetActive(true);
        // Same GameOver type as Popup_GameOver, but a separate object that runs popupAnimation2.
        Popup_GameOver_2.popupAnimation2();
    }

    public PopupBox Popup_Back;
    public void onPopupBack(string text)
    {
        Popup_Back.gameObject.SetActive(true);
        // The text is passed straight to the popup's animation.
        Popup_Back.popupAnimation(text);
    }

    public void onPopupCoffe()
    {
        Popup_Coffee popup = (Popup_Coffee)Instantiate(Resources.Load<Popup_Coffee>("Prefab/Popup_Coffee"));
        popup.transform.parent = this.transform;
        popup.transform.localScale = new Vector3(1f, 1f, 1f);
        popup.transform.localPosition = new Vector3(1f, 1f, 1f);
        popup.gameObject.SetActive(true);
        popup.popupAnimation();
    }

    public Popup_Start Popup_Start;
    public void onPopupStart()
    {
        Popup_Start.gameObject.SetActive(true);
        Popup_Start.popupAnimationStart();
    }

    public Popup_Defalut_Start Popup_Defalut_Start;
    public void onPopupDefalutStart()
    {
        Popup_Defalut_Start.gameObject.SetActive(true);
        Popup_Defalut_Start.popupAnimationDefalutStart();
    }

 
    public void onPopupGoldEmpty()
    {
        Popup_GoldEmpty popup = (Popup_GoldEmpty)Instantiate(Resources.Load<Popup_GoldEmpty>("Prefab/Popup_Gold_Empty"));
        popup.transform.parent = this.transform;
        popup.transform.localScale = new Vector3(1f, 1f, 1f);
        popup.transform.localPosition = new Vector3(1f, 1f, 1f);
        popup.gameObject.SetActive(true);
        popup.popupAnimation();

        Debug.Log("뀨뀨 : " + popup.CCC(1,2));
    }

    public void onPopupVideo()
    {
        Popup_Video popup = (Popup_Video)Instantiate(Resources.Load<Popup_Video>("Prefab/Popup_Video"));
        popup.transform.parent = this.transform;
        popup.transform.localScale = new Vector3(1f, 1f, 1f);
        popup.transform.localPosition = new Vector3(1f, 1f, 1f);
        popup.gameObject.SetActive(true);
        popup.popupAnimation();
    }

    public void onPopupGoldBuy()
    {
        GoldBuy popup = (GoldBuy)Instantiate(Resources.Load<GoldBuy>("Prefab/Popup_GoldBuy"));
        popup.transform.parent = this.transform;
        popup.transform.localScale = new Vector3(1f, 1f, 1f);
        popup.transform.localPosition = new Vector3(1f, 1f, 1f);
        popup.gameObject.SetActive(true);
        popup.popupAnimation();
    }

    public void onPopupEvent()
    {
        Popup_Event popup = (Popup_Event)Instantiate(Resources.Load<Popup_Event>("Prefab/Popup_Event"));
        popup.transform.parent = this.transform;
        popup.transform.localScale = new Vector3(1f, 1f, 1f);
        popup.transform.localPosition = new Vector3(1f, 1f, 1f);
        popup.gameObject.SetActive(true);
        popup.popupAnimation();
    }

    public void popupCounponReward()
    {
        Popup_Coupon_Reward popup = (Popup_Coupon_Reward)Instantiate(Resources.Load<Popup_Coupon_Reward>("Prefab/Popup_Coupon_Reward"));
        popup.transform.parent = this.transform;
        popup.transform.localScale = new Vector3(1f, 1f, 1f);
        popup.transform.localPosition = new Vector3(1f, 1f, 1f);
        popup.gameObject.SetActive(true);
        popup.popupAnimation();
    }

    /// <summary>
    /// Resets the progress UI to zero before the popup opens; "0 / 4" matches the four bundles that
    /// settingDownload requests. Popup_Download_Btn is shown so that onClickDownOk can start the
    /// download.
    /// </summary>
    public void onPopupDownload()
    {
        ProgressBar.GetComponent<UIProgressBar>().value = 0f;
        mLabelProgress.GetComponent<UILabel>().text = "0%";
        mLabelCount.GetComponent<UILabel>().text = "0 / 4";
        Popup_Download_2.SetActive(true);
        Popup_Download_Btn.SetActive(true);
    }

    public void onPopupYellow()
    {
        Popup_Yellow popup = (Popup_Yellow)Instantiate(Resources.Load<Popup_Yellow>("Prefab/Popup_Yellow"));
        popup.transform.parent = this.transform;
        popup.transform.localScale = new Vector3(1f, 1f, 1f);
        popup.transform.localPosition = new Vector3(1f, 1f, 1f);
        popup.gameObject.SetActive(true);
        popup.popupAnimation();
    }

    public void onPopupReview()
    {
        // Returns without creating a popup once the saved review flag is true.
        if (UserInfoManager.instance().getSaveReview())
        {
            return;
        }
        Popup_Review popup = (Popup_Review)Instantiate(Resources.Load<Popup_Review>("Prefab/Popup_Review"));
        popup.transform.parent = this.transform;
        popup.transform.localScale = new Vector3(1f, 1f, 1f);
        popup.transform.localPosition = new Vector3(1f, 1f, 1f);
        popup.gameObject.SetActive(true);
        popup.popupAnimation();
    }

    public Popup_All_Item Popup_All_Item;
    public void onPopupAllITem()
    {
        Popup_All_Item.gameObject.SetActive(true);
        Popup_All_Item.popupAnimation("모든 아이템을 입수하였습니다.\n\n기숙사로 이동할 수 있습니다.");
    }

    public void onPopupMoveOfferwall()
    {
        Popup_Move_Offewall popup = (Popup_Move_Offewall)Instantiate(Resources.Load<Popup_Move_Offewall>("Prefab/Popup_Move_Offewall"));
        popup.transform.parent = this.transform;
        popup.transform.localScale = new Vector3(1f, 1f, 1f);
        popup.transform.localPosition = new Vector3(1f, 1f, 1f);
        popup.gameObject.SetActive(true);
        popup.popupAnimation();
    }

    public void onClickDownOk()
    {
        // The button is hidden before the download starts, so it cannot start a second download.
        Popup_Download_Btn.SetActive(false);
        settingDownload();
    }

    public override void addLayer(Layer layer)
    {
        base.addLayer(layer);
    }

    public override void removeLayer(Layer layer)
    {
        // The base removal runs first, so getLayerCount already excludes the removed layer.
        base.removeLayer(layer);

        if (getLayerCount() <= 0)
        {
        }
    }

    // 스토리 타입
    public void setStoryType(string story_type)
    {
        // Writes the static field, so every Base reports the same story type afterwards.
        TYPE_STORY = story_type;
        Debug.Log("베이스에서 TYPE_STORY : " + TYPE_STORY);
    }    

    public string getStoryType()
    {
        return TYPE_STORY;
    }

    //--- EndScene 인덱스
    public void setEndingIndex(int ending_index)
    {
        // Writes the static field, so getEndingIndex on any Base returns this value.
        TYPE_ENDING_INDEX = ending_index;
        Debug.Log("베이스에서 TYPE_ENDING_INDEX : " + TYPE_ENDING_INDEX);
    }

    public int getEndingIndex()
    {
        return TYPE_ENDING_INDEX;
    }

    //--- 배경음악 재생 뮤트처리
    public void setSoundPlayBgm(string bgm)
    {
        // The music starts, and is recorded as current, only when the saved sound flag is false.
        // Otherwise CURRENT_BGM keeps its previous value.
        if (UserInfoManager.instance().getSaveSoundOnOff() == false)
        {
            AudioController.PlayMusic(bgm);
            setCurrentBgm(bgm);
        }
    }

    //--- 현재 배경음악 저장
    public void setCurrentBgm(string bgm)
    {
        CURRENT_BGM = bgm;
    }

    //--- 현재 배경음 setCurrentBgm에서 저장된 걸 가지고 오겠습니다.
    public string getCurrentBgm()
    {
        // When nothing has been recorded, the value falls back to "b_main" and stores it, so later
        // calls skip this branch.
        if (CURRENT_BGM.Equals(""))
        {
            CURRENT_BGM = "b_main";
        }
        return CURRENT_BGM;
    }

    // seSound
    public void setSoundPlaySE(string se)
    {
        // Applies the same saved-flag test as setSoundPlayBgm, using the SE flag instead.
        if (UserInfoManager.instance().getSaveSEOnOff() == false)
        {
            AudioController.Play(se);
        }
    }

    // Vibe
    public void setSoundVibe()
    {
        // Vibrates only when the saved vibe flag is false.
        if (UserInfoManager.instance().getSaveVibeOnOff() == false)
        {
            Handheld.Vibrate();
        }
    }

    // MiddleAdver
    public void onMiddleAD()
    {
        // Requests the mid ad only when the saved ad-hide flag is false.
        if (!UserInfoManager.instance().getSaveADHide())
        {
            BC21ADLib.ReqADMid(BC21ADLib.AniType.none);
        }
    }

    // 오디오 클립 추가 함수
    public void setAudioClip(string categoryName, string audioClipName)
    {
        // Registers a clip from the loaded asset bundles into a named audio category at run time.
        // Nothing happens when no AudioClip of that name is found, and a name already present in
        // the category is not added a second time.
        AudioClip audioClip = findAudioClip(audioClipName);
        if (audioClip != null)
        {
            AudioCategory category = AudioController.GetCategory(categoryName);
            if (findSoundName(category, audioClipName) == false)
            {
                addAudioClip(audioClip, category);
            }
        }
    }

    /// <summary>
    /// Scans the category's items in order and returns true on the first exact, case-sensitive name
    /// match, or false after checking all of them.
    /// </summary>
    private bool findSoundName(AudioCategory category, string audioClipName)
    {
        for (int i = 0; i < category.AudioItems.Length; i++)
        {
            if (category.AudioItems[i].Name.Equals(audioClipName))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Wraps the clip in an item that is named after the clip and has exactly one sub-item. Items
    /// added to the category named "Bgm" loop that sub-item; other categories keep the default loop
    /// mode.
    /// </summary>
    private void addAudioClip(AudioClip audioClip, AudioCategory category)
    {
        AudioItem audioItem = new AudioItem();
        audioItem.Name = audioClip.name;
        if ("Bgm".Equals(category.Name))
        {
            audioItem.Loop = AudioItem.LoopMode.LoopSubitem;
        }
        audioItem.subItems = new AudioSubItem[1];
        AudioSubItem audioSubItem = new AudioSubItem();
        audioSubItem.Clip = audioClip;
        audioItem.subItems[0] = audioSubItem;
        AudioController.AddToCategory(category, audioItem);
    }

    public AudioClip findAudioClip(string audioClipName)
    {
        // The as cast yields null when getObject returns null or something other than an
        // AudioClip, and setAudioClip treats that null as nothing to add.
        AudioClip audioClipObj = Singleton<AssetBundleManager>.Instance.getObject(audioClipName, typeof(AudioClip)) as AudioClip;
        return audioClipObj;
    }

    /// <summary>
    /// Sends an analytics retention event whose label includes the given day.
    /// </summary>
    public void adbrixCoffeeItem(int day)
    {
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("1회차 Day" + day + " 캔커피");
    }

    /// <summary>
    /// index 1 to 5 picks one of five item labels for a second-play event. index 0 sends the day-0
    /// coffee label instead, and tText[0] is never read. An index outside 0 to 5 throws
    /// IndexOutOfRangeException.
    /// </summary>
    public void adbrixItem(int index)
    {
        string[] tText = new string[6];
        tText[0] = "";
        tText[1] = "마스터키";
        tText[2] = "돋보기";
        tText[3] = "손전등";
        tText[4] = "USB";
        tText[5] = "절단기";
        if (index == 0)
        {
            IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("1회차 Day" + index + " 캔커피");
        }
        else
        {
            IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("2회차_" + tText[index]);
        }
    }

    /// <summary>
    /// Only saved days 4 and 8 send an event; every other day sends nothing.
    /// </summary>
    public void adbrixDayEndInapp()
    {
        if (UserInfoManager.instance().getSaveDay() == 4)
        {
            IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("1회차 Day4 스토리진행아이템");
        }
        if (UserInfoManager.instance().getSaveDay() == 8)
        {
            IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("1회차 Day8 스토리진행아이템");
        }
    }

    public void adbrixGameOver()
    {
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("게임오버_이어하기");
    }

    /// <summary>
    /// index must be 0 to 8, one value per label; any other value throws IndexOutOfRangeException.
    /// </summary>
    public void adbrixBehind(int index)
    {
        string[] adText = new string[9];
        adText[0] = "비하인드_최여름";
        adText[1] = "비하인드_안세훈";
        adText[2] = "비하인드_신지완";
        adText[3] = "비하인드_하준수";
        adText[4] = "비하인드_나해경";
        adText[5] = "비하인드_임세아";
        adText[6] = "비하인드_송가온";
        adText[7] = "비하인드_소해슬";
        adText[8] = "비하인드_박다인";
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention(adText[index]);
    }

    /// <summary>
    /// play 0 and play 1 each send their own tutorial-complete label; any other value sends
    /// nothing.
    /// </summary>
    public void adbrixTiming_Tutorial(int play)
    {
        if (play == 0)
        {
            IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("1회차 튜토리얼 완료");
        }
        if (play == 1)
        {
            IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("2회차 튜토리얼 완료");
        }
    }

    /// <summary>
    /// Reports day completion only on selected days: play 0 on days 0, 3, 4, 7 and 8, and play 1 on
    /// days 0, 4 and 8. The label counts plays from 1, so play 1 with day 4 gives "2 회차 Day_4 완료".
    /// Other play values send nothing.
    /// </summary>
    public void adbrixTiming_Day(int play, int day)
    {
        if (play == 0)
        {
            if (day == 0 || day == 3 || day == 4 || day == 7 || day == 8)
            {
                string adbrix_day = string.Format("{0} 회차 Day_{1} 완료", play + 1, day);
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience(adbrix_day);
            }
        }
        if (play == 1)
        {
            if (day == 0 || day == 4 || day == 8)
            {
                string adbrix_day = string.Format("{0} 회차 Day_{1} 완료", play + 1, day);
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience(adbrix_day);
            }
        }
    }

    /// <summary>
    /// Only ending index 0 sends an event.
    /// </summary>
    public void adbrixTiming_FirEnd(int ending_index)
    {
        if (ending_index == 0)
        {
            IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("1회차 엔딩 완료");
        }
    }

    /// <summary>
    /// Sends the event only when the saved play count is 1.
    /// </summary>
    public void adbrixTiming_SecInfer()
    {
        if (UserInfoManager.instance().getSavePlay() == 1)
        {
            IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("2회차 추리씬 완료");
        }
    }
}
