/*
 * Hands out two lazily created, shared save stores: a plain one named "ddsave", and an encrypting
 * wrapper built around that same plain instance.
 */
namespace ZENRIVAN.SaveX
{
    public class SaveFactory
    {
        private static IPlayerPrefs _saveFile;
        public static IPlayerPrefs SaveFile
        {
            get
            {
                if (_saveFile == null)
                {
			  _saveFile = new ES3SaveFile("ddsave");
                }
                return _saveFile;
            }
        }

        private static IPlayerPrefs _cryptedSaveFile;
        public static IPlayerPrefs CryptedSaveFile
        {
            get
            {
                if (_cryptedSaveFile == null)
                {
                    // The decorator receives the shared SaveFile, and reading that property
                    // creates the plain store first if it does not exist yet.
                    _cryptedSaveFile = new CryptoDecorator(SaveFile);
                }
                return _cryptedSaveFile;
            }
        }
    }
}
