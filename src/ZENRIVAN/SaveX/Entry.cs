using System;

namespace ZENRIVAN.SaveX
{
    /// <summary>One key and its value as text in a <see cref="SerializableSaveFile"/>.</summary>
    [Serializable]
    public class Entry
    {
        public string Key;
        public string Value;

        public Entry()
        {
        }

        public Entry(string key, string value)
        {
            Key = key;
            Value = value;
        }
    }
}
