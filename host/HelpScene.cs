using UnityEngine;

namespace CurlingHost
{
	public static partial class Scenes
	{
		static void HelpScene()
		{
			Common();
			// HelpSceneScript.Start places the demo button on the text area and hides it off the demo page.
			Button<DemoButtonScript>("DemoButton", "HelpScene_DemoButton", new Rect(0, 0, 0.5f, 0.066f));
			HelpSceneScript help = Obj("HelpScene").AddComponent<HelpSceneScript>();
			help.backTex = Tex("helpBack");
			help.topTex = Tex("helpTop");
			help.middleTex = Tex("helpMiddle");
			help.bottomTex = Tex("helpBottom");
			help.buttonActiveTex = Tex("helpButtonActive");
			help.buttonNotActiveTex = Tex("helpButton");
			help.arrowLeftTex = Tex("arrowLeft");
			help.arrowRightTex = Tex("arrowRight");
		}
	}
}
