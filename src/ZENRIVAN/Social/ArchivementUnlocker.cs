/*
 * Passes achievement progress straight to the active platform, without ID mapping or a sign-in
 * check.
 */
namespace ZENRIVAN.Social
{
  public class ArchivementUnlocker : IArchivementUnlocker
  {
    public void UnlockArchivement(string identifier, float progress = 1f)
    {
      SocialPlatformFactory.Instance.ReportProgress(identifier, progress, null);
    }
  }
}
