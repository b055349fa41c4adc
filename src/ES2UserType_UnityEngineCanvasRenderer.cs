/*
 * Saves and restores a CanvasRenderer by its hideFlags alone. Write emits that one value, and Read
 * puts it back into either a supplied renderer or one obtained from GetOrCreate.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class ES2UserType_UnityEngineCanvasRenderer : ES2Type
{
    public override void Write(object obj, ES2Writer writer)
    {
        var data = (CanvasRenderer)obj;
		writer.Write(data.hideFlags);
	}
	
	public override object Read(ES2Reader reader)
    {
        CanvasRenderer data = GetOrCreate<CanvasRenderer>();
        Read(reader, data);
        return data;
    }

    public override void Read(ES2Reader reader, object c)
    {
        CanvasRenderer data = (CanvasRenderer)c;

				 	data.hideFlags = (HideFlags)reader.Read<HideFlags>();
    }

    public ES2UserType_UnityEngineCanvasRenderer() : base(typeof(CanvasRenderer))
    {
    }
}
