/*
 * Runs a memory screen with three tabs chosen by top buttons named "0", "1" and "2": a character
 * profile tab (Personal), an illustration tab (Dream) and an endings tab (Ending). Start builds
 * the first state through defalutTopUI. After that, every change comes from NGUI click handlers
 * that read button names and save flags from UserInfoManager. Unlocked behind stories and endings
 * show a noise overlay, wait 2 seconds, store a story type and index on Base, then push the story
 * scene. Locked behind stories open a 750-gold purchase popup, and locked endings open a hint
 * popup read from XML. The flags isActionButton, isActionIllust and isActionPopup gate tab clicks
 * and the back key while transitions, illustrations or the hint popup are active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Personal, Dream and Ending are the three tab roots; each branch of onClickTop012 turns one on
/// and the other two off.
/// </summary>
public class RememberScene : Scene {

    public GameObject TopPrefab;
    /// <summary>
    /// Indexed 0..2 by UITypeUpdate, so it needs at least three buttons, ordered like the icon
    /// arrays there.
    /// </summary>
    public GameObject[] Top;
    public GameObject Personal;
    public GameObject Label_Personal;

    public GameObject Button_Behind;

    public GameObject Personal_Character;

    public GameObject Dream;

    public GameObject Ending;

    /// <summary>
    /// Set by UITypeUpdate and cleared 0.5 s later through Invoke; while true, onClickTop012
    /// ignores clicks.
    /// </summary>
    private bool isActionButton = false;

    /// <summary>
    /// Rebuilt from XML on every UIPersonTextSetting call; entry index-1 holds the text for
    /// character number index.
    /// </summary>
    private List<NoteData> mListRemeber;

    public GameObject CameraFlsh;

    /// <summary>
    /// 1-based number of the selected character. Save slots, the character table and the purchase
    /// names are 0-based, so those uses subtract 1. Starts at 1 to match defalutTopUI.
    /// </summary>
    private int mPersonal_Index = 1;

    public GameObject Object_Illust;
    public GameObject Illust_Background;
    public GameObject Illust_Sprite;
    /// <summary>
    /// True from the start of an illustration until it is closed; onBackPressed ignores the back
    /// key meanwhile.
    /// </summary>
    private bool isActionIllust = false;
    public GameObject Illust_Lock_Img_1;
    public GameObject Illust_Lock_Img_2;

    /// <summary>
    /// Nine entries: 0..7 are the endings, and 8 is the bonus button that lights up when all eight
    /// are unlocked.
    /// </summary>
    public GameObject[] Button_Ending;

    public GameObject NoiseAnimation;
    public UI2DSprite mSprite_Noise;

    public GameObject Popup_Ending_Q;
    public GameObject Label_Enidng_Title;
    public GameObject Label_Ending_Hint;

    public GameObject Popup_Behind;
    /// <summary>
    /// Set only when the ending hint popup opens and cleared by onClickEndingQ; the behind purchase
    /// popup never sets it.
    /// </summary>
    public static bool isActionPopup = false;

    public UI2DSprite[] mSprite_Illust;
    public GameObject Illust_Anim;
    public GameObject Prefab_Illust_Anim;
    // 재생 중인 일러스트 패널 (Prefab_Illust_Anim 의 복사본)
    private GameObject mIllust_Panel;

    /// <summary>
    /// Raised directly in setSaveBehind after gold is spent, so a subscriber must be attached by
    /// then.
    /// </summary>
    public static event System.Action EventUpdateGold;

	/// <summary>
	/// Runs once, so the initial tab and character state is built only on the first activation.
	/// </summary>
	void Start () {
        defalutTopUI();
	}
	
	void Update () {
	
	}

    /// <summary>
    /// Runs on every activation, so the music call repeats each time this object becomes active
    /// again.
    /// </summary>
    void OnEnable()
    {
        Base._instance.setSoundPlayBgm("b_memory");
    }

    void OnDisable()
    {
    }

    /// <summary>
    /// With false, the MKGlow effect is set to a white tint, selective mode and zero intensity,
    /// then disabled. With true, it is enabled as a fullscreen glow with a transparent black tint,
    /// and the Animation on the same object is enabled and played.
    /// </summary>
    private void _CameraFlash(bool isAction)
    {
        if (isAction == false)
        {
            Debug.Log("1");
            CameraFlsh.GetComponent<MKGlowSystem.MKGlow>().FullScreenGlowTint = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            CameraFlsh.GetComponent<MKGlowSystem.MKGlow>().GlowType = MKGlowSystem.MKGlowType.Selective;
            CameraFlsh.GetComponent<MKGlowSystem.MKGlow>().GlowIntensity = 0.0f;
            CameraFlsh.GetComponent<MKGlowSystem.MKGlow>().enabled = false;
        }
        else
        {
            Debug.Log("2");
            CameraFlsh.GetComponent<MKGlowSystem.MKGlow>().enabled = true;
            CameraFlsh.GetComponent<MKGlowSystem.MKGlow>().FullScreenGlowTint = new Color(0.0f, 0.0f, 0.0f, 0.0f);
            CameraFlsh.GetComponent<MKGlowSystem.MKGlow>().GlowType = MKGlowSystem.MKGlowType.Fullscreen;
            CameraFlsh.GetComponent<Animation>().enabled = true;
            CameraFlsh.GetComponent<Animation>().Play();
        }
    }

    #region UI_DEFAULT

    /// <summary>
    /// Initial state: tab 0 highlighted, portrait of column 0, normal intro shown, and text for
    /// character 1. That is the 1-based form of the same person, matching mPersonal_Index = 1.
    /// </summary>
    private void defalutTopUI()
    {
        UITypeUpdate(0);
        CharacterUpdate(0);
        PersonalSideButton("btn_nomal");
        UIPersonTextSetting(1);
    }

    /// <summary>
    /// The paper sound plays for any button; only the two known names switch the view.
    /// </summary>
    public void onClickPersonalSide(GameObject button)
    {
        Base._instance.setSoundPlaySE("e_paper");
        if (button.name.Equals("btn_nomal"))
        {
            PersonalSideButton("btn_nomal");
        }
        if (button.name.Equals("btn_behind"))
        {
            PersonalSideButton("btn_behind");
        }
    }

    /// <summary>
    /// Any value other than "btn_nomal" takes the behind branch. The selected button gets depth 2
    /// and a _sel frame so it draws above the other at depth 1. Both icons stay at depth 3.
    /// </summary>
    private void PersonalSideButton(string btnType)
    {
        if (btnType.Equals("btn_nomal"))
        {
            Personal.transform.FindChild("Personal_Intro").FindChild("Intro").FindChild("Label").gameObject.SetActive(true);
            Personal.transform.FindChild("Personal_Intro").FindChild("Intro").FindChild("Behind").gameObject.SetActive(false);
            Personal.transform.FindChild("btn_nomal").GetComponent<UISprite>().depth = 2;
            Personal.transform.FindChild("btn_nomal").GetComponent<UIButton>().normalSprite = "p24_btn_g_sel";
            Personal.transform.FindChild("btn_nomal").FindChild("Sprite").GetComponent<UISprite>().depth = 3;
            Personal.transform.FindChild("btn_nomal").FindChild("Sprite").GetComponent<UISprite>().spriteName = "p24_btn_g_1_sel";
            Personal.transform.FindChild("btn_behind").GetComponent<UISprite>().depth = 1;
            Personal.transform.FindChild("btn_behind").GetComponent<UIButton>().normalSprite = "p24_btn_g";
            Personal.transform.FindChild("btn_behind").FindChild("Sprite").GetComponent<UISprite>().depth = 3;
            Personal.transform.FindChild("btn_behind").FindChild("Sprite").GetComponent<UISprite>().spriteName = "p24_btn_g_2";
        }
        else
        {
            // Refreshes the Button_Behind lock label from the third-play flag before the behind
            // view is shown.
            behindCheck(UserInfoManager.instance().getSaveThirdPlay());
            Personal.transform.FindChild("Personal_Intro").FindChild("Intro").FindChild("Label").gameObject.SetActive(false);
            Personal.transform.FindChild("Personal_Intro").FindChild("Intro").FindChild("Behind").gameObject.SetActive(true);
            Personal.transform.FindChild("btn_nomal").GetComponent<UISprite>().depth = 1;
            Personal.transform.FindChild("btn_nomal").GetComponent<UIButton>().normalSprite = "p24_btn_g";
            Personal.transform.FindChild("btn_nomal").FindChild("Sprite").GetComponent<UISprite>().depth = 3;
            Personal.transform.FindChild("btn_nomal").FindChild("Sprite").GetComponent<UISprite>().spriteName = "p24_btn_g_1";
            Personal.transform.FindChild("btn_behind").GetComponent<UISprite>().depth = 2;
            Personal.transform.FindChild("btn_behind").GetComponent<UIButton>().normalSprite = "p24_btn_g_sel";
            Personal.transform.FindChild("btn_behind").FindChild("Sprite").GetComponent<UISprite>().depth = 3;
            Personal.transform.FindChild("btn_behind").FindChild("Sprite").GetComponent<UISprite>().spriteName = "p24_btn_g_2_sel";
        }
    }

    /// <summary>
    /// Three outcomes. Without the third-play flag, it only refreshes the lock label. With it, an
    /// owned behind story for the current character plays. Otherwise the purchase popup opens.
    /// Example: mPersonal_Index 3 checks save slot 2.
    /// </summary>
    public void onClickBehind()
    {
        if (UserInfoManager.instance().getSaveThirdPlay() == false)
        {
            behindCheck(UserInfoManager.instance().getSaveThirdPlay());
            return;
        }

        if (UserInfoManager.instance().getSaveBehind(mPersonal_Index - 1))
        {
            StartCoroutine(CoroutineBehind());
        }
        else
        {
            openPopupBuyBehind(mPersonal_Index - 1);
        }
    }

    /// <summary>
    /// The label under Button_Behind is visible exactly when behind is false.
    /// </summary>
    private void behindCheck(bool behind)
    {
        if (behind)
        {
            Button_Behind.transform.FindChild("Label").gameObject.SetActive(false);
        }
        else
        {
            Button_Behind.transform.FindChild("Label").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The 2 s wait lets the noise overlay cover the screen first. Story type and index are set on
    /// Base before the push so the story scene can read them. The overlay is hidden only after the
    /// push call.
    /// </summary>
    IEnumerator CoroutineBehind()
    {
        animationNoise();
        yield return new WaitForSeconds(2.0f);
        Base._instance.setStoryType(Strings.TYPE_ROOM_BEHIND);

        Base._instance.setEndingIndex(mPersonal_Index - 1);
        Singleton<SceneManager>.Instance.pushSceneForAdd(Strings.SCENE_STORY, null);
        NoiseAnimation.SetActive(false);

    }

    /// <summary>
    /// Same sequence as CoroutineBehind, but with the ending story type and the 0-based ending
    /// index passed in.
    /// </summary>
    IEnumerator CoroutineEnding(int index)
    {
        animationNoise();
        yield return new WaitForSeconds(2.0f);
        Base._instance.setStoryType(Strings.TYPE_ROOM_ENDING);

        Base._instance.setEndingIndex(index);
        Singleton<SceneManager>.Instance.pushSceneForAdd(Strings.SCENE_STORY, null);
        NoiseAnimation.SetActive(false);
    }

    #region

    /// <summary>
    /// Names must be "0", "1" or "2"; int.Parse runs before the name checks, so a non-numeric name
    /// throws. Tab 0 passes 0 to CharacterUpdate, which shows column 0's portrait and name whatever
    /// mPersonal_Index holds.
    /// </summary>
    public void onClickTop012(GameObject button)
    {
        if (isActionButton)
        {
            return;
        }

        int index = int.Parse(button.name);

        if (button.name.Equals("0"))
        {
            UITypeUpdate(index);
            CharacterUpdate(index);
            PersonalSideButton("btn_nomal");

            Personal.SetActive(true);
            Dream.SetActive(false);
            Ending.SetActive(false);
        }
        if (button.name.Equals("1"))
        {
            UITypeUpdate(index);

            IllustUISetting();
            Personal.SetActive(false);
            Dream.SetActive(true);
            Ending.SetActive(false);

        }
        if (button.name.Equals("2"))
        {
            UITypeUpdate(index);
            settingUIEndingBtn();

            Personal.SetActive(false);
            Dream.SetActive(false);
            Ending.SetActive(true);
        }
    }

    /// <summary>
    /// Highlights tab type and resets the other two. All three share one frame sprite pair, while
    /// icons come from selTop or nomalTop by position. A type outside 0..2 leaves every tab
    /// unselected. Also starts the 0.5 s click lock.
    /// </summary>
    private void UITypeUpdate(int type)
    {
        isActionButton = true;
        string selSprite = "p24_btn_t_1_sel";
        string nomalSprite = "p24_btn_t_1";

        string[] selTop = { "p24_btn_t_2_sel", "p24_btn_t_3_sel", "p24_btn_t_4_sel" };
        string[] nomalTop = { "p24_btn_t_2", "p24_btn_t_3", "p24_btn_t_4" };

        for (int i = 0; i < 3; i++)
        {
            if (i == type)
            {
                Top[i].GetComponent<UIButton>().normalSprite = selSprite;
                Top[i].transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = selTop[i];
            }
            else
            {
                Top[i].GetComponent<UIButton>().normalSprite = nomalSprite;
                Top[i].transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = nomalTop[i];
            }
        }

        // Invoke looks the method up by name, so renaming _isActionButton would leave
        // isActionButton stuck true.
        Invoke("_isActionButton", 0.5f);
    }

    private void _isActionButton()
    {
        isActionButton = false;
    }

    #endregion

    // -- 그 때 그사람들 --

    public void onClickPersonalList(GameObject button)
    {
        // Names are "Item_" plus a 1-based number; Substring(5) drops the prefix, so "Item_4"
        // gives 4. Clicking the already selected item returns early.
        string index = button.name.Substring(5);
        if (mPersonal_Index == int.Parse(index))
        {
            return;
        }

        mPersonal_Index = int.Parse(index);
        Debug.Log("mPersonal_Index : " + mPersonal_Index);

        // The rebuilt name must match exactly. "Item_04" parses to 4 and updates mPersonal_Index,
        // but fails this test and leaves the view unchanged.
        if (button.name.Equals("Item_" + mPersonal_Index))
        {
            // CharacterUpdate takes a 0-based column, while UIPersonTextSetting takes the 1-based
            // number.
            CharacterUpdate(mPersonal_Index - 1);
            PersonalSideButton("btn_nomal");
            UIPersonTextSetting(mPersonal_Index);
        }
    }

    /// <summary>
    /// index is 1-based. The whole Remember XML is read on each call and entry index-1 is used, so
    /// index 1 reads element 0. "nnn" in the XML text marks line breaks.
    /// </summary>
    private void UIPersonTextSetting(int index)
    {

        if (mListRemeber != null)
        {
            mListRemeber.Clear();
            mListRemeber = null;
        }

        mListRemeber = new List<NoteData>();
        mListRemeber = XmlParser.Read<NoteData>("xml/Remember/Remember", false, false);
        string label = mListRemeber[(index - 1)].item_text.Replace("nnn", "\n");
        Label_Personal.GetComponent<UILabel>().text = label;
    }

    /// <summary>
    /// index is a 0-based column of REMEMBER_CHARACTER: row 0 is the sprite asset name and row 1
    /// the NGUI sprite name of the name plate. The same sprite fills the character and its shadow.
    /// Each call restarts the intro label fade and the character Animation.
    /// </summary>
    private void CharacterUpdate(int index)
    {
        Personal.transform.FindChild("Personal_Intro").FindChild("Intro").FindChild("Label").gameObject.SetActive(true);
        Personal.transform.FindChild("Personal_Intro").FindChild("Intro").FindChild("Behind").gameObject.SetActive(false);

        string character = Strings.REMEMBER_CHARACTER[0, index];
        string Name = Strings.REMEMBER_CHARACTER[1, index];

        Sprite image = Singleton<AssetBundleManager>.Instance.getObject(character, typeof(Sprite)) as Sprite;
        Personal_Character.transform.FindChild("Charater").GetComponent<UI2DSprite>().sprite2D = image;
        Personal_Character.transform.FindChild("Character_Shadow").GetComponent<UI2DSprite>().sprite2D = image;
        Personal.transform.FindChild("Personal_Intro").FindChild("Intro").FindChild("Sprite").FindChild("Name").GetComponent<UISprite>().spriteName = Name;

        Personal.transform.FindChild("Personal_Intro").FindChild("Intro").FindChild("Label").GetComponent<TweenAlpha>().enabled = true;
        Personal.transform.FindChild("Personal_Intro").FindChild("Intro").FindChild("Label").GetComponent<TweenAlpha>().ResetToBeginning();
        Personal.transform.FindChild("Personal_Intro").FindChild("Intro").FindChild("Label").GetComponent<TweenAlpha>().PlayForward();

        Personal_Character.GetComponent<Animation>().Play();
    }

    #endregion

    #region

    /// <summary>
    /// Names are "ending_" plus a 1-based number; Substring(7) strips the prefix, so "ending_3"
    /// gives 3 and save slot 2. Unlocked endings play; locked ones open the hint popup for that
    /// slot.
    /// </summary>
    public void onClickEnding(GameObject button)
    {
        int index = int.Parse(button.name.Substring(7));

        if (button.name.Equals("ending_" + index))
        {

            if (UserInfoManager.instance().getSaveEnding(index - 1))
            {
                StartCoroutine(CoroutineEnding(index - 1));
            }
            else
            {
                openPopup(Popup_Ending_Q);
                openPopup_Ending_Q(index - 1);
                // Set after opening so the back key is blocked until onClickEndingQ closes the
                // popup.
                isActionPopup = true;
            }
        }
    }

    /// <summary>
    /// Rebuilds the nine ending buttons from save flags 0..7. Unlocked buttons show their title
    /// from ending_text by the same index; locked ones show the lock sprite and hide the label.
    /// </summary>
    private void settingUIEndingBtn()
    {
        string sprite_one = "p28_btn_ending_x";
        string sprite_two = "p28_btn_ending";
        string sprite_done = "p28_btn_bonus_x";
        string sprite_last = "p28_btn_bonus_o";

        int count = 0;
        string[] ending_text = { "복잡미묘한\n마무리",
                                    "보이지 않는 공백",
                                    "떠난 자와\n남은 자",
                                    "최후의 메시지",
                                    "의식의\n경계",
                                    "미제(未濟)",
                                    "새로운 아침",
                                    "진실의\n뒷모습"};

        for (int i = 0; i < 8; i++)
        {
            if (UserInfoManager.instance().getSaveEnding(i))
            {
                count++;

                Button_Ending[i].GetComponent<UIButton>().normalSprite = sprite_two;
                Button_Ending[i].transform.FindChild("Sprite_Lock").gameObject.SetActive(false);
                Button_Ending[i].transform.FindChild("Label").gameObject.SetActive(true);
                Button_Ending[i].transform.FindChild("Label").GetComponent<UILabel>().enabled = true;
                Button_Ending[i].transform.FindChild("Label").GetComponent<UILabel>().text = ending_text[i];

            }
            else
            {
                Button_Ending[i].GetComponent<UIButton>().normalSprite = sprite_one;
                Button_Ending[i].transform.FindChild("Sprite_Lock").gameObject.SetActive(true);
                Button_Ending[i].transform.FindChild("Label").gameObject.SetActive(false);
            }
        }

        // Reached only when all eight flags are set. It runs every time the tab opens, so save
        // flag 8 is written again each time.
        if (count >= 8)
        {
            UserInfoManager.instance().setSaveEnding(8);

            Button_Ending[8].GetComponent<UIButton>().normalSprite = sprite_last;
        }
        else
        {
            Button_Ending[8].GetComponent<UIButton>().normalSprite = sprite_done;
        }
    }

    #endregion

    // -- 일러스트 --

    public void onClickIllust(GameObject button)
    {
        // Only Button_Dream_1 and Button_Dream_2 respond, mapping to illustrations 0 and 1; a
        // locked one does nothing. The top bar is hidden for the whole playback.
        if (button.name.Equals("Button_Dream_1"))
        {
            if (UserInfoManager.instance().getSaveIllust(0))
            {
                isActionIllust = true;
                TopPrefab.SetActive(false);
                animationIllust(0);
            }
            else
            {
                return;
            }
        }
        if (button.name.Equals("Button_Dream_2"))
        {
            if (UserInfoManager.instance().getSaveIllust(1))
            {
                isActionIllust = true;
                TopPrefab.SetActive(false);
                animationIllust(1);
            }
            else
            {
                return;
            }
        }
    }

    /// <summary>
    /// Lock overlay i is shown exactly when illustration save flag i is false.
    /// </summary>
    private void IllustUISetting()
    {
        if (UserInfoManager.instance().getSaveIllust(0))
        {
            Illust_Lock_Img_1.SetActive(false);
        }
        else
        {
            Illust_Lock_Img_1.SetActive(true);
        }

        if (UserInfoManager.instance().getSaveIllust(1))
        {

            Illust_Lock_Img_2.SetActive(false);
        }
        else
        {
            Illust_Lock_Img_2.SetActive(true);
        }

    }

    /// <summary>
    /// Shows the noise overlay and fades it from alpha 0 to 1. The seven frames bg_p11_1..bg_p11_7
    /// are reloaded into a fresh array at 60 fps on every call before the animation restarts.
    /// Callers hide NoiseAnimation themselves.
    /// </summary>
    private void animationNoise()
    {
        NoiseAnimation.SetActive(true);
        mSprite_Noise.GetComponent<TweenAlpha>().enabled = true;
        mSprite_Noise.GetComponent<TweenAlpha>().ResetToBeginning();
        mSprite_Noise.GetComponent<TweenAlpha>().from = 0f;
        mSprite_Noise.GetComponent<TweenAlpha>().to = 1f;

        mSprite_Noise.GetComponent<TweenAlpha>().PlayForward();
        mSprite_Noise.GetComponent<UI2DSpriteAnimation>().frames = new Sprite[7];
        mSprite_Noise.GetComponent<UI2DSpriteAnimation>().framesPerSecond = 60;
        mSprite_Noise.GetComponent<UI2DSpriteAnimation>().frames[0] =
                    Singleton<AssetBundleManager>.Instance.getObject("bg_p11_1", typeof(Sprite)) as Sprite;
        mSprite_Noise.GetComponent<UI2DSpriteAnimation>().frames[1] =
                    Singleton<AssetBundleManager>.Instance.getObject("bg_p11_2", typeof(Sprite)) as Sprite;
        mSprite_Noise.GetComponent<UI2DSpriteAnimation>().frames[2] =
                    Singleton<AssetBundleManager>.Instance.getObject("bg_p11_3", typeof(Sprite)) as Sprite;
        mSprite_Noise.GetComponent<UI2DSpriteAnimation>().frames[3] =
                    Singleton<AssetBundleManager>.Instance.getObject("bg_p11_4", typeof(Sprite)) as Sprite;
        mSprite_Noise.GetComponent<UI2DSpriteAnimation>().frames[4] =
                    Singleton<AssetBundleManager>.Instance.getObject("bg_p11_5", typeof(Sprite)) as Sprite;
        mSprite_Noise.GetComponent<UI2DSpriteAnimation>().frames[5] =
                    Singleton<AssetBundleManager>.Instance.getObject("bg_p11_6", typeof(Sprite)) as Sprite;
        mSprite_Noise.GetComponent<UI2DSpriteAnimation>().frames[6] =
                    Singleton<AssetBundleManager>.Instance.getObject("bg_p11_7", typeof(Sprite)) as Sprite;

        mSprite_Noise.GetComponent<UI2DSpriteAnimation>().ResetToBeginning();
        mSprite_Noise.GetComponent<UI2DSpriteAnimation>().Play();
    }

    /// <summary>
    /// Index 0 uses a black background and frames d1_1..d1_8; any other index uses d1_8 as the
    /// background and d2_1..d2_8. Each call makes a new panel from the prefab and keeps it in
    /// mIllust_Panel for tap-to-close. It also starts CoroutineDestroy for that panel.
    /// </summary>
    private void animationIllust(int index)
    {
        Object_Illust.SetActive(true);

        if (index == 0)
        {
            Illust_Background.GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("Image/background/bg_black");
            Sprite mSprite_One = Singleton<AssetBundleManager>.Instance.getObject("d1_1", typeof(Sprite)) as Sprite;
            Sprite mSprite_Two = Singleton<AssetBundleManager>.Instance.getObject("d1_2", typeof(Sprite)) as Sprite;
            Sprite mSprite_Three = Singleton<AssetBundleManager>.Instance.getObject("d1_3", typeof(Sprite)) as Sprite;
            Sprite mSprite_four = Singleton<AssetBundleManager>.Instance.getObject("d1_4", typeof(Sprite)) as Sprite;
            Sprite mSprite_Five = Singleton<AssetBundleManager>.Instance.getObject("d1_5", typeof(Sprite)) as Sprite;
            Sprite mSprite_Six = Singleton<AssetBundleManager>.Instance.getObject("d1_6", typeof(Sprite)) as Sprite;
            Sprite mSprite_Seven = Singleton<AssetBundleManager>.Instance.getObject("d1_7", typeof(Sprite)) as Sprite;
            Sprite mSprite_Eight= Singleton<AssetBundleManager>.Instance.getObject("d1_8", typeof(Sprite)) as Sprite;

            GameObject Panel = GameObject.Instantiate(Prefab_Illust_Anim) as GameObject;
            mIllust_Panel = Panel;
            // After parenting, local position and scale are reset so the copy sits centred at unit
            // scale under the background.
            Panel.transform.parent = Illust_Background.transform;
            Panel.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            Panel.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            Panel.transform.FindChild("illust_1").GetComponent<UI2DSprite>().sprite2D = mSprite_One;
            Panel.transform.FindChild("illust_2").GetComponent<UI2DSprite>().sprite2D = mSprite_Two;
            Panel.transform.FindChild("illust_3").GetComponent<UI2DSprite>().sprite2D = mSprite_Three;
            Panel.transform.FindChild("illust_4").GetComponent<UI2DSprite>().sprite2D = mSprite_four;
            Panel.transform.FindChild("illust_5").GetComponent<UI2DSprite>().sprite2D = mSprite_Five;
            Panel.transform.FindChild("illust_6").GetComponent<UI2DSprite>().sprite2D = mSprite_Six;
            Panel.transform.FindChild("illust_7").GetComponent<UI2DSprite>().sprite2D = mSprite_Seven;
            Panel.transform.FindChild("illust_8").GetComponent<UI2DSprite>().sprite2D = mSprite_Eight;
            // Both branches play the state named Illust_1; only the sprites differ.
            Panel.GetComponent<Animator>().Play("Illust_1");

            StartCoroutine(CoroutineDestroy(Panel));
        }
        else
        {
            Illust_Background.GetComponent<UI2DSprite>().sprite2D =
                                Singleton<AssetBundleManager>.Instance.getObject("d1_8", typeof(Sprite)) as Sprite;

            Sprite mSprite_One = Singleton<AssetBundleManager>.Instance.getObject("d2_1", typeof(Sprite)) as Sprite;
            Sprite mSprite_Two = Singleton<AssetBundleManager>.Instance.getObject("d2_2", typeof(Sprite)) as Sprite;
            Sprite mSprite_Three = Singleton<AssetBundleManager>.Instance.getObject("d2_3", typeof(Sprite)) as Sprite;
            Sprite mSprite_four = Singleton<AssetBundleManager>.Instance.getObject("d2_4", typeof(Sprite)) as Sprite;
            Sprite mSprite_Five = Singleton<AssetBundleManager>.Instance.getObject("d2_5", typeof(Sprite)) as Sprite;
            Sprite mSprite_Six = Singleton<AssetBundleManager>.Instance.getObject("d2_6", typeof(Sprite)) as Sprite;
            Sprite mSprite_Seven = Singleton<AssetBundleManager>.Instance.getObject("d2_7", typeof(Sprite)) as Sprite;
            Sprite mSprite_Eight = Singleton<AssetBundleManager>.Instance.getObject("d2_8", typeof(Sprite)) as Sprite;

            GameObject Panel = GameObject.Instantiate(Prefab_Illust_Anim) as GameObject;
            mIllust_Panel = Panel;
            Panel.transform.parent = Illust_Background.transform;
            Panel.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            Panel.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            Panel.transform.FindChild("illust_1").GetComponent<UI2DSprite>().sprite2D = mSprite_One;
            Panel.transform.FindChild("illust_2").GetComponent<UI2DSprite>().sprite2D = mSprite_Two;
            Panel.transform.FindChild("illust_3").GetComponent<UI2DSprite>().sprite2D = mSprite_Three;
            Panel.transform.FindChild("illust_4").GetComponent<UI2DSprite>().sprite2D = mSprite_four;
            Panel.transform.FindChild("illust_5").GetComponent<UI2DSprite>().sprite2D = mSprite_Five;
            Panel.transform.FindChild("illust_6").GetComponent<UI2DSprite>().sprite2D = mSprite_Six;
            Panel.transform.FindChild("illust_7").GetComponent<UI2DSprite>().sprite2D = mSprite_Seven;
            Panel.transform.FindChild("illust_8").GetComponent<UI2DSprite>().sprite2D = mSprite_Eight;
            Panel.GetComponent<Animator>().Play("Illust_1");

            StartCoroutine(CoroutineDestroy(Panel));
        }
    }

    /// <summary>
    /// Timeline: the panel stays for 5 s, then fades from alpha 1 to 0 over 2 s. About 3 s after
    /// the fade starts, it is destroyed and the top bar returns. The fade is added only if the
    /// panel has no TweenAlpha yet.
    /// </summary>
    IEnumerator CoroutineDestroy(GameObject destory)
    {
        yield return new WaitForSeconds(5.0f);
        // A tap on the illustration may already have closed it.
        if (destory == null)
            yield break;
        if (destory.GetComponent<TweenAlpha>() == null)
        {
            destory.AddComponent<TweenAlpha>();
            destory.GetComponent<TweenAlpha>().enabled = true;
            destory.GetComponent<TweenAlpha>().ResetToBeginning();
            destory.GetComponent<TweenAlpha>().from = 1.0f;
            destory.GetComponent<TweenAlpha>().to = 0.0f;
            destory.GetComponent<TweenAlpha>().duration = 2.0f;
            destory.GetComponent<TweenAlpha>().PlayForward();
        }
        yield return new WaitForSeconds(3.0f);
        // Checked again because a tap may have closed the panel during the fade wait.
        if (destory == null)
            yield break;
        isActionIllust = false;
        TopPrefab.SetActive(true);
        Destroy(destory.gameObject);
        Object_Illust.SetActive(false);
    }

    /// <summary>
    /// Same teardown as onClickIllustImg, acting on the panel stored in mIllust_Panel.
    /// </summary>
    private void InvokeIllustClose()
    {
        isActionIllust = false;
        TopPrefab.SetActive(true);
        Destroy(mIllust_Panel);
        Object_Illust.SetActive(false);
    }


    /// <summary>
    /// Builds an NGUI EventDelegate that calls eventName on this object's RememberScene component,
    /// with obj as the argument in slot 0. The target method must take a single GameObject
    /// parameter.
    /// </summary>
    public EventDelegate eventDelegateTemplate(GameObject obj, string eventName)
    {
        EventDelegate result = new EventDelegate(gameObject.GetComponent<RememberScene>(), eventName);
        EventDelegate.Parameter parameter = new EventDelegate.Parameter();
        parameter.obj = obj;
        parameter.expectedType = typeof(GameObject);
        result.parameters[0] = parameter;
        return result;
    }

    /// <summary>
    /// Closes at once on tap. The pending CoroutineDestroy then sees the destroyed panel compare
    /// equal to null and stops.
    /// </summary>
    public void onClickIllustImg()
    {
        isActionIllust = false;
        TopPrefab.SetActive(true);
        Destroy(mIllust_Panel);
        Object_Illust.SetActive(false);
    }

    /// <summary>
    /// Leaves this screen by popping to the main scene.
    /// </summary>
    public void onClickBack()
    {
        Singleton<SceneManager>.Instance.popSceneForName(Strings.SCENE_MAIN, null);
    }

    /// <summary>
    /// index is 0-based into the Ending_Q XML entries, and the file is read on each call. The title
    /// is shown as is; "nnn" in the hint becomes a line break.
    /// </summary>
    public void openPopup_Ending_Q(int index)
    {
        List<EndingQData> ListEndingQ = new List<EndingQData>();

        if (ListEndingQ != null)
        {
            ListEndingQ.Clear();
        }

        ListEndingQ = XmlParser.Read<EndingQData>("xml/Remember/Ending_Q", false, false);

        Label_Enidng_Title.GetComponent<UILabel>().text = ListEndingQ[index].ending_title;
        Label_Ending_Hint.GetComponent<UILabel>().text = ListEndingQ[index].ending_hint.Replace("nnn", "\n");

        Debug.Log("ListEndingQ[index].ending_title : " + ListEndingQ[index].ending_title + "  ListEndingQ[index].ending_hint : " + ListEndingQ[index].ending_hint);

    }

    /// <summary>
    /// Clearing isActionPopup lets the back key leave the screen again.
    /// </summary>
    public void onClickEndingQ()
    {
        isActionPopup = false;
        closePopup(Popup_Ending_Q);
    }

    /// <summary>
    /// index is 0-based and selects the popup title from a nine-entry table, so it must be 0..8.
    /// </summary>
    private void openPopupBuyBehind(int index)
    {
        string[] names = {"최여름", "안세훈", "신지완", "하준수", "나해경", "임세아", "송가온", 
                                    "소해슬", "박다인"};

        openPopup(Popup_Behind);
        Popup_Behind.transform.FindChild("bg").FindChild("bg").FindChild("Label_Behind_Title")
                .GetComponent<UILabel>().text = names[index];
    }

    /// <summary>
    /// The price is 750 gold, checked here and deducted in setSaveBehind. For example, 749 gold
    /// closes the popup and shows Base's gold-shortage popup. A purchase does not start the story;
    /// Button_Behind must be tapped again.
    /// </summary>
    public void onClickBuyBehind(GameObject button)
    {
        if (button.name.Equals("Button_Buy"))
        {
            int mySaveGold = UserInfoManager.instance().getGold();

            if (mySaveGold < 750)
            {
                //부족해요.... 팝업
                closePopup(Popup_Behind);
                Base._instance.onPopupGoldEmpty();
            }
            else
            {
                setSaveBehind(mPersonal_Index - 1);
                closePopup(Popup_Behind);
            }
        }

        if (button.name.Equals("Button_No"))
        {
            closePopup(Popup_Behind);
        }
    }

    /// <summary>
    /// Order: purchase sound, deduct 750 gold, mark the behind story owned, the Base report call,
    /// then EventUpdateGold so gold displays can refresh.
    /// </summary>
    private void setSaveBehind(int index)
    {
        Base._instance.setSoundPlaySE("e_buy");
        UserInfoManager.instance().setMinusGold(750);
        UserInfoManager.instance().setSaveBehind(index, true);
        Base._instance.adbrixBehind(index);
        EventUpdateGold();
    }

    /// <summary>
    /// Expects a child named bg with a TweenAlpha; each open fades it from 0 to 1 over 0.7 s.
    /// </summary>
    private void openPopup(GameObject popup)
    {
        popup.SetActive(true);
        popup.transform.FindChild("bg").GetComponent<TweenAlpha>().enabled = true;
        popup.transform.FindChild("bg").GetComponent<TweenAlpha>().ResetToBeginning();
        popup.transform.FindChild("bg").GetComponent<TweenAlpha>().duration = 0.7f;
        popup.transform.FindChild("bg").GetComponent<TweenAlpha>().from = 0.0f;
        popup.transform.FindChild("bg").GetComponent<TweenAlpha>().to = 1.0f;
        popup.transform.FindChild("bg").GetComponent<TweenAlpha>().PlayForward();
    }

    /// <summary>
    /// Deactivates the popup straight away, with no fade.
    /// </summary>
    private void closePopup(GameObject popup)
    {
        popup.SetActive(false);
    }

    /// <summary>
    /// The back key is ignored while an illustration plays or the ending hint popup is open;
    /// otherwise it returns to the main scene.
    /// </summary>
    public override void onBackPressed()
    {
        if (isActionIllust)
        {
            return;
        }

        if (isActionPopup)
        {
            return;
        }

        onClickBack();
    }
}
