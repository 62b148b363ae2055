using UnityEngine;

namespace CurlingHost
{
	public static partial class Scenes
	{
		static void GameScene()
		{
			Common();
		}
	}
}
