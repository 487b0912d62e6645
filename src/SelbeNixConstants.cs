/*
 * Game-wide tuning numbers and leaderboard and achievement ID strings. The ID strings repeat the
 * values held in GPGSIds, partly under different member names; because both sets are separate
 * consts, nothing checks that they still agree, so edit them together.
 */
using UnityEngine;

public static class SelbeNixConstants
{
    //Movement of the cannon in degrees/second
    public const float CANNON_ROTATE_SPEED = 40.0f;
    //How long the users cannon will go no function for after EMP is hit
    public const float CANNON_HIT_EMP_TIMEOUT = 10.0f;

    // Bullet destroy timeout in seconds
    public const float BULLET_AUTO_DESTROY = 20;
    // Bullet explode animation auto destroy
    public const float BULLET_EXPLODE_TIME = 0.7f;

    //Leaderboard constants
    public const string LEADER_MULTIPLAYER = "<LEADER_MULTIPLAYER_ID>";
    public const string LEADER_MOST_COINS = "<LEADER_MOST_COINS_ID>";
    public const string LEADER_BATTLES = "<LEADER_BATTLES_ID>";
    public const string LEADER_FEW_DEFEATS = "<LEADER_FEW_DEFEATS_ID>";
    //Achievement Constants
    public const string ACH_FIRST_SHOT = "<ACH_FIRST_SHOT_ID>";
    public const string ACH_ENEMY_DESTROY = "<ACH_ENEMY_DESTROY_ID>";
    /// <summary>
    /// Same value as GPGSIds.achievement_multiplayer_battle.
    /// </summary>
    public const string ACH_MULTIPLAYER = "<ACH_MULTIPLAYER_ID>";
    public const string ACH_NEW_RESEARCH = "<ACH_NEW_RESEARCH_ID>";
    public const string ACH_MAX_RESEARCH = "<ACH_MAX_RESEARCH_ID>";
    public const string ACH_DESTROYED_10 = "<ACH_DESTROYED_10_ID>";
    public const string ACH_STRONG_BUILT = "<ACH_STRONG_BUILT_ID>";
    public const string ACH_LEVEL_15 = "<ACH_LEVEL_15_ID>";
    public const string ACH_BEAT_STRONGHOLD = "<ACH_BEAT_STRONGHOLD_ID>";
    public const string ACH_LASERS = "<ACH_LASERS_ID>";
    public const string ACH_500_COINS = "<ACH_500_COINS_ID>";
    public const string ACH_IM_RICH = "<ACH_IM_RICH_ID>";
    public const string ACH_FIRST_LEVELS = "<ACH_FIRST_LEVELS_ID>";
    public const string ACH_ADVANCED_STRUC = "<ACH_ADVANCED_STRUC_ID>";
    public const string ACH_UP_TO_DATE = "<ACH_UP_TO_DATE_ID>";
    /// <summary>
    /// Same value as GPGSIds.achievement_100_coins.
    /// </summary>
    public const string ACH_100_COINS = "<ACH_100_COINS_ID>";
    /// <summary>
    /// Same value as GPGSIds.achievement_250_coins.
    /// </summary>
    public const string ACH_250_COINS = "<ACH_250_COINS_ID>";
    /// <summary>
    /// Same value as GPGSIds.achievement_25_battles.
    /// </summary>
    public const string ACH_25_BATTLES = "<ACH_25_BATTLES_ID>";
    /// <summary>
    /// Same value as GPGSIds.achievement_sticky_bomb.
    /// </summary>
    public const string ACH_STICKY_BOMB = "<ACH_STICKY_BOMB_ID>";
    public const string ACH_100_ROUNDS = "<ACH_100_ROUNDS_ID>";
    public const string ACH_LARGE_STRHD = "<ACH_LARGE_STRHD_ID>";
    /// <summary>
    /// Same value as GPGSIds.achievement_minor_loser.
    /// </summary>
    public const string ACH_MINOR_LOSER = "<ACH_MINOR_LOSER_ID>";
    /// <summary>
    /// Same value as GPGSIds.achievement_smart_shooter.
    /// </summary>
    public const string ACH_SMART_SHOOTER = "<ACH_SMART_SHOOTER_ID>";
    /// <summary>
    /// Same value as GPGSIds.achievement_chatty.
    /// </summary>
    public const string ACH_CHATTY = "<ACH_CHATTY_ID>";
    public const string ACH_EPIC_BATTLER = "<ACH_EPIC_BATTLER_ID>";
    /// <summary>
    /// Same value as GPGSIds.achievement_pilot.
    /// </summary>
    public const string ACH_PILOT = "<ACH_PILOT_ID>";
    public const string ACH_MISSILES = "<ACH_MISSILES_ID>";
    public const string ACH_100_BATTLES = "<ACH_100_BATTLES_ID>";
    /// <summary>
    /// Same value as GPGSIds.achievement_insane_war.
    /// </summary>
    public const string ACH_INSANE_WAR = "<ACH_INSANE_WAR_ID>";
    /// <summary>
    /// Same value as GPGSIds.achievement_space_revolution.
    /// </summary>
    public const string ACH_SPACE_REVOLUTION = "<ACH_SPACE_REVOLUTION_ID>";
}
