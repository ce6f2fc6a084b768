/*
 * String identifiers for five level achievements and two leaderboards, one per Google Play Games
 * entry, kept as constants so that calls into the service share one spelling.
 */
using UnityEngine.Advertisements;
using UnityEngine;

public static class GPlayConstants {
	public const string achievement_lvl_1 = "ACHIEVEMENT_LVL_1_ID";
	public const string achievement_lvl_2 = "ACHIEVEMENT_LVL_2_ID";
	public const string achievement_lvl_3 = "ACHIEVEMENT_LVL_3_ID";
	public const string achievement_lvl_4 = "ACHIEVEMENT_LVL_4_ID";
	public const string achievement_lvl_5 = "ACHIEVEMENT_LVL_5_ID";
	public const string leaderboard_best_level_score = "LEADERBOARD_BEST_LEVEL_SCORE_ID";
	public const string leaderboard_total_score = "LEADERBOARD_TOTAL_SCORE_ID";
}
