/*
 * Builds the settings scene: the common objects, then the settings menu with its caption line,
 * panel and music and sfx sliders, and finally Blanks for its remaining textures and materials.
 */
using UnityEngine;

namespace CurlingHost
{
	public static partial class Scenes
	{
		// A slider: its back, knob and fill parts.
		static GameObject ScrollBar(string name)
		{
			GameObject go = Obj(name);
			GUIScrollBarScript bar = go.AddComponent<GUIScrollBarScript>();
			// Each slider's five textures are named from its object, for example
			// "MusicScrollBarBack".
			bar.backTex = Tex(name + "Back");
			bar.sliderTex = Tex(name + "Slider");
			bar.leftTex = Tex(name + "Left");
			bar.centerTex = Tex(name + "Center");
			bar.rightTex = Tex(name + "Right");
			return go;
		}

		static void GameSetting()
		{
			Common();
			GameObject go = Obj("InterfaceMenuSetting");
			InterfaceMenuSettingScript menu = go.AddComponent<InterfaceMenuSettingScript>();
			menu.captionLine = CaptionLine().gameObject;
			menu.panel = Panel().gameObject;
			menu.musicScrollBar = ScrollBar("MusicScrollBar");
			menu.sfxScrollBar = ScrollBar("SfxScrollBar");
			Blanks(menu);
		}
	}
}
