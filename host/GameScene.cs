/*
 * Builds the game scene in code and hands each created object to the public fields of the script
 * that uses it. Small helpers make mesh, stone, body and head prefabs, arrows and texture objects.
 * Separate builders then set up the SceneManager, the ice sheet with its cameras, the in-game
 * interface and the team-choice interface. GameScene calls these builders in a fixed order. Names
 * given here are the ones that scripts later look up or that label the blank textures, meshes and
 * clips.
 */
using UnityEngine;

namespace CurlingHost
{
	public static partial class Scenes
	{
		static readonly string[] countries = { "Russian", "Canada", "China", "Denmark", "France", "Germany", "Japan", "Norway", "Sweden", "Switzerland", "UK", "USA" };

		/// <summary>
		/// Makes a prefab with only a MeshRenderer; Arrow uses it for each of an arrow's three
		/// parts.
		/// </summary>
		static GameObject MeshPrefab(string name)
		{
			GameObject prefab = Engine.Prefab(name);
			prefab.AddComponent<MeshRenderer>();
			return prefab;
		}

		// A stone: StoneScript first among its scripts, so that GetComponent(typeof(MonoBehaviour)) finds it.
		static GameObject StonePrefab(string name, bool kinematic)
		{
			GameObject prefab = Engine.Prefab(name);
			prefab.AddComponent<StoneScript>();
			// The mass and collider are set on both stone prefabs; only the kinematic flag differs
			// between the free stone and the held one.
			Rigidbody body = prefab.AddComponent<Rigidbody>();
			body.mass = 64.1f;
			// With kinematic true, the body ignores forces and its collider becomes a trigger, so
			// a held stone reports overlaps instead of pushing stones. With false, the stone is a
			// solid dynamic body.
			body.isKinematic = kinematic;
			SphereCollider disc = prefab.AddComponent<SphereCollider>();
			disc.radius = 0.145f;
			disc.isTrigger = kinematic;
			prefab.AddComponent<MeshRenderer>();
			prefab.AddComponent<MeshFilter>();
			return prefab;
		}

		// A body: its animation, the men's and women's meshes bound to a head bone, and the stone's anchor.
		static GameObject BodyPrefab(string name)
		{
			GameObject prefab = Engine.Prefab(name);
			prefab.AddComponent<Animation>();
			// The head bone sits 1.6 up from the prefab's origin, and it is the only bone of both
			// the men's and the women's skinned mesh.
			GameObject bone = Obj("Bip01 Head", prefab);
			bone.transform.localPosition = new Vector3(0, 1.6f, 0);
			foreach (string mesh in new[] { "man", "woman" })
			{
				SkinnedMeshRenderer skin = Obj(mesh, prefab).AddComponent<SkinnedMeshRenderer>();
				skin.bones = new[] { bone.transform };
			}
			// The stone anchor keeps its name exactly as written, 0.1 up and 0.6 back from the
			// origin.
			GameObject anchor = Obj("METKA KAMEN", prefab);
			anchor.transform.localPosition = new Vector3(0, 0.1f, -0.6f);
			return prefab;
		}

		static GameObject HeadPrefab(string name)
		{
			// Each head prefab has its own bone and a "head" skinned mesh whose blank mesh carries
			// the prefab's name, for example "MenHead3".
			GameObject prefab = Engine.Prefab(name);
			GameObject bone = Obj("Bip01 Head", prefab);
			SkinnedMeshRenderer skin = Obj("head", prefab).AddComponent<SkinnedMeshRenderer>();
			skin.sharedMesh = new Mesh(name);
			skin.bones = new[] { bone.transform };
			return prefab;
		}

		/// <summary>
		/// Makes a blank clip with a name and a length; in SceneManager only the two sweepMove2
		/// clips are 0.5 long, and all the others are 1.
		/// </summary>
		static AnimationClip Clip(string name, float length) { return new AnimationClip(name, length); }

