/*
 * Drives the title screen: on enable it restores the start buttons, sound button and yellow button
 * from saved UserInfoManager flags, shows a pending game-over popup, and grants hidden-item
 * unlocks. Button clicks go through onClickStart, which picks an action by the clicked object's
 * name and either opens a popup on Base._instance or pushes a scene. The sound helpers write the
 * sound, effect and vibration flags together and start or stop audio to match. _instance is
 * reassigned each time the object is enabled.
 */
using UnityEngine;

public class MainManger : Scene
{
	/// <summary>
	/// Saved play state read in OnEnable: 0 selects the new-game layout and 1 the load layout in
	/// startBtnUI.
	/// </summary>
	int mPlay = 0;

	public GameObject Button_Start_1;
	public GameObject Button_Start_2;
	public GameObject Sprite_Main;

	public GameObject Label_Down;
	public GameObject Button_SoundOnOff;

	public UI2DSprite mSprite_Feather;
	public UI2DSprite mSpriteTest;

	public GameObject Button_Yellow;


	public string toDayDate{ get; set;}

	/// <summary>
	/// Assigned in OnEnable, so it refers to whichever MainManger was enabled last.
	/// </summary>
	public static MainManger _instance{ get; set;}

	void Update() {
		// With the ad-hide flag unset, Escape requests the end ad instead of quitting; the
		// application quits only when that flag is set.
		if( Input.GetKeyDown( KeyCode.Escape ) ) { // Back Button(Anroid)
			if(!UserInfoManager.instance().getSaveADHide()){
				BC21ADLib.ReqADEnd();
			}else{
				Application.Quit();
			}
		}
	}

	void OnEnable ()
	{
		YellowID();

		if(PelraRaPlugin.Instance.isInitSuccess && !UserInfoManager.instance().getSaveADHide())
		{
			BC21ADLib.ReqADFront (ClosedAdFrontDel);
		}

		// The saved UI state is applied after the front ad is requested.
		_instance = this;

		//Set title UI
		mPlay = UserInfoManager.instance().getSavePlay();
		this.startBtnUI (mPlay);

		//Check sound button UI
		UISound (UserInfoManager.instance ().getSaveSoundOnOff ());

		// 게임오버시 팝업
		if (Base._instance.getStoryType().Equals (Strings.TYPE_GAMEOVER)) {

			// 게임 오버 Prefab 활성화
			Base._instance.onPopupGameOver();

			// 게임오버 초기화
			Base._instance.setStoryType(string.Empty);

		}else if (Base._instance.getStoryType().Equals (Strings.TYPE_GAMEOVER_ENDING)) {

			// 에필로그 게임 오버
			Base._instance.onPopupGameOver_2();

			// 게임오버 초기화
			Base._instance.setStoryType(string.Empty);
		}

		// 1.1. 진엑스트라 히든 체크
		this.hiddenItemCheck ();
	}

	/**
	 * @hiddenItemCheck 
	 * @brief Unlock the hidden item.
	 */
	private void hiddenItemCheck ()
	{
		// HATE_RIBBON_COLOR_NORMAL = 21;			// 사랑을 흩날리는 리본(중복X, 일반 컬러)
		// HATE_RIBBON_COLOR_YELLOW = 22;			// 사랑을 흩날리는 리본(중복X, 노란 컬러)
		if (UserInfoManager.instance().getSaveHiddenItem(1)) {
			UserInfoManager.instance().setSaveItem_Item(21, true);
		}
		// 콜리폿
		if (UserInfoManager.instance().getSaveHiddenItem(2)) {
			UserInfoManager.instance().setSaveItem_Item(22, true);
		}
		// SHE_DESTRUCTION_CAPSULE_HOLD = 23;		// 그녀가 마지막으로 남긴 파괴 캡슐(중복X, 파괴 캡슐 파괴된 상태)
		if (UserInfoManager.instance().getSaveHiddenItem(3)) {
			UserInfoManager.instance().setSaveItem_Item(23, true);
		}
		//REQUEST_FOR_DEFENSIVE = 24;			// 사히코의 의뢰서(중복X, 종이 끄트머리 펼쳐져 있음)
		if (UserInfoManager.instance().getSaveHiddenItem(4)) {
			UserInfoManager.instance().setSaveItem_Item(24, true);
		}
		if (UserInfoManager.instance().getSaveHiddenItem(5)) {
			// 배틀 지오라마 풀버전
			UserInfoManager.instance().setSaveItem_Person(5, 3, true);
		}
	}
	/* 전면광고 딜리게이트 */
	private void ClosedAdFrontDel ( )
	{
		// Ad-close callback passed to ReqADFront in OnEnable.
		bool result = true;
		if (result) {}
	}
	public void startBtnUI (int play)
	{
		// Only 0 and 1 are handled; any other value leaves the title UI unchanged. For example,
		// play = 1 tints the feather to (0,1,1,1), shows Button_Start_2 and loads the second
		// background.
		if (play == 0) { //new play
			
			mSprite_Feather.color = new Color(1f,1f,1f,1f);

			Button_Start_1.SetActive(true);
			Button_Start_2.SetActive(false);
			
			Sprite_Main.GetComponent<UI2DSprite> ().sprite2D = Resources.Load<Sprite> ("Image/background/bg_main1");
			// Requires Sprite_Main to have a child "title" with a child "_title" carrying a
			// UI2DSprite.
			Sprite_Main.transform.FindChild ("title").FindChild ("_title").GetComponent<UI2DSprite> ().sprite2D = Resources.Load<Sprite> ("Image/Main/bg_main1_1");
			
		}else if (play == 1) { //load
			
			mSprite_Feather.color = new Color(0f,1f,1f,1f);

			Button_Start_2.SetActive(true);
			Button_Start_1.SetActive(false);
			
			Sprite_Main.GetComponent<UI2DSprite> ().sprite2D = Resources.Load<Sprite> ("Image/background/bg_main2");
			Sprite_Main.transform.FindChild ("title").FindChild ("_title").GetComponent<UI2DSprite> ().sprite2D = Resources.Load<Sprite> ("Image/Main/bg_main1_2");
			
		}
	}
	
