/*
 * Shows cross-promotion ads in a Unity canvas: a full-screen front ad, a mid popup, an alert
 * dialog, a scrolling icon list, an in-game icon and an exit panel. Each static Req* entry point
 * first checks the ad plugin's ad-free and enabled flags. RequestADInfo then checks plugin init,
 * GetADInfo reads candidate codes from the plugin, posts them to the ad server and parses the
 * reply into ADInfo records, and UpdateUI skins the panel, loads images through a file cache and
 * shows it. All static members go through the one instance set in Awake, so the component must be
 * awake before any call. The orientation value doubles as a 0/1 index into the per-orientation
 * arrays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BecomeAd.Json;
using UnityEngine;
using UnityEngine.UI;

public class BC21ADLib : MonoBehaviour
{
    /// <summary>
    /// GetADInfo posts a form with code, appCode and type fields here, and the JSON reply must
    /// carry a "data" array.
    /// </summary>
    private  const string url = "http://uniad.becomead.com/becomeAD/init/excuteGetADList.ctv";
    /// <summary>
    /// Batch size for UpdateIconADList: each call adds entries until the index reaches the next
    /// multiple of this value.
    /// </summary>
    private const int addListCnt = 12; // 光告リスト追加時に作成する数

    /// <summary>
    /// Init sets its referenceResolution, and Cs exposes it to other classes.
    /// </summary>
    public CanvasScaler cs;

    /// <summary>
    /// UpdateUI shows these panels. icon[0] is the icon list panel and icon[1] the in-game icon;
    /// end holds one panel per orientation, indexed by (int)orientation.
    /// </summary>
    public GameObject front, mid, alert;
    public GameObject[] icon, end;

	// 画像オブジェクト 
    public Image[] midImage, alertImage, iconImage, endPortImage, endLandImage;
    public Text[] textAlert;
    public RawImage[] endGraphicImage;

    public GameObject iconADPrefab;
    public Transform iconParent;
    public Transform[] endParent;

    /// <summary>
    /// 使用する領域
    /// </summary>
    public enum Domain
    {
        _21G,
        _7DAY,
        _0BACK,
    }

    /// <summary>
    /// Selects the Resources folder that sprites are loaded from, through domainResPath.
    /// </summary>
    public static Domain domain;

    /// <summary>
    /// 表示状態
    /// </summary>
    public enum Orientation
    {
        portrait,
        landscape,
    }

    /// <summary>
    /// Cast to int (0 for portrait, 1 for landscape) to index end, endParent, endGraphicImage and
    /// the front/mid image list.
    /// </summary>
    public static Orientation orientation;

    /// <summary>
    /// 광고 팁
    /// </summary>
    public enum ADType
    {
        front,
        mid,
        alert,
        icon,
        ingame,
        end,
    }

    /// <summary>
    /// Holds the last type passed to RequestADInfo; it is set before the request finishes, so
    /// AdType can name an ad that is still loading.
    /// </summary>
    private ADType adType;

    /// <summary>
    /// 광고 데이터
    /// </summary>
    [Serializable]
    private class ADInfo
    {
        public int idx;
        public ADType type;
        public string code;
        public string pkgName;
        public string urlSchemes;
        public string imageURL;
        public string link;
        public string name;
        public string content;
        public string graphicImageURL;

        public ADInfo()
        {
            
        }

        /// <summary>
        /// The content string arrives with literal backslash-r-backslash-n sequences, which are
        /// turned into real newlines for the alert text.
        /// </summary>
        public ADInfo(int idx, ADType type, string code, string pkgName, string urlSchemes, string imageURL, string link, string name = null, string content = null, string graphicImageURL = null)
        {
            this.idx = idx;
            this.type = type;
            this.code = code;
            this.pkgName = pkgName;
            this.urlSchemes = urlSchemes;
            this.imageURL = imageURL;
            this.link = link;
            this.name = name;
            if (content != null)
            {
                this.content = content.Replace(@"\r\n", "\n");
            }
            this.graphicImageURL = graphicImageURL;
        }
    }
	
    /// <summary>
    /// Shared by front and mid, so a mid reply replaces the front record and OpenURLFrtMd opens
    /// whichever loaded last.
    /// </summary>
    private ADInfo adInfoFrtMd;
    private ADInfo adInfoAlert;
    /// <summary>
    /// Icon, in-game and end replies all fill this array, and the latest reply replaces it;
    /// UpdateIconADList(Vector2) chooses which list to extend from adInfo[0].type.
    /// </summary>
    private ADInfo[] adInfo;
    private Vector2 ingameADPos;

    /// <summary>
    /// Names sent as the request "type". The first three match ADType front, mid and alert by
    /// value, and every later ADType maps to AppsCPM.
    /// </summary>
    enum CPMType
    {
        CPM,
        LiveCPM,
        AlertCPM,
        AppsCPM
    }

    /// <summary>
    /// Matched to ADType by value when a click is reported: front C, mid L, alert AL, icon M,
    /// ingame A, end O.
    /// </summary>
    enum STType
    {
        C,
        L,
        AL,
        M,
        A,
        O
    }

    /// <summary>
    /// True while UpdateIconADList(Transform) adds a batch, which stops the scroll-driven overload
    /// from starting a second batch at the same time.
    /// </summary>
    private bool isLodingList;
    /// <summary>
    /// Set by _ReqADAlert and never cleared in this class, so once the alert path has run,
    /// ReqADFront returns early for the rest of the session.
    /// </summary>
    private bool isClosedADFront;

    public static ADType AdType
    {
        get { return instance.adType; }
    }

    public static bool IsClosedADFront
    {
        get { return instance.isClosedADFront; }
    }

    public static bool IsActiveADMid
    {
        get { 
              return instance.mid.activeSelf;
              
	    }
    }

    public static CanvasScaler Cs
    {
        get { return instance.cs; }
        set { instance.cs = value;}
    }

    [Obsolete("Use 'BecomeAdPlugin.Instance.getAdFree()' instead")]
    public static bool IsADFree
    {
        get {
            // The flag is stored as "True"/"False" text; a missing key parses as false.
            return bool.Parse(PlayerPrefs.GetString("ADFree", bool.FalseString));
        }
    }
	
    [Obsolete("Use 'BecomeAdPlugin.Instance.setAdFree()' instead")]
    public static void SetADFree()
    {
        PlayerPrefs.SetString("ADFree", bool.TrueString);
        // Also hides both icon panels and the banner, so ads disappear at once.
        HideADIcon();
        
        BecomeAdPlugin.Instance.hideBanner();
    }
    
    private string cachePath
    {
        // The trailing slash lets callers append a bare file name.
        get { return Application.temporaryCachePath + "/"; }
    }

    private string domainResPath
    {
        get { return "BC21ADLib/" + domain; }
    }

    private static BC21ADLib instance { get; set; }

    private void Awake()
    {
        // Every static member reads instance, so this must run before any static call. The parent
        // object is kept across scene loads so the panels survive them.
        instance = this;
        DontDestroyOnLoad(transform.parent);
    }

    /// <summary>
    /// initialize
    /// </summary>
    /// <param name="domain"></param>
    /// <param name="orientation"></param>
    /// <param name="screenResolution"></param>
    public static void Init(Domain domain, Orientation orientation, Vector2 screenResolution)
    {
        BC21ADLib.domain = domain;
        BC21ADLib.orientation = orientation;
        instance.cs.referenceResolution = screenResolution;

    }
	
    public delegate void Del();
 
    /// <summary>
    /// 전면 광고 표시하기.
    /// closeDelegate parameter는 광고를 닫을 때 실행 되어야 할 방법을 입력하는 공간입니다.
    /// </summary>
    public static void ReqADFront(Del closeDelegate)
    {
        // Returns early when the game is ad-free, when the plugin reports the service off, or once
        // the front ad has been closed.
        if (BecomeAdPlugin.Instance.getAdFree())
        {
            return;
        }

        if (!BecomeAdPlugin.Instance.isUseBecomeAd())
            return;
        
        if (IsClosedADFront)
        {
            return;
        }

        instance.StartCoroutine(instance.RequestADInfo(ADType.front));
        // _CloseADFront calls this delegate only after the ad has been shown and closed, so
        // setting it after starting the request is still in time.
        instance.ADFrontDel = closeDelegate;
	}

    public static void ReqADMid(AniType type = AniType.none)
    {
        if (BecomeAdPlugin.Instance.getAdFree())
        {
            return;
        }

        if (!BecomeAdPlugin.Instance.isUseBecomeAd())
            return;
        
        instance.StartCoroutine(instance.RequestADInfo(ADType.mid));
        // UpdateUI reads this after the image download, so assigning it after starting the
        // coroutine still takes effect.
        instance.aniType = type;
	}

	public static void ReqADIcon(bool serverRequest = true)
    {
        if (BecomeAdPlugin.Instance.getAdFree())
        {
            return;
        }
        if (!BecomeAdPlugin.Instance.isUseBecomeAd())
            return;
        
        // With serverRequest false, the panel is only reskinned and shown again with its current
        // entries; no request is made.
        if (serverRequest)
	    {
            instance.StartCoroutine(instance.RequestADInfo(ADType.icon));
	    }

        instance.SetDomainUI(ADType.icon);
        if (serverRequest)
        {
            // Existing entries are cleared at once; new ones are added when the reply reaches
            // IconADList.
            instance.DestroyChildren(instance.iconParent);
        }
        instance.icon[0].SetActive(true);
        // Sets the panel's world y to 50 dp converted to pixels and keeps its x.
        instance.iconImage[0].transform.position = new Vector2(instance.iconImage[0].transform.position.x, BecomeAdPlugin.Instance.dpToPixel(50));
    }

    public static void ReqADIngameIcon(Vector2 pos)
    {
        if (BecomeAdPlugin.Instance.getAdFree())
        {
            return;
        }

        if (!BecomeAdPlugin.Instance.isUseBecomeAd())
            return;
        
        instance.StartCoroutine(instance.RequestADInfo(ADType.ingame));
        instance.ingameADPos = pos;
	}

    private IEnumerator RequestADInfo(ADType type)
    {
        // Requests made before the plugin finished initializing are dropped without a message.
        if (!BecomeAdPlugin.Instance.isInitSuccess)
        {
            yield break;
        }
        adType = type;
        yield return StartCoroutine(GetADInfo(type));
    }

    public static void ReqADEnd()
    {
        if (BecomeAdPlugin.Instance.getAdFree())
        {
            return;
        }

        if (!BecomeAdPlugin.Instance.isUseBecomeAd())
            return;
        
        // Works as a toggle: a call while the panel for the current orientation is open presses
        // its cancel button instead.
        if (instance.end[(int) orientation].activeSelf)
        {
            instance.CloseADEnd();
            return;
        }
                    
        instance.StartCoroutine(instance.RequestADInfo(ADType.end));

        // The panel opens before the reply arrives, with the old graphic and entries cleared, and
        // UICamera input turned off.
        instance.SetDomainUI(ADType.end);
        instance.endGraphicImage[(int) orientation].texture = null;
        instance.DestroyChildren(instance.endParent[(int) orientation]);
        instance.end[(int) orientation].SetActive(true);
        instance.NGUIUICameraInput(false);
        
        BecomeAdPlugin.Instance.hideBanner();
	}

	public static void HideADIcon()
	{
		instance.icon[0].SetActive(false);
        instance.icon[1].SetActive(false);
	}

    private IEnumerator CachingADImg(string url, RawImage ri)
    {
	    yield return null;

	    // The cache key is the last '/' segment, e.g. a URL ending in "img/ad01.png" gives
	    // "ad01.png", so two URLs with the same last segment share one cached file.
	    var s = url.Split('/');
        var fileName = Path.GetFileName(s[s.Length - 1]);
        var cacheable = IsCacheFileName(fileName);

        

        // A cached file is read without any request. Otherwise the image is downloaded and written
        // to the cache, but only if the name passed IsCacheFileName.
        if (cacheable && File.Exists(cachePath + fileName))
        {
            ri.texture = GetTexture(fileName);
        }
        else
        {
            var www = new WWW(url);
            yield return www;

            // A non-200 STATUS header is only logged; the condition below is what keeps the
            // texture unassigned.
            if (www.responseHeaders.ContainsKey("STATUS") && !www.responseHeaders["STATUS"].Contains("200"))
            {
                print("STATUS=" + www.responseHeaders["STATUS"]);
                // リクエストエラー
            }

            // The texture is set only when there is no error, a texture exists and the STATUS
            // header contains 200.
            if (www.error == null && www.texture != null && www.responseHeaders.Count > 0 && www.responseHeaders["STATUS"].Contains("200"))
            {
                ri.texture = www.texture;
                if (cacheable)
                {
                    SaveFile(www.texture, fileName);
                }
            }
            www.Dispose();
        }
	}

    private bool IsCacheFileName(string fileName)
    {
        // Rejects names that are empty, "." or "..", or that contain characters not allowed in
        // file names.
        if (string.IsNullOrEmpty(fileName) || fileName == "." || fileName == ".." || fileName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
        {
            return false;
        }
        // Resolves the combined path and requires it to stay under the cache folder root, so the
        // name cannot point outside that folder.
        var root = Path.GetFullPath(cachePath);
        return Path.GetFullPath(cachePath + fileName).StartsWith(root, StringComparison.Ordinal);
    }

    private IEnumerator GetADInfo(ADType type)
    {
        // Reads a JSON list of candidate codes from the plugin, sends the chosen codes, and turns
        // the reply's data array into ADInfo records before starting UpdateUI. An empty list or a
        // network error ends the request with nothing shown; only front has a fallback, which
        // shows the alert and the main banner instead.
        JSONObject json = null;
        string code = null;
	    switch (type)
	    {
            case ADType.front:
                json = new JSONObject(BecomeAdPlugin.Instance.getCPMData());
	        
                if (json == null || json.list == null)
                {
                    ReqADAlert();
                    BecomeAdPlugin.Instance.showBannerMain (true, false);
                    yield break;
                }
	        
                // Front, mid and alert each send one code, chosen in rotation by GetADCode.
                code = GetADCode(type, json);
	            break;

	        case ADType.mid:
                json = new JSONObject(BecomeAdPlugin.Instance.getLiveCPMData());

                if (json == null || json.list == null)
                    yield break;
	        
                code = GetADCode(type, json);
	            break;
            
	        case ADType.alert:
                json = new JSONObject(BecomeAdPlugin.Instance.getAlertData());
            
	            if (json == null || json.list == null)
	                yield break;
                
                code = GetADCode(type, json);
                break;

            case ADType.icon:
                json = new JSONObject(BecomeAdPlugin.Instance.getAppsData());
            
                if (json == null || json.list == null)
                    yield break;
            
                // Icon and end send every code, joined with commas.
                code = CreateCodeArray(json);
	            break;
            
	        case ADType.ingame:
                json = new JSONObject(BecomeAdPlugin.Instance.getAppsData());
                
                if (json == null || json.list == null)
                    yield break;
	            // Random.Range with int arguments excludes the upper bound, so this picks an index
	            // from 0 to Count-1.
	            code = json[UnityEngine.Random.Range(0, json.Count)].str;
	            break;

	        case ADType.end:
                json = new JSONObject(BecomeAdPlugin.Instance.getAppsData());
            
                if (json == null || json.list == null)
                    yield break;
                code = CreateCodeArray(json);
	            break;
	    }

        var form = new WWWForm();
        form.AddField("code", code);
        form.AddField("appCode", BecomeAdPlugin.Instance.getAppCode());
        // For example, front (0) sends "CPM", alert (2) sends "AlertCPM", and icon, ingame or end
        // (3 and up) send "AppsCPM".
        form.AddField("type", ((int) type >= 3) ? CPMType.AppsCPM.ToString() : ((CPMType) type).ToString());

        var www = new WWW(url, form);
        yield return www;

	    if (www.error != null)
	    {
            Debug.LogError(www.error);
            www.Dispose();
	        yield break;
	    }

        json = new JSONObject(www.text);
        www.Dispose();
        switch (type)
        {
            case ADType.front:
            case ADType.mid:
                var _json = json["data"][0];
                // Uses img[orientation] when the img array holds any count other than 1, and
                // img[0] otherwise; e.g. two images in landscape picks img[1].
                adInfoFrtMd = new ADInfo(0, type, _json["code"].str, _json["package"].str, _json["urlSchemes"].str, _json["img"][_json["img"].Count != 1 ? (int)orientation : 0]["Path"].str, _json["url"].str);
                break;

            case ADType.alert:
                _json = json["data"][0];
                // For an alert, img is read as a plain string, and the name and content text
                // fields are kept.
                adInfoAlert = new ADInfo (0, type, _json["code"].str, _json["package"].str, _json["urlSchemes"].str, _json["img"].str, _json["url"].str, _json["name"].str, _json["content"].str);
                break;

            case ADType.icon:
            case ADType.ingame:
            case ADType.end:
                adInfo = new ADInfo[json["data"].Count];
                for (int i = 0; i < json["data"].Count; i++)
                {
                    var item = json["data"][i];
                    // Each list item needs at least two images: img[0] for the icon and img[1] for
                    // the end graphic.
                    adInfo[i] = new ADInfo(i, type, item["code"].str, item["package"].str, item["urlSchemes"].str, item["img"][0]["Path"].str, item["url"].str, item["name"].str, null, item["img"][1]["Path"].str);
                }
                break;
	    }

	    // UpdateUI is not awaited; this coroutine ends once UpdateUI has started.
	    StartCoroutine(UpdateUI(type));
    }

    /// <summary>
    /// DP 코드를 DB와 계산 후 표시할 광고 코드를 구합니다.
    /// </summary>
    /// <returns></returns>
    private string GetADCode(ADType type, JSONObject json)
    {
        // Keeps an underscore-joined history of shown codes in PlayerPrefs, one key per type name,
        // and returns the first listed code not yet in it; when all have been shown, the history
        // restarts. Example with list A,B,C: an empty history gives A and stores "_A", then B
        // ("_A_B") and C ("_A_B_C"); next every code is removed, so A is returned and the history
        // becomes "A".
        string code = PlayerPrefs.GetString(type.ToString(), string.Empty);
        string[] codes = code.Split('_');
        
        List<string> jsonCodes = json.list.ConvertAll<string>(obj => obj.str);
        // Saved before history entries are removed, so it is the wrap-around choice.
        string result = jsonCodes[0];

        foreach (string str in codes)
        {
            // List.Remove drops only the first match, so a code listed twice in the JSON stays
            // eligible once more after being shown.
            jsonCodes.Remove(str);
        }

        if (jsonCodes.Count <= 0)
        {
            code = result;
        }
        else
        {
            result = jsonCodes[0];
            code = code + "_" + result;
        }

        PlayerPrefs.SetString(type.ToString(), code);

        return result;
    }

    /// <summary>
    /// JSON 데이터를 가공 합니다.
    /// </summary>
    /// <param name="json"></param>
    private string CreateCodeArray(JSONObject json)
    {
        // For example, codes a and b give "a,b," with a trailing comma; an empty list gives null.
        string returnCode = null;
        foreach (JSONObject code in json.list)
        {
            returnCode = returnCode + code.str + ",";
        }
        print(returnCode);

        return returnCode;
    }

    private IEnumerator UpdateUI(ADType type)
    {
        // For front, mid, alert and ingame, the image is awaited before the panel shows; if the
        // download fails, the panel still opens with the image's earlier texture.
        SetDomainUI(type);
        switch (type)
        {
            case ADType.front:
                yield return StartCoroutine(CachingADImg(adInfoFrtMd.imageURL, front.transform.GetChild(0).GetComponent<RawImage>()));
                front.SetActive(true);
                front.transform.GetChild(0).GetComponent<RawImage>().color = Color.white;
                BecomeAdPlugin.Instance.hideBanner();
                NGUIUICameraInput(false);
                break;

            case ADType.mid:
                yield return StartCoroutine(CachingADImg(adInfoFrtMd.imageURL, mid.transform.GetChild(0).GetComponent<RawImage>()));
                mid.SetActive(true);
                if (aniType != AniType.none)
                {
                    // Plays the state "midAnimationStart_position" or "midAnimationStart_scale"
                    // once, then resets the field, so later mid ads are not animated unless
                    // requested again.
                    mid.transform.GetChild(0).GetComponent<Animator>().Play("midAnimationStart_" + aniType);
                    aniType = AniType.none;
                }
                BecomeAdPlugin.Instance.hideBanner();
                NGUIUICameraInput(false);
                break;
               
            case ADType.alert:
                yield return StartCoroutine(CachingADImg(adInfoAlert.imageURL, alert.transform.GetChild(1).GetChild(0).GetComponent<RawImage>()));
                alert.SetActive(true);
                textAlert[0].text = adInfoAlert.name;
                textAlert[1].text = adInfoAlert.content;
                
                NGUIUICameraInput(false);
                break;
                
            case ADType.icon:
                IconADList(iconParent);
                break;

	        case ADType.ingame:
                // The first record of the latest list reply becomes the in-game icon.
                yield return StartCoroutine(CachingADImg(adInfo[0].imageURL, icon[1].transform.GetChild(0).GetComponent<RawImage>()));
                icon[1].SetActive(true);
                icon[1].transform.GetChild(0).localPosition = ingameADPos;
	            break;
            
	        case ADType.end:
	            // The graphic loads in parallel and is not awaited. Listeners are replaced, so
	            // reopening the panel does not stack OpenURL calls.
	            StartCoroutine(CachingADImg(adInfo[0].graphicImageURL, endGraphicImage[(int) orientation]));
                endGraphicImage[(int) orientation].GetComponent<Button>().onClick.RemoveAllListeners();
                endGraphicImage[(int) orientation].GetComponent<Button>().onClick.AddListener(delegate {OpenURL();});
                IconADList(endParent[(int) orientation]);
	            break;
        }
    }

    private AniType aniType = AniType.none;

    public enum AniType
    {
        position,
        scale,
        none
    }

    private void SetDomainUI(ADType type)
    {
        // Loads skin sprites from Resources at BC21ADLib/<domain>/<name>, e.g.
        // BC21ADLib/_21G/main_box; front and ingame get no skin here. Resources.Load returns null
        // for a missing sprite.
        switch (type)
        {
            case ADType.mid:
                midImage[0].sprite = Resources.Load<Sprite>(domainResPath + "/btn_ad_popup_x");
                break;

            case ADType.alert:
                alertImage[0].sprite = Resources.Load<Sprite>(domainResPath + "/alert_box");
                alertImage[1].sprite = Resources.Load<Sprite>(domainResPath + "/btn_endpopup_cancel");
                alertImage[2].sprite = Resources.Load<Sprite>(domainResPath + "/btn_popup_ok");
                break;

            case ADType.icon:
                iconImage[0].sprite = Resources.Load<Sprite>(domainResPath + "/main_box");
                // _0BACK uses no second box sprite, so that image is hidden.
                if (domain != Domain._0BACK)
                {
                    iconImage[1].gameObject.SetActive(true);
                    iconImage[1].sprite = Resources.Load<Sprite>(domainResPath + "/main_box2");
                }
                else
                {
                    iconImage[1].gameObject.SetActive(false);
                }
                break;

            case ADType.end:
                if (orientation == Orientation.portrait)
                {
                    endPortImage[0].sprite = Resources.Load<Sprite>(domainResPath + "/endpopup_box");
                    endPortImage[1].sprite = Resources.Load<Sprite>(domainResPath + "/btn_endpopup_cancel");
                    endPortImage[2].sprite = Resources.Load<Sprite>(domainResPath + "/btn_endpopup_end");
                }
                else
                {
                    endLandImage[0].sprite = Resources.Load<Sprite>(domainResPath + "/endpopup_box_width");
                    endLandImage[1].sprite = Resources.Load<Sprite>(domainResPath + "/btn_endpopup_cancel");
                    endLandImage[2].sprite = Resources.Load<Sprite>(domainResPath + "/btn_endpopup_end");
                }
                break;
        }
    }

    private void IconADList(Transform parent)
    {
        // Moves the scroll content back to the origin so the new list starts at its beginning.
        parent.localPosition = new Vector2(0, 0);
        DestroyChildren(parent);
        StartCoroutine(UpdateIconADList(parent));
    }

    private void DestroyChildren(Transform parent)
    {
        while (parent.childCount != 0)
        {
            var child = parent.GetChild(0);
            // Destroy runs only at the end of the frame, so unparenting first makes childCount
            // drop at once. Without it this loop would never end, and UpdateIconADList would count
            // the dying children as its start index.
            child.SetParent(null);
            Destroy(child.gameObject);
        }
    }

    private IEnumerator UpdateIconADList(Transform parent)
    {
        // The current child count is the next adInfo index, so each call appends after what is
        // already listed.
        int startIdx = parent.childCount; // 前の光告番号
        if (startIdx >= adInfo.Length)
        {
            yield break;
        }

        isLodingList = true;

        // Always adds the start entry, then continues until i reaches a multiple of addListCnt or
        // the end of the array; e.g. with 30 ads the calls add 0-11, then 12-23, then 24-29.
        for (int i = startIdx; i == startIdx || (i % addListCnt != 0 && i < adInfo.Length); i++)
        {
            ADInfo item = adInfo[i];
            GameObject go = Instantiate(iconADPrefab);
	        // The object name and the click listener both use idx, the record's position in
	        // adInfo.
	        go.name = item.idx.ToString();
            StartCoroutine(CachingADImg(item.imageURL, go.transform.GetChild(0).GetComponent<RawImage>()));
            go.transform.GetChild(1).GetComponent<Text>().text = item.name;
            go.GetComponent<Button>().onClick.RemoveAllListeners();
	        AddListener(go.GetComponent<Button>(), item.idx);

            go.transform.SetParent(parent);
            go.transform.localScale = Vector2.one;

            // Adds one entry per frame.
            yield return null;
        }

        isLodingList = false;
    }
	
	void AddListener(Button b, int i)
	{
		// A separate method, so each delegate captures its own i.
		b.onClick.AddListener(delegate {OpenURL(i);});
	}

    public void UpdateIconADList(Vector2 v2)
    {
        // Loads the next batch when the value reaches the list's end: x at or above 1 for the icon
        // list, y at or below 0 for the end list. Calls made while a batch is loading are ignored,
        // and other types do nothing.
        if (isLodingList)
        {
            return;
        }

        switch (adInfo[0].type)
        {
                case ADType.icon:
                    if (v2.x >= 1f)
                    {
                        StartCoroutine(UpdateIconADList(iconParent));
                    }
                    break;
                    
                case ADType.end:
                    if (v2.y <= 0)
                    {
                        StartCoroutine(UpdateIconADList(endParent[(int) orientation]));
                    }
                    break;
        }
    }

    private Texture2D GetTexture(string fileName)
    {
        // The 2x2 size is replaced, since LoadImage resizes the texture to the file's dimensions.
        var textuer = new Texture2D(2, 2, TextureFormat.ARGB32, false);
        textuer.LoadImage(File.ReadAllBytes(Application.temporaryCachePath + "/" + fileName));

        return textuer;
    }

    private void SaveFile(Texture2D tex, string fileName)
    {
        // Copies the pixels into a new uncompressed ARGB32 texture, which is then encoded as PNG.
        var t2d = new Texture2D(tex.width, tex.height, TextureFormat.ARGB32, false);
        t2d.SetPixels(0, 0, tex.width, tex.height, tex.GetPixels());
        t2d.Apply();

        byte[] bytes = t2d.EncodeToPNG();
        File.WriteAllBytes(cachePath + fileName, bytes);
    }

  
    /// <summary>
    /// 전면/중간광고 오픈
    /// </summary>
    public void OpenURLFrtMd()
    {
        Application.OpenURL(adInfoFrtMd.link);
        // Reports the code, the package and the STType letter of the record's type to the plugin
        // after opening the link.
        BecomeAdPlugin.Instance.appInstallReady(adInfoFrtMd.code, adInfoFrtMd.pkgName, ((STType)adInfoFrtMd.type).ToString());
    }

    public void OpenURLAlert()
    {
        Application.OpenURL(adInfoAlert.link);
        
        BecomeAdPlugin.Instance.appInstallReady(adInfoAlert.code, adInfoAlert.pkgName, ((STType)adInfoAlert.type).ToString());
    }

    /// <summary>
    /// 광고 오픈
    /// </summary>
    /// <param name="idx">각각의 스토어 코드를 입력 합니다.</param>
    public void OpenURL(int idx = 0)
    {
        // idx indexes adInfo; 0, the default, is what the end graphic button uses.
        Application.OpenURL(adInfo[idx].link);
        
        BecomeAdPlugin.Instance.appInstallReady(adInfo[idx].code, adInfo[idx].pkgName, ((STType)adInfo[idx].type).ToString());
    }

    public void NGUIUICameraInput(bool on)
    {
        StartCoroutine(_NGUIUICameraInput(on));
    }

    private IEnumerator _NGUIUICameraInput(bool on)
    {
        // Waits one frame, then sets mouse and touch input on every UICamera found in the scene.
        yield return null;
        foreach (UICamera ui in FindObjectsOfType<UICamera>())
        {
            ui.useMouse = on;
            ui.useTouch = on;
        }
    }

    public void CloseADFront()
    {
        StartCoroutine(_CloseADFront());
    }
    
    private IEnumerator _CloseADFront()
    {
        // Waits the plugin's CPM timer first. If the panel was hidden in the meantime, e.g. by a
        // second close tap, the rest is skipped, so the delegate runs once.
        yield return new WaitForSeconds(BecomeAdPlugin.Instance.getCPMTimer());

        if (!front.activeSelf)
        {
            yield break;
        }
        front.SetActive(false);
        
        NGUIUICameraInput(true);
        // ReqADAlert sets isClosedADFront before its first wait, so the close delegate below
        // already sees IsClosedADFront as true.
        ReqADAlert();
        ADFrontCloseDel();
    }

    public void CloseADMid()
    {
        StartCoroutine(_CloseADMid());
    }
    
    private IEnumerator _CloseADMid()
    {
        // Waits the plugin's live timer, then hides the panel, turns input back on and shows the
        // in-game banner.
        yield return new WaitForSeconds(BecomeAdPlugin.Instance.getLiveCPMTimer());
        mid.SetActive(false);
        NGUIUICameraInput(true);
        
        BecomeAdPlugin.Instance.showBannerInGame(true, false);
    }

    private void CloseADEnd()
    {
        // Closing goes through the cancel button's onClick, so it runs whatever listeners that
        // button has.
        if (orientation == Orientation.portrait)
        {
            instance.endPortImage[1].GetComponent<Button>().onClick.Invoke();
        }
        else
        {
            instance.endLandImage[1].GetComponent<Button>().onClick.Invoke();
        }
    }

    public void ReqADAlert()
    {
        StartCoroutine(_ReqADAlert());
    }

    private IEnumerator _ReqADAlert()
    {
        isClosedADFront = true;
        // The alert is requested 1.5 seconds after the flag is set.
        yield return new WaitForSeconds(1.5f);
        StartCoroutine(RequestADInfo(ADType.alert));
    }

    Del ADFrontDel;

    public void ADFrontCloseDel()
    {
        this.ADFrontDel ();
    }

    public void BecomeAdPluginShowBannerMain ()
    {
        BecomeAdPlugin.Instance.showBannerMain (BC21ADLib.IsClosedADFront, BC21ADLib.IsActiveADMid);
    }

    public void Quit()
    {
        Application.Quit();
    }
}
