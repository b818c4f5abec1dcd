/*
 * Achievement and leaderboard identifier strings are held as compile-time constants, so callers
 * refer to them by name; five achievement identifiers and one leaderboard identifier are declared.
 */
using UnityEngine;

public static class GPGSIds
{
    public const string achievement_legend = "YOUR_ACHIEVEMENT_LEGEND_ID";
    public const string achievement_bounty_hunter = "YOUR_ACHIEVEMENT_BOUNTY_HUNTER_ID";
    public const string achievement_mercenary = "YOUR_ACHIEVEMENT_MERCENARY_ID";
    public const string achievement_the_collector = "YOUR_ACHIEVEMENT_THE_COLLECTOR_ID";
    public const string achievement_god_like = "YOUR_ACHIEVEMENT_GOD_LIKE_ID";
    public const string leaderboard_top_scores = "YOUR_LEADERBOARD_TOP_SCORES_ID";
}
