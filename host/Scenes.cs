// What the scene files did: each builder creates, in code, the objects that the scripts of a scene find or
// are handed, with their inspector values. Textures, meshes, materials and clips are blank objects.
using UnityEngine;

namespace CurlingHost
{
	public static partial class Scenes
	{
		public static void Register()
		{
			Engine.RegisterScene(ScenesList.MainMenuScene, MainMenu);
			Engine.RegisterScene(ScenesList.GameSettingScene, GameSetting);
			Engine.RegisterScene(ScenesList.GameScene, GameScene);
			Engine.RegisterScene(ScenesList.HelpScene, HelpScene);
			Engine.RegisterScene(ScenesList.StatisticsScene, Statistics);
			Engine.RegisterAsset("Prefabs/TextTeplate", TextTemplate());
		}

		// The prefab that TextCamera.createTextObject instantiates.
		static GameObject TextTemplate()
		{
			GameObject prefab = Engine.Prefab("TextTeplate");
			prefab.AddComponent<TextMesh>();
			prefab.AddComponent<MeshRenderer>();
			prefab.AddComponent<HotLocalize>();
			return prefab;
		}

		internal static Texture2D Tex(string name) { return new Texture2D(name); }

		// Every texture and material field the builder left unset gets a blank one named after the field
		// (a flag "USAFlagTex" is named "flagUSA").
		internal static void Blanks(object script)
		{
			foreach (System.Reflection.FieldInfo f in script.GetType().GetFields())
			{
				if (f.GetValue(script) != null) continue;
				if (f.FieldType == typeof(Texture2D)) f.SetValue(script, Tex(f.Name.EndsWith("FlagTex") ? "flag" + f.Name.Replace("FlagTex", "") : f.Name));
				if (f.FieldType == typeof(Material)) f.SetValue(script, new Material(f.Name));
			}
		}

		internal static GameObject Obj(string name, GameObject parent = null)
		{
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.parent = parent.transform;
			return go;
		}

		// A GUITexture object: a zero scale, so its pixel inset alone places it.
		internal static GameObject GuiTexture(string name, Texture2D texture = null, GameObject parent = null)
		{
			GameObject go = Obj(name, parent);
			go.transform.localScale = Vector3.zero;
			go.AddComponent<GUITexture>().texture = texture;
			return go;
		}

		// A 3D text with its renderer; withGuiText adds the GUIText that some scripts read as well.
		internal static GameObject Text(string name, bool withGuiText = false, GameObject parent = null)
		{
			GameObject go = Obj(name, parent);
			go.AddComponent<TextMesh>();
			go.AddComponent<MeshRenderer>();
			if (withGuiText) go.AddComponent<GUIText>();
			return go;
		}

		internal static T Button<T>(string name, string caption, Rect rect) where T : GUIButtonScript
		{
			GameObject go = GuiTexture(name);
			T button = go.AddComponent<T>();
			button.buttonCaption = caption;
			button.rect = rect;
			button.noneActiveTex = Tex(name + "Tex");
			button.activeTex = Tex(name + "ActiveTex");
			button.textSize = FontSize.Big;
			button.buttonText = Text(name + "Text");
			return button;
		}

		internal static CaptionLineScript CaptionLine(string name = "CaptionLine")
		{
			CaptionLineScript line = Obj(name).AddComponent<CaptionLineScript>();
			line.leftTex = Tex("captionLeft");
			line.centerTex = Tex("captionCenter");
			line.rightTex = Tex("captionRight");
			line.yellowTex = Tex("stoneYellow");
			line.greenTex = Tex("stoneGreen");
			line.blueTex = Tex("stoneBlue");
			line.redTex = Tex("stoneRed");
			line.logoTex = Tex("captionLogo");
			return line;
		}

		internal static GUIPanelScript Panel(string name = "Panel")
		{
			GUIPanelScript panel = Obj(name).AddComponent<GUIPanelScript>();
			panel.topTex = Tex("panelTop");
			panel.centerTex = Tex("panelCenter");
			panel.downTex = Tex("panelDown");
			return panel;
		}

		// In every scene: the camera that places the 3D texts, and the receiver of the Java side's replies.
		static void Common()
		{
			GameObject textCamera = Obj("TextCamera");
			textCamera.tag = "TextCamera";
			textCamera.transform.position = new Vector3(0, 0, -100);
			textCamera.AddComponent<Camera>();
			textCamera.AddComponent<TextCamera>();

			GameObject receiver = Obj("PluginMessageReciever");
			receiver.AddComponent<PluginMessageReciever>();
			receiver.AddComponent<RateDialogCounter>();
		}

		// The services that MainMenu creates and that keep themselves across scenes.
		static void Services()
		{
			Obj("Localization").AddComponent<Localization>();
			Obj("FontManager").AddComponent<FontManager>();
			Obj("SoundManager").AddComponent<SoundManager>();
			Obj("StatisticManager").AddComponent<StatisticManager>();
			ConfirmBoxScript box = Obj("ConfirmBox").AddComponent<ConfirmBoxScript>();
			box.backgroundTex = Tex("confirmBackground");
			box.backTopTex = Tex("confirmTop");
			box.backMiddleTex = Tex("confirmMiddle");
			box.backBottomTex = Tex("confirmBottom");
			box.buttonActiveTex = Tex("confirmButtonActive");
			box.buttonNotActiveTex = Tex("confirmButton");
			Obj("CallBackManager").AddComponent<CallBackManager>();
			// OrientationScript keeps itself but has no check for a second copy, so it is made once.
			if (!GameObject.Find("OrientationScript")) Obj("OrientationScript").AddComponent<OrientationScript>();
		}

		static void MainMenu()
		{
			Common();
			Services();
			InterfaceScript menu = Obj("Interface").AddComponent<InterfaceScript>();
			menu.back = GuiTexture("Back", Tex("menuBack"));
			menu.logo = GuiTexture("Logo", Tex("menuLogo"));
			menu.captionLine = CaptionLine().gameObject;
			menu.panel = Panel().gameObject;
			menu.buttonTex = Tex("menuButton");
			menu.buttonTexSelect = Tex("menuButtonSelect");
			menu.faceBookTex = Tex("facebook");
			menu.twitterTex = Tex("twitter");
			LogoViewer logo = Obj("LogoViewer").AddComponent<LogoViewer>();
			logo.menuInterface = menu;
			logo.backgroundTex = Tex("logoBackground");
		}
	}
}
