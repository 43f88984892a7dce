/// <summary>
/// Holds constant leaderboard ID strings for score, combo and a newer score board.
/// </summary>
public static class GPGSIds
{
    public const string leaderboard_score = "YOUR_LEADERBOARD_SCORE_ID";
    public const string leaderboard_combo = "YOUR_LEADERBOARD_COMBO_ID";
    public const string leaderboard_score_new = "YOUR_LEADERBOARD_SCORE_NEW_ID";
}
