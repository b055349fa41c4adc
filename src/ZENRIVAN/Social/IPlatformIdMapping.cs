namespace ZENRIVAN.Social
{
  /// <summary>
  /// Maps an internal achievement or leaderboard ID to the ID the social platform knows it by.
  /// </summary>
  public interface IPlatformIdMapping
  {
    string MapId(string id);
  }
}
