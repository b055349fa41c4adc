/*
 * Saves and restores a RectTransform by its hideFlags alone. Write emits that one value, and Read
 * puts it back into either a supplied transform or one obtained from GetOrCreate.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class ES2UserType_UnityEngineRectTransform : ES2Type
{
    public override void Write(object obj, ES2Writer writer)
    {
        var data = (RectTransform)obj;
		writer.Write(data.hideFlags);
	}
	
	public override object Read(ES2Reader reader)
    {
        RectTransform data = GetOrCreate<RectTransform>();
        Read(reader, data);
        return data;
    }

    public override void Read(ES2Reader reader, object c)
    {
        RectTransform data = (RectTransform)c;

				 	data.hideFlags = (HideFlags)reader.Read<HideFlags>();
    }

    public ES2UserType_UnityEngineRectTransform() : base(typeof(RectTransform))
    {
    }
}
