/// <summary>
/// Holds the leaderboard identifier constant used for the highscore board.
/// </summary>
public static class GPGSIds {
    public const string leaderboard_highscore = "LEADERBOARD_ID_PLACEHOLDER";
}