		/// <summary>
		/// Creates a scene object carrying arrow script T and three mesh prefabs named from the
		/// object. For example, "ForceArrow" gets "ForceArrowCap", "ForceArrowSegment" and
		/// "ForceArrowStart". The field arowSegmentPrefab is used with that spelling.
		/// </summary>
		static T Arrow<T>(string name) where T : ForceArrowClassScript
		{
			T arrow = Obj(name).AddComponent<T>();
			arrow.arrowCapPrefab = MeshPrefab(name + "Cap");
			arrow.arowSegmentPrefab = MeshPrefab(name + "Segment");
			arrow.arrowStartPrefab = MeshPrefab(name + "Start");
			return arrow;
		}

		/// <summary>
		/// Makes a GUITexture object that also carries a GUITextureObject holding the given rect;
		/// with no texture passed, the GUITexture starts empty.
		/// </summary>
		static GUITextureObject TextureObject(string name, Rect rect, GameObject parent, Texture2D texture = null)
		{
			GameObject go = GuiTexture(name, texture, parent);
			GUITextureObject script = go.AddComponent<GUITextureObject>();
			script.rect = rect;
			return script;
		}

		/// <summary>
		/// Fills SceneManagerScript with both stone prefabs, the ice-crumbs emitter, four stone
		/// colour meshes, two body prefabs with their flip meshes, five men's and four women's head
		/// prefabs, and the clips.
		/// </summary>
		static void SceneManager()
		{
			SceneManagerScript scene = Obj("SceneManager").AddComponent<SceneManagerScript>();
			scene.stonePrefab = StonePrefab("Stone", false);
			scene.kinematicStonePrefab = StonePrefab("HeldStone", true);
			scene.iceCrumbsPrefab = Engine.Prefab("IceCrumbs");
			scene.iceCrumbsPrefab.AddComponent<ParticleEmitter>();
			scene.stoneYellowMesh = new Mesh("stoneYellow");
			scene.stoneGreenMesh = new Mesh("stoneGreen");
			scene.stoneRedMesh = new Mesh("stoneRed");
			scene.stoneBlueMesh = new Mesh("stoneBlue");
			scene.playerMenBodyPrefab = BodyPrefab("MenBody");
			scene.playerWomenBodyPrefab = BodyPrefab("WomenBody");
			scene.playerMenBodyFlipMesh = new Mesh("menBodyFlip");
			scene.playerWomenBodyFlipMesh = new Mesh("womenBodyFlip");
			scene.playerMenHeadPrefab1 = HeadPrefab("MenHead1");
			scene.playerMenHeadPrefab2 = HeadPrefab("MenHead2");
			scene.playerMenHeadPrefab3 = HeadPrefab("MenHead3");
			scene.playerMenHeadPrefab4 = HeadPrefab("MenHead4");
			scene.playerMenHeadPrefab5 = HeadPrefab("MenHead5");
			scene.playerWomenHeadPrefab1 = HeadPrefab("WomenHead1");
			scene.playerWomenHeadPrefab2 = HeadPrefab("WomenHead2");
			scene.playerWomenHeadPrefab3 = HeadPrefab("WomenHead3");
			scene.playerWomenHeadPrefab4 = HeadPrefab("WomenHead4");
			scene.jumpClip = Clip("jump", 1);
			scene.dropClip = Clip("drop", 1);
			scene.slideClip = Clip("slide", 1);
			scene.moveDownClip = Clip("moveDown", 1);
			scene.moveUpClip = Clip("moveUp", 1);
			scene.sweepLeftClip = Clip("sweepLeft", 1);
			scene.sweepRightClip = Clip("sweepRight", 1);
			scene.sweepMove1_1Clip = Clip("sweepMove1_1", 1);
			scene.sweepMove1_2Clip = Clip("sweepMove1_2", 1);
			scene.sweepMove1_3Clip = Clip("sweepMove1_3", 1);
			scene.sweepMove1_4Clip = Clip("sweepMove1_4", 1);
			scene.sweepMove2_1Clip = Clip("sweepMove2_1", 0.5f);
			scene.sweepMove2_2Clip = Clip("sweepMove2_2", 0.5f);
			// Blanks only fills Texture2D or Material fields that are still null. Calling it after
			// every assignment therefore leaves these settings untouched and ensures no such field
			// stays null.
			Blanks(scene);
		}

