/*
 * Shows a popup that downloads asset bundles and reports progress. popupAnimation resets the bar
 * to 0% and the count to "0 / 3", and shows the message panel. onClickDownload hides that panel
 * and calls settingDownload, which puts this popup's callbacks on the shared AssetBundleManager
 * singleton and starts the bundle request coroutine. On completion the saved download flag is set,
 * a toast is shown and the popup is destroyed.
 */
using UnityEngine;
using System.Collections;

public class Popup_Download : Layer {

    public GameObject mSpriteBg;

    public GameObject ProgressBar;
    public GameObject mLabelProgress;
    public GameObject mLabelCount;

    public UILabel mLabel_Text; 
    public GameObject Popup_DownMent;

    public delegate void onPopupBoxOK();
    public onPopupBoxOK delegateOK
    {
        set;
        get;
    }
    public delegate void onPopupBoxCancel();
    public onPopupBoxCancel delegateCancel
    {
        set;
        get;
    }

    /// <summary>
    /// True only on the first-download path of settingDownload until onDownLoadComplete runs;
    /// repeatDot stops rescheduling itself once it is false.
    /// </summary>
    bool isActionDownload = false;

    int mRepeat = 0;

    void Awake()
    {
        isStatic = true;
    }

    void Update()
    {
        if (isActionDownload)
        {
            return;
        }
    }

    void Start()
    {

    }

    public void onPopupInEnd()
    {

    }

    /// <summary>
    /// Animation end handler for onOK: hides the popup, invokes delegateOK, then clears both
    /// delegates so neither fires on a later close.
    /// </summary>
    public void onPoppupOutEndOK()
    {
        this.gameObject.SetActive(false);
        if (delegateOK != null)
        {
            delegateOK();
        }

        delegateOK = null;
        delegateCancel = null;
    }
    public void onPoppupOutEndCancel()
    {
        this.gameObject.SetActive(false);

        if (delegateCancel != null)
        {
            delegateCancel();
        }

        delegateOK = null;
        delegateCancel = null;
    }


    public void popupAnimation()
    {

        AnimationUtil.PopupAlphaIn(mSpriteBg.gameObject, onPopupInEnd);

        this.gameObject.SetActive(true);
        Popup_DownMent.SetActive(true);
        ProgressBar.GetComponent<UIProgressBar>().value = 0.0f;
        mLabelProgress.GetComponent<UILabel>().text = "0%";
        mLabelCount.GetComponent<UILabel>().text = "0 / 3";
       

    }

    public void onOK()
    {
        AnimationUtil.PopupScaleOut(mSpriteBg.gameObject, onPoppupOutEndOK);
    }

    /// <summary>
    /// Destroys the popup at once, with no out animation and without calling either delegate;
    /// onEndLayer and onClickOfferwall share this path.
    /// </summary>
    public void onCancel()
    {
        Destroy(this.gameObject);
    }
    public override void onEndLayer()
    {
        onCancel();
    }

    public void onClickOfferwall()
    {
        onCancel();
    }

