namespace ZENRIVAN.SaveX
{
    /// <summary>A save file that holds its file system open until it is closed.</summary>
    public interface IClosableSaveFile
    {
        void Close();
    }
}