		static void Sheet()
		{
			// The ice: its top at y 0, from the hack to past the back of the sheet.
			BoxCollider ice = Obj("Ice").AddComponent<BoxCollider>();
			// With this center and size the box spans x 0 to 4.75, y -1 to 0 and z -2 to 46.
			ice.center = new Vector3(2.375f, -0.5f, 22);
			ice.size = new Vector3(4.75f, 1, 48);
			// The hack gets MeshObjectScript plus a renderer for that script to draw with.
			Obj("Hack").AddComponent<MeshObjectScript>().gameObject.AddComponent<MeshRenderer>();
			Arrow<ForceArrowScript>("ForceArrow");
			Arrow<AngularForceArrowScript>("AngularForceArrow");

			GameObject main = Obj("MainCamera");
			// The tag is what lets Unity's Camera.main return this camera.
			main.tag = "MainCamera";
			main.AddComponent<Camera>();
			MainCameraScript mainScript = main.AddComponent<MainCameraScript>();
			// Both particle objects are children of the main camera, so they move with it.
			mainScript.particle1 = Obj("Particle1", main);
			mainScript.particle1.AddComponent<ParticleEmitter>();
			mainScript.particle2 = Obj("Particle2", main);
			mainScript.particle2.AddComponent<ParticleEmitter>();

			// The small view: its frame and close button stay on screen while its camera moves.
			GameObject second = Obj("SecondCamera");
			SecondCameraScript view = second.AddComponent<SecondCameraScript>();
			view.frame = GuiTexture("Frame", Tex("secondCameraFrame"), second);
			// The view camera is a separate object, given to the SecondCameraScript as cam, and it
			// is put on layer 9.
			view.cam = Obj("SecondCameraView");
			view.cam.layer = 9;
			view.cam.AddComponent<Camera>();
			view.cam.AddComponent<SecondCamScript>();
			view.closeBottonTex = Tex("secondCameraClose");

			GameObject hand = GuiTexture("ComputerHelpHand", Tex("helpHand"));
			// The hand's GUITexture starts disabled. Its rect and texture are also given to
			// GUITextureObject, which carries them for the helping hand.
			hand.guiTexture.enabled = false;
			GUITextureObject handTexture = hand.AddComponent<GUITextureObject>();
			handTexture.rect = new Rect(0, 0, 0.15f, 0.12f);
			handTexture.guiTex = Tex("helpHand");
			hand.AddComponent<ComputerHelpHandScript>();
		}