    /// <summary>
    /// Not yet saved: progress, completion and failure callbacks are hooked, and three bundles are
    /// requested with the dot animation running. Already saved: the pool is unloaded, only
    /// completion is hooked, and four bundles including "prologue" are requested, so completion
    /// still destroys the popup.
    /// </summary>
    public void settingDownload()
    {
        if (UserInfoManager.instance().getSaveDownload() == false)
        {

            isActionDownload = true;
            Singleton<AssetBundleManager>.Instance.downloadProgress = onDownLoadProgress;
            Singleton<AssetBundleManager>.Instance.downloadComplete = onDownLoadComplete;
            Singleton<AssetBundleManager>.Instance.downloadFailed = onDownLoadFailed;

			string[] strResourcesCache_LocalAndroid = new string[]
			{
                    "character",
                    "dream_illust",
                    "crash"
			};

			string[] arrayURL = new string[strResourcesCache_LocalAndroid.Length];

			for (int i = 0; i < strResourcesCache_LocalAndroid.Length; i++)
				arrayURL [i] = string.Format ("{0}{1}", "https://cdn.example/Whokilledher/Android/", strResourcesCache_LocalAndroid [i]);

			StartCoroutine (repeatDot ());
			StartCoroutine (Singleton<AssetBundleManager>.Instance.assetBundleRequestArray (arrayURL, 1));

        }
        else
        {
			Singleton<AssetBundleManager>.Instance.downloadProgress = null;
			Singleton<AssetBundleManager>.Instance.downloadComplete = onDownLoadComplete;
			Singleton<AssetBundleManager>.Instance.downloadFailed = null;

			Singleton<AssetBundleManager>.Instance.unloadPool();

			string[] strResourcesCache_LocalAndroid = new string[]
			{
				"prologue",
				"character",
				"dream_illust",
				"crash"
			};

			string[] arrayURL = new string[strResourcesCache_LocalAndroid.Length];

			for (int i = 0; i < strResourcesCache_LocalAndroid.Length; i++)
				arrayURL [i] = string.Format ("{0}{1}", "https://cdn.example/Whokilledher/Android/", strResourcesCache_LocalAndroid [i]);

			StartCoroutine (Singleton<AssetBundleManager>.Instance.assetBundleRequestArray (arrayURL, 1));
        }
    }
	
	/// <summary>
	/// Each run waits one second, shows text[mRepeat] and starts a fresh run. After text[4],
	/// mRepeat is 5, so the next run resets it to 0 and shows text[0]. Once isActionDownload is
	/// false, no new run starts and the cycle ends.
	/// </summary>
	IEnumerator repeatDot()
    {
		string[] text = new string[]{ "용의자 리스트 확보중","용의자 리스트 확보중.","용의자 리스트 확보중..", "용의자 리스트 확보중...", "용의자 리스트 확보중...." };
            yield return new WaitForSeconds(1.0f);

		if (isActionDownload == false)
	{
		StopCoroutine(repeatDot());
	} 
	else if (mRepeat < 5)
	{
	        mLabel_Text.text = text[mRepeat];
			mRepeat++;
			StartCoroutine(repeatDot());
	} 
	else if (mRepeat >= 5)
	{
		mRepeat = 0;
	        mLabel_Text.text = text[mRepeat];
			mRepeat++;
			StartCoroutine(repeatDot());
	}
	}	

    void onDownLoadProgress(float f, int index, int totalSize)
    {
        onDownProgress(f, index, totalSize);
    }

	/// <summary>
	/// Persisting the flag makes a later settingDownload take the already-downloaded branch.
	/// </summary>
	void onDownLoadComplete() 
	{
		Debug.Log("다운로드 완료");

        UserInfoManager.instance().setSaveDownload(true);



        BecomeAdPlugin.Instance.showToast("다운로드가 완료되었습니다.\n이제 사건의 진실을 찾아보십시오");
        isActionDownload = false;
        onCancel();

    }

	/// <summary>
	/// Only shows a toast: isActionDownload stays true, so the dots keep cycling and the popup
	/// stays open.
	/// </summary>
	void onDownLoadFailed()
	{
        BecomeAdPlugin.Instance.showToast("인터넷 및 Wifi연결을 확인해 주세요.");
    }

	/// <summary>
	/// f drives the bar and a rounded percent, e.g. 0.456 gives 46%; index and totalSize form text
	/// such as "2 / 3".
	/// </summary>
	void onDownProgress(float f, int index, int totalSize)
	{
        ProgressBar.GetComponent<UIProgressBar>().value = f;
        mLabelProgress.GetComponent<UILabel>().text = Mathf.RoundToInt(ProgressBar.GetComponent<UIProgressBar>().value * 100) + "%";
        mLabelCount.GetComponent<UILabel>().text = index + " / " + totalSize;
    }
    public void onClickDownload()
    {
        Popup_DownMent.SetActive(false);
        settingDownload();
    }
}
