/*
 * Start-game confirmation. popupAnimationDefalutStart fades mDefalutStart in. The OK button then
 * wipes saved notebook and progress data, writes which of two play modes to start, tells
 * MainManger and pushes the in-game scene. The wipe in initThirdStart clears the 28 item slots, 9
 * person entries of 12 sub-entries each and the map skip flags. hiddenItemCheck then grants back
 * what the hidden-item flags unlock. Closing uses a 0.1 second fade-out whose end hides the object
 * and fires delegateCancel once.
 */
using UnityEngine;

public class Popup_Defalut_Start : Layer
{
	public delegate void onPopupBoxOK();
	public delegate void onPopupBoxCancel();
	
	public onPopupBoxOK delegateOK{
		get;
		set;
	}
	public onPopupBoxCancel delegateCancel{
		get;
		set;
	}
	public GameObject mDefalutStart;

	void Start()
	{
		
	}
	
	void Update()
	{
	}

	/// <summary>
	/// Unlike the other popups, ending the layer plays the fade-out instead of hiding at once.
	/// </summary>
	public override void onEndLayer ()
	{
		onDefalutStartCancel ();
	}

	void Awake()
	{
		this.isStatic = true;
	}

	public void onPopupInEnd()
	{
	}

	public void onPoppupOutEndOK()
	{
		this.gameObject.SetActive(false);
		if (delegateOK != null) {
			delegateOK ();
		}
		delegateOK = null;
		delegateCancel = null;
	}
	
	public void onPoppupOutEndCancel()
	{
		this.gameObject.SetActive(false);
		if (delegateCancel != null) {
			delegateCancel();
		}
		delegateOK = null;
		delegateCancel = null;
	}

	public void popupAnimationDefalutStart()
	{
		AnimationUtil.PopupAlphaIn(mDefalutStart.gameObject, new EventDelegate.Callback(onPopupInEnd), 1.0f);
		this.gameObject.SetActive(true);
	}

	public void onDefalutStartCancel()
	{
		AnimationUtil.PopupAlphaOut(mDefalutStart.gameObject, new EventDelegate.Callback(onPoppupOutEndCancel), 0.1f);
	}

	public void onClickDefalutStart(GameObject  button)
	{
		if (button.gameObject.name.Equals("Button_Ok")) {
			// 시작
			int index = UserInfoManager.instance().getSavePlay();

			// initThirdStart rewrites the saved play index to 0 or 1 before startBtnUI reads it
			// again, so startBtnUI gets the normalized value.
			initThirdStart(index);
			
			MainManger._instance.startBtnUI(UserInfoManager.instance().getSavePlay());
			
			// The fade-out starts before the scene push; its end callback hides this popup later.
			onDefalutStartCancel();

			SceneManager.Instance.pushScene(Strings.SCENE_INGAME);
		}
		
		if (button.gameObject.name.Equals("Button_Close")) {
			onDefalutStartCancel();
		}
	}

	private void initThirdStart(int index)
	{
		// Both branches reset the same data and differ only in the play index written: 0 stays 0,
		// and any other value, for example 2, is stored as 1.
		if (index == 0) {
			UserInfoManager.instance ().setSaveNoteNew (false);
			UserInfoManager.instance ().setSaveBookMarkItem (false);
			UserInfoManager.instance ().setSaveBookMarkPerson (false);
			
			// Each of the 28 item slots has its new flag and its owned flag cleared.
			for (int i=0; i<28; i++) {
				UserInfoManager.instance ().setSaveItem_Item_New (i, false);
				UserInfoManager.instance ().setSaveItem_Item (i, false);
			}
			
			// Each of the 9 person entries has its new flag cleared, along with all 12 of its
			// sub-entries.
			for (int i=0; i<9; i++) {
				UserInfoManager.instance ().setSaveItem_Person_New (i, false);
				
				for (int j=0; j<12; j++) {
					UserInfoManager.instance ().setSaveItem_Person (i, j, false);
				}
			}

			UserInfoManager.instance ().setSavePlay (0);

			UserInfoManager.instance().setSaveDay( 0 );
			UserInfoManager.instance().setSaveDayClueCnt( 0 );
			
			UserInfoManager.instance ().setSavePologue (false);
			UserInfoManager.instance ().setSaveTutorial (false);

			UserInfoManager.instance().setSaveEnergy( 0 );
			UserInfoManager.instance().setSaveInferecneIndex( 0 );
			UserInfoManager.instance().setSaveInferenceQuizNum( 0 );
			
		} else {

			UserInfoManager.instance ().setSaveNoteNew (false);
			UserInfoManager.instance ().setSaveBookMarkItem (false);
			UserInfoManager.instance ().setSaveBookMarkPerson (false);

			for (int i=0; i<28; i++) {
				UserInfoManager.instance ().setSaveItem_Item_New (i, false);
				UserInfoManager.instance ().setSaveItem_Item (i, false);
			}

			for (int i=0; i<9; i++) {
				UserInfoManager.instance ().setSaveItem_Person_New (i, false);
				
				for (int j=0; j<12; j++) {
					UserInfoManager.instance ().setSaveItem_Person (i, j, false);
				}
			}
			
			UserInfoManager.instance ().setSavePlay (1);
			
			UserInfoManager.instance().setSaveDay( 0 );
			UserInfoManager.instance().setSaveDayClueCnt( 0 );
			
			UserInfoManager.instance ().setSavePologue (false);
			UserInfoManager.instance ().setSaveTutorial (false);
			
			UserInfoManager.instance().setSaveEnergy( 0 );
			UserInfoManager.instance().setSaveInferecneIndex( 0 );
			UserInfoManager.instance().setSaveInferenceQuizNum( 0 );
		}

		// The skip flag is cleared for each map name in Strings.MAP_NAME_SKIP.
		for (int i = 0; i < Strings.MAP_NAME_SKIP.Length; i++) {
			UserInfoManager.instance().setSaveSkip(Strings.MAP_NAME_SKIP[i], false);
		}

		// This runs after the wipe, so the hidden-item grants survive it.
		hiddenItemCheck ();
	}

	private void hiddenItemCheck()
	{
		// Hidden flags 1 to 4 restore item slots 21 to 24, and flag 5 restores person entry 5,
		// sub-entry 3.
		if( UserInfoManager.instance().getSaveHiddenItem(1) )
		{
			UserInfoManager.instance().setSaveItem_Item(21, true);
		}
		
		if( UserInfoManager.instance().getSaveHiddenItem(2) )
		{
			UserInfoManager.instance().setSaveItem_Item(22, true);
		}
		
		if( UserInfoManager.instance().getSaveHiddenItem(3) )
		{
			UserInfoManager.instance().setSaveItem_Item(23, true);
		}
		
		if( UserInfoManager.instance().getSaveHiddenItem(4) )
		{
			UserInfoManager.instance().setSaveItem_Item(24, true);
		}
		
		if( UserInfoManager.instance().getSaveHiddenItem(5) )
		{
			UserInfoManager.instance().setSaveItem_Person(5, 3, true);
		}
	}

}
