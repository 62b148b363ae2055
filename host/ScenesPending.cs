using UnityEngine;

namespace CurlingHost
{
	public static partial class Scenes
	{
		static void GameSetting() { Common(); }
		static void GameScene() { Common(); }
		static void HelpScene() { Common(); }
		static void Statistics() { Common(); }
	}
}
