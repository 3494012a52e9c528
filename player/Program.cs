// The start: does the host's part of a Unity player and no more. It hands the engine stand-in the table of
// scenes (for each scene, the root objects and the game components they hold) and runs its console loop.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Program
{
	public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>
	{
		{ "Boot", () =>
			{
				Player.SceneRoot("Boot", typeof(Scene));
				Base game = Player.SceneRoot("Base", typeof(Base)).GetComponent<Base>();
				// The popups are held hidden in the scene until Base opens them.
				foreach (Layer popup in new Layer[] { game.Popup_Note, game.Popup_GameOver, game.Popup_GameOver_2, game.Popup_Back,
					game.Popup_Start, game.Popup_Defalut_Start, game.Popup_All_Item })
				{
					popup.gameObject.SetActive(false);
				}
				game.Popup_Download_2.SetActive(false);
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
				// The prologue, the map and the room view are held hidden until IngameScene shows them.
				IngameScene ingame = root.GetComponent<IngameScene>();
				ingame.Object_Prologue_.SetActive(false);
				ingame.Object_Map.SetActive(false);
				ingame.Object_InGame.SetActive(false);
				Player.SceneObject("Ingame", root.transform, typeof(Ingame));
				Player.SceneObject("Ingame_Note", root.transform, typeof(Ingame_Note));
				Player.SceneObject("GoldDisplay", root.transform, typeof(GoldDisplay));
			}
		},
		{ Strings.SCENE_STORE, () => Player.SceneRoot(Strings.SCENE_STORE, typeof(StoreManager)) },
		{ Strings.SCENE_DAYEND, () =>
			{
				// The in-app choice and its confirmation are held hidden until a 3333 row opens them.
				DayEndManager dayEnd = Player.SceneRoot(Strings.SCENE_DAYEND, typeof(DayEndManager)).GetComponent<DayEndManager>();
				dayEnd.Popup_Inapp_Select.SetActive(false);
				dayEnd.Popup_Inapp_Select_2.SetActive(false);
			}
		},
		{ Strings.SCENE_STORY, () =>
			{
				// The ending and item popups are held hidden until a script row opens them.
				StoryManager story = Player.SceneRoot(Strings.SCENE_STORY, typeof(StoryManager)).GetComponent<StoryManager>();
				foreach (GameObject popup in new GameObject[] { story.Popup_End, story.Popup_Info, story.Info_Place })
				{
					popup.SetActive(false);
				}
			}
		},
		{ Strings.SCENE_INFERENCE, () =>
			{
				GameObject root = Player.SceneRoot(Strings.SCENE_INFERENCE, typeof(InferenceManager));
				// The choice popup and the item panel are held hidden until a script row opens them.
				root.GetComponent<InferenceManager>().Popup_Select.SetActive(false);
				root.GetComponent<InferenceManager>().Info_Place.SetActive(false);
				Player.SceneObject("Inference_Note", root.transform, typeof(Inference_Note));
			}
		},
		{ Strings.SCENE_REMEMBER, () =>
			{
				RememberScene remember = Player.SceneRoot(Strings.SCENE_REMEMBER, typeof(RememberScene)).GetComponent<RememberScene>();
				// The room opens on the profiles tab; the other tabs, the popups and the overlays are held hidden.
				foreach (GameObject part in new GameObject[] { remember.Dream, remember.Ending, remember.Object_Illust, remember.NoiseAnimation,
					remember.Popup_Ending_Q, remember.Popup_Behind })
				{
					part.SetActive(false);
				}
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

	// The ad library under its parent object. The ad panels are held hidden until an ad is asked for; the end
	// popups' cancel buttons close them (BC21ADLib.CloseADEnd presses them on a second back key).
	static void AdLib()
	{
		GameObject ads = Player.SceneRoot("ADLib");
		BC21ADLib lib = Player.SceneObject("BC21ADLib", ads.transform, typeof(BC21ADLib)).GetComponent<BC21ADLib>();
		foreach (GameObject panel in new GameObject[] { lib.front, lib.mid, lib.alert, lib.icon[0], lib.icon[1], lib.end[0], lib.end[1] })
		{
			panel.SetActive(false);
		}
		UnityEngine.UI.Image[] cancels = { lib.endPortImage[1], lib.endLandImage[1] };
		for (int i = 0; i < cancels.Length; i++)
		{
			GameObject end = lib.end[i];
			cancels[i].GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => { end.SetActive(false); lib.NGUIUICameraInput(true); lib.BecomeAdPluginShowBannerMain(); });
		}
	}

	public static void Main(string[] args)
	{
		Player.Run(Scenes, args.Length > 0 ? args[0] : "Boot", Console.In);
	}
}
