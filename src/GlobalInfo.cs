/*
 * Defines a rotation-message record and two constant leaderboard id strings used across the game.
 */
using UnityEngine;
public struct RotationStruct
{
    public Vector2 rotation;
    public long recieveMessageTime;
    public float rotateTime;
}
public static class GPGSIds
{
    public const string leaderboard_diamond_rank = "LEADERBOARD_DIAMOND_RANK_ID";
    public const string leaderboard_coin_rank = "LEADERBOARD_COIN_RANK_ID";
}