		/// <summary>
		/// Builds GameInterfaceScript on "GameInterface" and makes each of its seven panel objects
		/// a child of that root, wiring every panel's parts and textures.
		/// </summary>
		static void GameInterface()
		{
			GameObject root = Obj("GameInterface");
			GameInterfaceScript ui = root.AddComponent<GameInterfaceScript>();

			GameObject info = Obj("PlayerPanel", root);
			ui.playerPanel = info.AddComponent<InterfacePlayerInfo>();
			ui.playerPanel.mainPanel = GuiTexture("MainPanel", Tex("playerPanel"), info);
			ui.playerPanel.firstPlayerLogo = GuiTexture("FirstLogo", null, info);
			ui.playerPanel.secondPlayerLogo = GuiTexture("SecondLogo", null, info);
			ui.playerPanel.firstPlayerBack = GuiTexture("FirstBack", Tex("scoreBack"), info);
			ui.playerPanel.secondPlayerBack = GuiTexture("SecondBack", Tex("scoreBack"), info);
			// These score and end texts carry a GUIText as well, and they are created at top level
			// rather than under the player panel.
			ui.playerPanel.firstPlayerText = Text("FirstScore", true).GetComponent<TextMesh>();
			ui.playerPanel.secondPlayerText = Text("SecondScore", true).GetComponent<TextMesh>();
			ui.playerPanel.endText = Text("EndText", true).GetComponent<TextMesh>();
			ui.playerPanel.turnLabel = GuiTexture("TurnLabel", Tex("turnLabel"), info);
			foreach (string c in new[] { "yellow", "green", "blue", "red" })
			{
				// Sets four pairs of fields by name through reflection. For "yellow", yellowTex
				// gets a texture named "stoneyellow" and yellowActiveTex gets "stoneyellowActive".
				// Each field must be public and named this way, or GetField returns null and
				// SetValue throws.
				typeof(InterfacePlayerInfo).GetField(c + "Tex").SetValue(ui.playerPanel, Tex("stone" + c));
				typeof(InterfacePlayerInfo).GetField(c + "ActiveTex").SetValue(ui.playerPanel, Tex("stone" + c + "Active"));
			}

			GameObject table = Obj("StatisticPanel", root);
			// The caption line is created at top level and then moved under the table; the message
			// box's caption is handled the same way.
			CaptionLineScript tableCaption = CaptionLine("TableCaption");
			tableCaption.transform.parent = table.transform;
			ui.statisticPanel = table.AddComponent<InterfaceStatisticMenu>();
			ui.statisticPanel.mainPanel = GuiTexture("TablePanel", Tex("tablePanel"), table);
			ui.statisticPanel.captionLine = tableCaption.gameObject;
			ui.statisticPanel.firstPlayerLogo = GuiTexture("FirstLogo", null, table);
			ui.statisticPanel.secondPlayerLogo = GuiTexture("SecondLogo", null, table);
			ui.statisticPanel.turnLabel = GuiTexture("TurnLabel", Tex("turnLabel"), table);
			ui.statisticPanel.cellTexture = Tex("tableCell");

			GameObject help = Obj("HelpPanel", root);
			ui.helpPanel = help.AddComponent<HelpPanelScript>();
			ui.helpPanel.topTex = Tex("helpPanelTop");
			ui.helpPanel.centerTex = Tex("helpPanelCenter");

			ui.timePanel = Obj("TimePanel", root).AddComponent<InterfaceTimePanel>();
			ui.timePanel.backTex = Tex("timerBack");
			ui.timePanel.part1Tex = Tex("timerPart1");
			ui.timePanel.part2Tex = Tex("timerPart2");

			GameObject box = Obj("MessageBox", root);
			CaptionLineScript boxCaption = CaptionLine("MessageCaption");
			boxCaption.transform.parent = box.transform;
			ui.messageBox = box.AddComponent<MessageBoxScript>();
			ui.messageBox.captionLine = boxCaption.gameObject;
			ui.messageBox.topElement = GuiTexture("Top", Tex("messageTop"), box);
			ui.messageBox.middleElement = GuiTexture("Middle", Tex("messageMiddle"), box);
			ui.messageBox.downElement = GuiTexture("Down", Tex("messageDown"), box);
			ui.messageBox.textElement = Text("MessageText").GetComponent<TextMesh>();
			// Only the message text has its character size set here, to 0.1.
			ui.messageBox.textElement.characterSize = 0.1f;

			ui.stoneInfo = Obj("StoneInfo", root).AddComponent<StoneInfoMessageScript>();
			ui.stoneInfo.backTopTex = Tex("infoTop");
			ui.stoneInfo.backMiddleTex = Tex("infoMiddle");
			ui.stoneInfo.backBottomTex = Tex("infoBottom");

			ui.tournamentLayer = Obj("TournamentLayer", root).AddComponent<TournamentLayerScript>();
			ui.tournamentLayer.backTex = Tex("tournamentBack");
			ui.tournamentLayer.buttonTex = Tex("tournamentButton");
			ui.tournamentLayer.buttonTexSelect = Tex("tournamentButtonSelect");
			ui.tournamentLayer.tableTex = Tex("tournamentTable");
		}