	public void onClickAccount()
	{
		Application.OpenURL("http://admin.adpartner.example/provision/provision.php?lang=ko");
	}
	
	public void onClickStart(GameObject button)
	{
		// sound effect
		Base._instance.setSoundPlaySE ("e_button");

		//Check does download story
		if (!UserInfoManager.instance().getSaveDownload()) {
			// Until the story download is saved, every button opens the download popup and nothing
			// else runs.
			Base._instance.onPopupDownload();
			
			return;
		}
		
		// The checks are separate ifs rather than else-ifs, but button names differ, so only one
		// branch acts per click.
		if (button.name.Equals ("setting")) {
			Base._instance.onPopupMenu ();
		}
		
		if (button.name.Equals ("event")) {
			Base._instance.onPopupEvent ();
		}
		
		if (button.name.Equals ("coupon")) {

			//start coupon
			bool checkCoupon = UserInfoManager.instance().getSaveCoupon();
			// 쿠폰이벤트에 참여하지 않았다면
			if(!checkCoupon){
				Popup_Coupon popup_Coupon = (Instantiate(Resources.Load<Popup_Coupon>("Prefab/Popup_Coupon")) as Popup_Coupon);
				popup_Coupon.transform.parent = this.transform;
				popup_Coupon.transform.localScale = new Vector3(1f, 1f, 1f);
				popup_Coupon.transform.localPosition = new Vector3(1, 1, 1);
				popup_Coupon.gameObject.SetActive(true);

				popup_Coupon.popupAnimation();
			}else{
				// Toast text: already joined the coupon event.
				PelraRaPlugin.Instance.showToast("이미 쿠폰이벤트에 참여하셨습니다.");
				return;
			}
		}
		
		// start_1 and start_2 run the same logic; startBtnUI shows only one of them at a time.
		if (button.name.Equals ("start_1")) {
			
			// 다운로드 xml 이 있고, 버전이 바뀌었으면 변경 
			Base._instance.settingDownload ();
			
			//Check has Save data
			if (UserInfoManager.instance().getSaveThirdPlay ()) {
				Base._instance.onPopupStart ();
				
			} else if (!UserInfoManager.instance().getSavePologue ()
			           && !UserInfoManager.instance().getSaveTutorial ()) {
				
				//플레이 저장 유무
				Singleton<SceneManager>.Instance.pushScene (Strings.SCENE_INGAME, null);
				
			} else {
				Base._instance.onPopupDefalutStart ();
			}
		}
		
		if (button.name.Equals ("start_2")) {
			
			// 다운로드 xml 이 있고, 버전이 바뀌었으면 변경 
			Base._instance.settingDownload ();
			
			//Check has Save data
			if (UserInfoManager.instance().getSaveThirdPlay ()) {
				Base._instance.onPopupStart ();
				
			} else if (!UserInfoManager.instance().getSavePologue ()
			           && !UserInfoManager.instance().getSaveTutorial ()) {
				
				//플레이 저장 유무
				Singleton<SceneManager>.Instance.pushScene (Strings.SCENE_INGAME, null);
				
			} else {
				Base._instance.onPopupDefalutStart ();
			}
		}
		
		if (button.name.Equals ("load")) {

			//Restore to save game
			Base._instance.settingDownload ();
			
			//팝업 메뉴창
			bool type_0 = UserInfoManager.instance().getSaveThirdPlay ();
			//프롤로그 플레이 체크
			bool type_1 = UserInfoManager.instance().getSavePologue ();
			//튜토리얼 플레이 체크
			bool type_2 = UserInfoManager.instance().getSaveTutorial ();
			
			//팝업 스타트 창
			if (type_0 && !type_1 && !type_2) {
				Base._instance.onPopupStart ();
			} else if (!type_1 && !type_2) { //플레이 저장 유무
				Singleton<SceneManager>.Instance.pushScene (Strings.SCENE_INGAME, null);
			} else if (type_1 && !type_2) { //튜토리얼
				Singleton<SceneManager>.Instance.pushScene (Strings.SCENE_TUTORIAL, null);
			} else {
				string lastScene = UserInfoManager.instance().getSaveLastScene();
				// An empty saved scene name falls back to the in-game scene.
				if(!lastScene.Equals(string.Empty)){
					Singleton<SceneManager>.Instance.pushScene (lastScene, null);
				}else{
					Singleton<SceneManager>.Instance.pushScene (Strings.SCENE_INGAME, null);
				}
				Debug.Log("마지막 저장 씬 : " + UserInfoManager.instance().getSaveLastScene());
			}

			// 1.1. 진엑스트라 히든 체크
			this.hiddenItemCheck ();
		}
		
		if (button.name.Equals ("remember")) {
			
			//Restore to save game
			Base._instance.settingDownload ();

			Singleton<SceneManager>.Instance.pushScene (Strings.SCENE_REMEMBER, null);
		}
		if (button.name.Equals ("Button_Yellow")) {
			// The yellow popup opens only while the yellow flag is still unset, matching the
			// button's visibility in YellowID.
			if (!UserInfoManager.instance().getSaveYellow()) {
				Base._instance.onPopupYellow();
			}
		}
	}

