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
				GameObject ads = Player.SceneRoot("ADLib");
				Player.SceneObject("BC21ADLib", ads.transform, typeof(BC21ADLib));
				Player.SceneRoot("FenrivikBilling", typeof(FenrivikBilling));
				Player.SceneRoot("AdpopcornHandler", typeof(AdpopcornHandler));
				Player.SceneRoot("FpsCounter", typeof(FpsCounter));
			}
		},
		{ Strings.SCENE_MAIN, () => Player.SceneRoot(Strings.SCENE_MAIN, typeof(MainManger)) },
		{ Strings.SCENE_INGAME, () =>
			{
				GameObject root = Player.SceneRoot(Strings.SCENE_INGAME, typeof(IngameScene));
				Player.SceneObject("Ingame", root.transform, typeof(Ingame));
				Player.SceneObject("Ingame_Note", root.transform, typeof(Ingame_Note));
				Player.SceneObject("GoldDisplay", root.transform, typeof(GoldDisplay));
			}
		},
		{ Strings.SCENE_STORE, () => Player.SceneRoot(Strings.SCENE_STORE, typeof(StoreManager)) },
		{ Strings.SCENE_DAYEND, () => Player.SceneRoot(Strings.SCENE_DAYEND, typeof(DayEndManager)) },
		{ Strings.SCENE_STORY, () => Player.SceneRoot(Strings.SCENE_STORY, typeof(StoryManager)) },
		{ Strings.SCENE_INFERENCE, () =>
			{
				GameObject root = Player.SceneRoot(Strings.SCENE_INFERENCE, typeof(InferenceManager));
				Player.SceneObject("Inference_Note", root.transform, typeof(Inference_Note));
			}
		},
		{ Strings.SCENE_REMEMBER, () =>
			{
				GameObject root = Player.SceneRoot(Strings.SCENE_REMEMBER, typeof(RememberScene));
				Player.SceneObject("GoldDisplay", root.transform, typeof(GoldDisplay));
			}
		},
		{ Strings.SCENE_TUTORIAL, () => Player.SceneRoot(Strings.SCENE_TUTORIAL, typeof(Scene)) },
		{ "ADSample", () =>
			{
				Player.SceneRoot("ADSample", typeof(BC21ADLibSample));
				GameObject ads = Player.SceneRoot("ADLib");
				Player.SceneObject("BC21ADLib", ads.transform, typeof(BC21ADLib));
			}
		},
	};

	public static void Main(string[] args)
	{
		Player.Run(Scenes, args.Length > 0 ? args[0] : "Boot", Console.In);
	}
}