		static void ChooseTeamInterface()
		{
			GameObject root = Obj("ChooseTeamInterface");
			// The arrows wake before the team choice, which then places them; the panels start after it.
			Rect arrow = new Rect(0, 0.735f, 0.04f, 0.05f);
			GameObject firstArrowRight = TextureObject("FirstArrowRight", arrow, root, Tex("arrowRight")).gameObject;
			GameObject secondArrowLeft = TextureObject("SecondArrowLeft", arrow, root, Tex("arrowLeft")).gameObject;
			GameObject secondArrowRight = TextureObject("SecondArrowRight", arrow, root, Tex("arrowRight")).gameObject;
			ChooseTeamInterfaceScript choose = root.AddComponent<ChooseTeamInterfaceScript>();
			choose.firstPanelArrowRight3 = firstArrowRight;
			choose.secondPanelArrowLeft1 = secondArrowLeft;
			choose.secondPanelArrowRight1 = secondArrowRight;

			GameObject p1 = Obj("Panel1", root);
			Panel1Script panel1 = p1.AddComponent<Panel1Script>();
			panel1.back = GuiTexture("Back", null, p1);
			panel1.backTex = Tex("panel1Back");
			// The flags, player-type icons and marker start with an empty rect.
			panel1.firstPlayerFlag = TextureObject("FirstFlag", new Rect(), p1).gameObject;
			panel1.secondPlayerFlag = TextureObject("SecondFlag", new Rect(), p1).gameObject;
			panel1.firstPlayerText = Text("FirstPlayerText", false, p1).GetComponent<TextMesh>();
			panel1.secondPlayerText = Text("SecondPlayerText", false, p1).GetComponent<TextMesh>();
			panel1.firstPlayerType = TextureObject("FirstType", new Rect(), p1).gameObject;
			panel1.secondPlayerType = TextureObject("SecondType", new Rect(), p1).gameObject;
			panel1.marker = TextureObject("Marker", new Rect(), p1, Tex("marker")).gameObject;
			panel1.computerPlayerActiveTex = Tex("computerActive");
			panel1.computerPlayerNotActiveTex = Tex("computer");
			panel1.humanPlayerActiveTex = Tex("humanActive");
			panel1.humanPlayerNotActiveTex = Tex("human");

			GameObject p2 = Obj("Panel2", root);
			Panel2Script panel2 = p2.AddComponent<Panel2Script>();
			panel2.leftButtonTexture = GuiTexture("Women", null, p2);
			panel2.rightButtonTexture = GuiTexture("Men", null, p2);
			panel2.leftButtonText = Text("WomenText", false, p2).GetComponent<TextMesh>();
			panel2.rightButtonText = Text("MenText", false, p2).GetComponent<TextMesh>();
			panel2.femaleNoneActiveTex = Tex("women");
			panel2.femaleActiveTex = Tex("womenActive");
			panel2.maleNoneActiveTex = Tex("men");
			panel2.maleActiveTex = Tex("menActive");

			// Makes two flag panels, left first and then right, with the same rect and textures;
			// only the right one is stored in choose.secondPanel.
			foreach (bool left in new[] { true, false })
			{
				GameObject p3 = Obj(left ? "FirstPanel" : "SecondPanel", root);
				Panel3Script panel3 = p3.AddComponent<Panel3Script>();
				panel3.rect = new Rect(0, 0.172f, 0.385f, 0.138f);
				panel3.isLeft = left;
				panel3.edgeTex = Tex("flagPanelEdge");
				panel3.centerTex = Tex("flagPanelCenter");
				if (!left) choose.secondPanel = p3;
			}

			GameObject p4 = Obj("Panel4", root);
			Panel4Script panel4 = p4.AddComponent<Panel4Script>();
			panel4.leftButtonTexture = GuiTexture("Single", null, p4);
			panel4.centerButtonTexture = GuiTexture("Double", null, p4);
			panel4.rightButtonTexture = GuiTexture("Tournament", null, p4);
			panel4.rightButtonText = Text("TournamentText", false, p4).GetComponent<TextMesh>();
			panel4.leftNoneActiveTex = Tex("single");
			panel4.leftActiveTex = Tex("singleActive");
			panel4.centerNoneActiveTex = Tex("double");
			panel4.centerActiveTex = Tex("doubleActive");
			panel4.rightNoneActiveTex = Tex("tournament");
			panel4.rightActiveTex = Tex("tournamentActive");

			choose.panel1 = p1;
			// The team-choice script gets the same flag objects that panel1 holds, so both scripts
			// work on one pair of flags.
			choose.firstPlayerFlag = panel1.firstPlayerFlag;
			choose.secondPlayerFlag = panel1.secondPlayerFlag;
			choose.firstTeamLabel = Text("FirstTeamLabel", true, root);
			choose.secondPanelPlayerTitle = Obj("SecondPlayerTitle", root);
			choose.secondPanelCountryTitle = Obj("SecondCountryTitle", root);
			// The second team's label and country text are parented under their title objects, so
			// moving a title moves its text. The first team's texts sit directly under root.
			choose.secondTeamLabel = Text("SecondTeamLabel", true, choose.secondPanelPlayerTitle);
			choose.firstTeamCountryText = Text("FirstCountry", true, root);
			choose.secondTeamCountryText = Text("SecondCountry", true, choose.secondPanelCountryTitle);
			choose.firstTeamCountryTextMesh = choose.firstTeamCountryText.GetComponent<TextMesh>();
			choose.secondTeamCountryTextMesh = choose.secondTeamCountryText.GetComponent<TextMesh>();
			choose.secondPanelArrowLeft2 = Obj("SecondModelArrowLeft", root);
			choose.secondPanelArrowRight2 = Obj("SecondModelArrowRight", root);
			choose.chooseCamera = Obj("ChooseCamera", root);
			choose.chooseCamera.AddComponent<Camera>();
			choose.idleMenAnim = Clip("idleMen", 2);
			choose.idleWomenAnim = Clip("idleWomen", 2);

			// The rect is centered horizontally, since 0.375 + 0.25/2 = 0.5.
			StartButtonScript start = Button<StartButtonScript>("StartButton", "ChooseComand_StartButton", new Rect(0.375f, 0.05f, 0.25f, 0.055f));
			// Button creates both the button and its text at top level, so each is moved under the
			// team-choice root separately.
			start.transform.parent = root.transform;
			start.buttonText.transform.parent = root.transform;
		}

		// The game: the sheet, its cameras and arrows, the interface, the team choice, and GameManager last,
		// as its Start begins a loaded game or the demo at once.
		static void GameScene()
		{
			Common();
			SceneManager();
			Sheet();
			GameInterface();
			ChooseTeamInterface();
			// The menu and debug-save buttons share a row at y 0.94, each 0.2 wide, starting at x
			// 0.02 and 0.5.
			Button<MenuButtonScript>("MenuButton", "Game_MenuButton", new Rect(0.02f, 0.94f, 0.2f, 0.047f));
			Button<DebugSaveScript>("DebugSaveButton", "Game_DebugSaveButton", new Rect(0.5f, 0.94f, 0.2f, 0.047f));
			Obj("FPSLabel").AddComponent<FPSLabel>();
			Obj("GameManager").AddComponent<GameManagerScript>();
		}
	}
}
