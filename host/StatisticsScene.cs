/*
 * Builds the statistics scene: common setup, then a caption line handed to a new
 * StatisticsSceneScript as its caption, the script's blanks, and a menu button.
 */
using UnityEngine;

namespace CurlingHost
{
	public static partial class Scenes
	{
		static void Statistics()
		{
			Common();
			// The caption line wakes first: StatisticsSceneScript.Awake sizes it.
			GameObject caption = CaptionLine().gameObject;
			StatisticsSceneScript stats = Obj("Statistics").AddComponent<StatisticsSceneScript>();
			stats.caption = caption;
			Blanks(stats);
			Button<StatisticMenuButtonScript>("MenuButton", "StatisticsScene_MenuButton", new Rect(0.02f, 0.94f, 0.2f, 0.047f));
		}
	}
}
