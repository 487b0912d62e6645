// AUTO-GENERATED FILE. DO NOT MODIFY.

using GooglePlayGames.BasicApi;

/// <summary>
/// Values repeat the keys in SelbeNixConstants; regenerating may replace them, so update that
/// class to match.
/// </summary>
public static class GPGSIds 
{
    /// <summary>
    /// Same value as SelbeNixConstants.ACH_100_ROUNDS.
    /// </summary>
    public const string achievement_100_rounds_shot = "<ACH_100_ROUNDS_ID>";
    /// <summary>
    /// Same value as SelbeNixConstants.ACH_LARGE_STRHD.
    /// </summary>
    public const string achievement_large_stronghold = "<ACH_LARGE_STRHD_ID>";
    /// <summary>
    /// Same value as SelbeNixConstants.ACH_LASERS.
    /// </summary>
    public const string achievement_pew_pew_lasers_pew = "<ACH_LASERS_ID>";
    /// <summary>
    /// Same value as SelbeNixConstants.ACH_ADVANCED_STRUC.
    /// </summary>
    public const string achievement_advanced_structures = "<ACH_ADVANCED_STRUC_ID>";
    public const string achievement_multiplayer_battle = "<ACH_MULTIPLAYER_ID>";
    public const string achievement_sticky_bomb = "<ACH_STICKY_BOMB_ID>";
    /// <summary>
    /// Same value as SelbeNixConstants.ACH_ENEMY_DESTROY.
    /// </summary>
    public const string achievement_enemy_destroyed = "<ACH_ENEMY_DESTROY_ID>";
    /// <summary>
    /// Same value as SelbeNixConstants.ACH_NEW_RESEARCH.
    /// </summary>
    public const string achievement_new_to_research = "<ACH_NEW_RESEARCH_ID>";
    /// <summary>
    /// Same value as SelbeNixConstants.ACH_BEAT_STRONGHOLD.
    /// </summary>
    public const string achievement_totally_beat_selbenix = "<ACH_BEAT_STRONGHOLD_ID>";
    /// <summary>
    /// Same value as SelbeNixConstants.ACH_100_BATTLES.
    /// </summary>
    public const string achievement_100_batlles = "<ACH_100_BATTLES_ID>";
    public const string achievement_space_revolution = "<ACH_SPACE_REVOLUTION_ID>";
    public const string achievement_25_battles = "<ACH_25_BATTLES_ID>";
    public const string achievement_insane_war = "<ACH_INSANE_WAR_ID>";
    /// <summary>
    /// Same value as SelbeNixConstants.LEADER_FEW_DEFEATS.
    /// </summary>
    public const string leaderboard_fewest_defeats = "<LEADER_FEW_DEFEATS_ID>";
    public const string achievement_250_coins = "<ACH_250_COINS_ID>";
    /// <summary>
    /// Same value as SelbeNixConstants.ACH_MAX_RESEARCH.
    /// </summary>
    public const string achievement_maxed_out_research = "<ACH_MAX_RESEARCH_ID>";
    public const string achievement_first_shot = "<ACH_FIRST_SHOT_ID>";
    /// <summary>
    /// Same value as SelbeNixConstants.ACH_UP_TO_DATE.
    /// </summary>
    public const string achievement_stronghold_uptodate = "<ACH_UP_TO_DATE_ID>";
    public const string achievement_smart_shooter = "<ACH_SMART_SHOOTER_ID>";
    /// <summary>
    /// Same value as SelbeNixConstants.ACH_MISSILES.
    /// </summary>
    public const string achievement_2_minutes_before_midnight = "<ACH_MISSILES_ID>";
    public const string achievement_chatty = "<ACH_CHATTY_ID>";
    /// <summary>
    /// Same value as SelbeNixConstants.ACH_IM_RICH.
    /// </summary>
    public const string achievement_im_rich__10000_coins = "<ACH_IM_RICH_ID>";
    /// <summary>
    /// Same value as SelbeNixConstants.ACH_LEVEL_15.
    /// </summary>
    public const string achievement_finished_levels_115 = "<ACH_LEVEL_15_ID>";
    public const string achievement_100_coins = "<ACH_100_COINS_ID>";
    /// <summary>
    /// Same value as SelbeNixConstants.ACH_500_COINS.
    /// </summary>
    public const string achievement_earned_500_coins = "<ACH_500_COINS_ID>";
    /// <summary>
    /// Same value as SelbeNixConstants.ACH_FIRST_LEVELS.
    /// </summary>
    public const string achievement_first_levels_complete = "<ACH_FIRST_LEVELS_ID>";
    /// <summary>
    /// Same value as SelbeNixConstants.LEADER_MULTIPLAYER.
    /// </summary>
    public const string leaderboard_multiplayer_battles = "<LEADER_MULTIPLAYER_ID>";
    /// <summary>
    /// Same value as SelbeNixConstants.ACH_STRONG_BUILT.
    /// </summary>
    public const string achievement_stronghold_built = "<ACH_STRONG_BUILT_ID>";
    public const string achievement_pilot = "<ACH_PILOT_ID>";
    /// <summary>
    /// Same value as SelbeNixConstants.LEADER_BATTLES.
    /// </summary>
    public const string leaderboard_total_battles = "<LEADER_BATTLES_ID>";
    /// <summary>
    /// Same value as SelbeNixConstants.ACH_EPIC_BATTLER.
    /// </summary>
    public const string achievement_epic_battle = "<ACH_EPIC_BATTLER_ID>";
    public const string achievement_minor_loser = "<ACH_MINOR_LOSER_ID>";
    /// <summary>
    /// Same value as SelbeNixConstants.ACH_DESTROYED_10.
    /// </summary>
    public const string achievement_destroy_10_enemies = "<ACH_DESTROYED_10_ID>";
    /// <summary>
    /// Same value as SelbeNixConstants.LEADER_MOST_COINS.
    /// </summary>
    public const string leaderboard_richest_players = "<LEADER_MOST_COINS_ID>";
}
