// Stand-in for Easy Save 3's ES3 class: here only its settings enums that the game names (ES3.Location).
public class ES3
{
    /// <summary>Where an ES3File keeps its data: File writes a real file on Sync; InternalMS and Cache keep it in memory.</summary>
    public enum Location { File, PlayerPrefs, InternalMS, Resources, Cache }
}
