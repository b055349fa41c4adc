namespace ZENRIVAN.Social
{
  /// <summary>
  /// Reports progress on an achievement; progress 1 unlocks it.
  /// </summary>
  public interface IArchivementUnlocker
  {
    void UnlockArchivement(string identifier, float progress = 1f);
  }
}