	public EventDelegate eventDelegateTemplate(GameObject objectParam, string eventName)
	{
		// Builds a delegate that calls the method named eventName on this object's MainManger. The
		// method needs at least one parameter, because slot 0 is set to objectParam typed as
		// GameObject, as onClickStart expects.
		EventDelegate result = new EventDelegate(gameObject.GetComponent<MainManger>(), eventName);

		EventDelegate.Parameter parameter = new EventDelegate.Parameter();

		parameter.obj = objectParam;

		parameter.expectedType = typeof(GameObject);

		result.parameters[0] = parameter;

		return result;
	}

	public void onClickSoundOnOff(){
		
		// Flips the saved sound flag, then UISound reapplies the sprite and the matching audio
		// state.
		if (!UserInfoManager.instance ().getSaveSoundOnOff ()) {
			UserInfoManager.instance ().setSaveSoundOnOff (true);
		} else {
			UserInfoManager.instance ().setSaveSoundOnOff (false);
		}
		
		UISound (UserInfoManager.instance ().getSaveSoundOnOff ());
	}

	//check the sound
	private void soundCheck( bool soundCheck ){
		// Writes the sound, effect and vibration flags to the same value. A true value stops all
		// audio and a false value plays "b_main".
		if ( soundCheck ) {
			UserInfoManager.instance ().setSaveSoundOnOff (true); UserInfoManager.instance ().setSaveSEOnOff (true);
			UserInfoManager.instance ().setSaveVibeOnOff (true);
			AudioController.StopAll();
		} else {
			UserInfoManager.instance ().setSaveSoundOnOff (false); UserInfoManager.instance ().setSaveSEOnOff (false);
			UserInfoManager.instance ().setSaveVibeOnOff (false);
			AudioController.PlayMusic ("b_main");
		}
	}
	
	private void UISound( bool check ){
		if (check) {
			// A saved true shows the "btn_sound_off" sprite, and a saved false shows
			// "btn_sound_on".
			Button_SoundOnOff.GetComponent<UIButton> ().normalSprite = "btn_sound_off";
			soundCheck (check);
		} else {
			Button_SoundOnOff.GetComponent<UIButton> ().normalSprite = "btn_sound_on";
			soundCheck (check);
		}
	}
	
	public override void onBackPressed()
	{
		if (Base._instance.isActionDownload) {
			return;
		}
	}
	
	public override void removeLayer( Layer layer )
	{
		base.removeLayer( layer );
	}

	void OnApplicationPause(bool pause) { //app on/off
		// Rechecked on pause and resume, so a yellow flag saved while the app was in the
		// background updates the button.
		YellowID ();
	}

	void YellowID(){
		// The button stays visible only while the yellow flag is unset.
		if (UserInfoManager.instance ().getSaveYellow ()) {
			Button_Yellow.SetActive(false);
		} else {
			Button_Yellow.SetActive(true);
		}
	}
}
