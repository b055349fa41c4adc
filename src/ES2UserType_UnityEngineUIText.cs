/*
 * Persists five properties of a UI Text component: alignment, horizontal and vertical overflow,
 * font style and hideFlags. The text string and font are not among them. Read(reader, c) reads the
 * five values back in the order Write emitted them, and Read(reader) applies them to an instance
 * from GetOrCreate.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class ES2UserType_UnityEngineUIText : ES2Type
{
    public override void Write(object obj, ES2Writer writer)
    {
        var data = (UnityEngine.UI.Text)obj;
			writer.Write(data.alignment);
		writer.Write(data.horizontalOverflow);
		writer.Write(data.verticalOverflow);
		writer.Write(data.fontStyle);
		writer.Write(data.hideFlags);		
	}
	
	public override object Read(ES2Reader reader)
    {
        UnityEngine.UI.Text data = GetOrCreate<UnityEngine.UI.Text>();
        Read(reader, data);
        return data;
    }

    public override void Read(ES2Reader reader, object c)
    {
        UnityEngine.UI.Text data = (UnityEngine.UI.Text)c;

		data.alignment = (TextAnchor)reader.Read<TextAnchor>();
		data.horizontalOverflow = (HorizontalWrapMode)reader.Read<HorizontalWrapMode>();
		data.verticalOverflow = (VerticalWrapMode)reader.Read<VerticalWrapMode>();
		data.fontStyle = (FontStyle)reader.Read<FontStyle>();
		data.hideFlags = (HideFlags)reader.Read<HideFlags>();
    }

    public ES2UserType_UnityEngineUIText() : base(typeof(UnityEngine.UI.Text))
    {
    }
}
