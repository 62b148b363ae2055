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
			stats.RussianFlagTex = Tex("flagRussia");
			stats.CanadaFlagTex = Tex("flagCanada");
			stats.ChinaFlagTex = Tex("flagChina");
			stats.DenmarkFlagTex = Tex("flagDenmark");
			stats.FranceFlagTex = Tex("flagFrance");
			stats.GermanyFlagTex = Tex("flagGermany");
			stats.JapanFlagTex = Tex("flagJapan");
			stats.NorwayFlagTex = Tex("flagNorway");
			stats.SwedenFlagTex = Tex("flagSweden");
			stats.SwitzerlandFlagTex = Tex("flagSwitzerland");
			stats.UKFlagTex = Tex("flagUK");
			stats.USAFlagTex = Tex("flagUSA");
			stats.backTex = Tex("statisticsBack");
			stats.logoTex = Tex("statisticsLogo");
			stats.whiteLineTex = Tex("whiteLine");
			stats.panelTex = Tex("statisticsPanel");
			stats.panelTexTournament = Tex("statisticsPanelTournament");
			stats.humanLogoTex = Tex("humanLogo");
			stats.computerLogoTex = Tex("computerLogo");
			stats.cellTex = Tex("cell");
			stats.caption = caption;
			Button<StatisticMenuButtonScript>("MenuButton", "StatisticsScene_MenuButton", new Rect(0.02f, 0.94f, 0.2f, 0.047f));
		}
	}
}
