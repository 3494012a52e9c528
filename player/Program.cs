// The start: does the host's part of a Unity player and no more. It hands the engine stand-in the table of
// scenes (for each scene, the root objects and the game components they hold) and runs its console loop.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>
	{
		{ "Boot", () =>
			{
				Player.SceneRoot("Boot", typeof(Scene));
				Base game = Player.SceneRoot("Base", typeof(Base)).GetComponent<Base>();
				// The popups and the fade are held hidden in the scene until Base opens them; the download parts lie in
				// the download popup.
				Hidden(game.Popup_Note.gameObject, game.Popup_GameOver.gameObject, game.Popup_GameOver_2.gameObject, game.Popup_Back.gameObject,
					game.Popup_Start.gameObject, game.Popup_Defalut_Start.gameObject, game.Popup_All_Item.gameObject, game.Popup_Download_2,
					game.Popup_Download_Btn, game.mFadeInOut);
				foreach (GameObject part in new[] { game.Popup_DownMent, game.Label_Down, game.Popup_Download_Btn, game.ProgressBar, game.mLabelProgress, game.mLabelCount, game.mLabel_Text.gameObject })
				{
					part.transform.SetParent(game.Popup_Download_2.transform);
				}
				AdLib();
				Player.SceneRoot("FenrivikBilling", typeof(FenrivikBilling));
				Player.SceneRoot("AdpopcornHandler", typeof(AdpopcornHandler));
				Player.SceneRoot("FpsCounter", typeof(FpsCounter));
			}
		},
		{ Strings.SCENE_MAIN, () => Player.SceneRoot(Strings.SCENE_MAIN, typeof(MainManger)) },
		{ Strings.SCENE_INGAME, () =>
			{
				GameObject root = Player.SceneRoot(Strings.SCENE_INGAME, typeof(IngameScene));
				// The prologue, the map, its floors but the first, the room view, the talk, the fade and the dormitory's
				// buttons are held hidden until IngameScene shows them; the room's popups, clues and hidden-item buttons
				// until a row opens them.
				IngameScene ingame = root.GetComponent<IngameScene>();
				Hidden(ingame.Object_Prologue_, ingame.Object_Map, ingame.Object_InGame, ingame.Defalut_Talk, ingame.mFadeInOut, ingame.Button_Store, ingame.Button_DayEnd);
				Hidden(ingame.Object_Map_F.Skip(1).Take(3).ToArray());
				Ingame room = Player.SceneObject("Ingame", root.transform, typeof(Ingame)).GetComponent<Ingame>();
				Hidden(room.Popup, room.Popup_Select, room.Popup_Info, room.Popup_Char_Select, room.Popup_Msg_Select, room.Popup_MoveStore, room.Object_Clue, room.Murder_Place);
				Hidden(room.Button_Hidden.Take(5).ToArray());
				Player.SceneObject("Ingame_Note", root.transform, typeof(Ingame_Note));
				Player.SceneObject("GoldDisplay", root.transform, typeof(GoldDisplay));
			}
		},
		{ Strings.SCENE_STORE, () =>
			{
				// The popups and the item list are held hidden until the store opens them.
				StoreManager store = Player.SceneRoot(Strings.SCENE_STORE, typeof(StoreManager)).GetComponent<StoreManager>();
				Hidden(store.Popup, store.Popup_Select, store.Popup_Buy, store.Popup_Buy_Check, store.Item_ScrollView);
			}
		},
		{ Strings.SCENE_DAYEND, () =>
			{
				// The in-app choice and its confirmation, the illustration, typing, murder-place and item panels are held
				// hidden until a row opens them.
				DayEndManager dayEnd = Player.SceneRoot(Strings.SCENE_DAYEND, typeof(DayEndManager)).GetComponent<DayEndManager>();
				Hidden(dayEnd.Popup_Inapp_Select, dayEnd.Popup_Inapp_Select_2, dayEnd.Illust_Object, dayEnd.illust1, dayEnd.illust2, dayEnd.Label_Typing,
					dayEnd.Murder_Place, dayEnd.Info_Place);
				Crime(dayEnd.CrimeAnimation, typeof(CrimeAnimation_2));
			}
		},
		{ Strings.SCENE_STORY, () =>
			{
				// The ending and item popups are held hidden until a script row opens them.
				StoryManager story = Player.SceneRoot(Strings.SCENE_STORY, typeof(StoryManager)).GetComponent<StoryManager>();
				Hidden(story.Popup_End, story.Popup_Info, story.Info_Place);
				Crime(story.CrimeAnimation, typeof(CrimeAnimation));
				Shake(story.mCameraShake);
			}
		},
		{ Strings.SCENE_INFERENCE, () =>
			{
				InferenceManager inference = Player.SceneRoot(Strings.SCENE_INFERENCE, typeof(InferenceManager)).GetComponent<InferenceManager>();
				// The choice popup and the item panel are held hidden until a script row opens them.
				Hidden(inference.Popup_Select, inference.Info_Place);
				Shake(inference.mCameraShake);
				Player.SceneObject("Inference_Note", inference.transform, typeof(Inference_Note));
			}
		},
		{ Strings.SCENE_REMEMBER, () =>
			{
				RememberScene remember = Player.SceneRoot(Strings.SCENE_REMEMBER, typeof(RememberScene)).GetComponent<RememberScene>();
				// The room opens on the profiles tab; the other tabs, the popups and the overlays are held hidden.
				Hidden(remember.Dream, remember.Ending, remember.Object_Illust, remember.NoiseAnimation, remember.Popup_Ending_Q, remember.Popup_Behind);
				Player.SceneObject("GoldDisplay", remember.transform, typeof(GoldDisplay));
			}
		},
		{ Strings.SCENE_TUTORIAL, () => Player.SceneRoot(Strings.SCENE_TUTORIAL, typeof(Scene)) },
		{ "ADSample", () =>
			{
				Player.SceneRoot("ADSample", typeof(BC21ADLibSample));
				AdLib();
			}
		},
	};

	// Parts a scene holds hidden until the game shows them.
	static void Hidden(params GameObject[] parts)
	{
		foreach (GameObject part in parts)
		{
			part.SetActive(false);
		}
	}

	// The crime overlay: its animation's clip calls CrimeAnimationEnd as it ends; held hidden until a row shows it.
	static void Crime(GameObject overlay, Type component)
	{
		overlay.AddComponent(component);
		AnimationClip clip = new AnimationClip();
		clip.AddEvent(new AnimationEvent { time = 1f, functionName = "CrimeAnimationEnd" });
		Animation animation = overlay.GetComponent<Animation>();
		animation.AddClip(clip, "CrimeAnimation");
		animation.clip = clip;
		Hidden(overlay);
	}

	// The shake's camTransform is left empty in the scene, so it shakes its own object (its Awake's fallback).
	static void Shake(GameObject holder)
	{
		holder.AddComponent<CameraShake>().camTransform = null;
	}

	// The ad library under its parent object. The ad panels are held hidden until an ad is asked for; the end
	// popups' cancel buttons close them (BC21ADLib.CloseADEnd presses them on a second back key), as the alert's
	// cancel closes it; the alert's OK opens its link.
	static void AdLib()
	{
		GameObject ads = Player.SceneRoot("ADLib");
		BC21ADLib lib = Player.SceneObject("BC21ADLib", ads.transform, typeof(BC21ADLib)).GetComponent<BC21ADLib>();
		Hidden(lib.front, lib.mid, lib.alert, lib.icon[0], lib.icon[1], lib.end[0], lib.end[1]);
		UnityEngine.UI.Image[] cancels = { lib.endPortImage[1], lib.endLandImage[1] };
		for (int i = 0; i < cancels.Length; i++)
		{
			GameObject end = lib.end[i];
			cancels[i].GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => { end.SetActive(false); lib.NGUIUICameraInput(true); lib.BecomeAdPluginShowBannerMain(); });
		}
		lib.alertImage[1].GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => { lib.alert.SetActive(false); lib.NGUIUICameraInput(true); });
		lib.alertImage[2].GetComponent<UnityEngine.UI.Button>().onClick.AddListener(lib.OpenURLAlert);
	}

	public static void Main(string[] args)
	{
		Player.Run(Scenes, args.Length > 0 ? args[0] : "Boot", Console.In);
	}
}
