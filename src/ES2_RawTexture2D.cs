/*
 * Saves a Texture2D as its raw pixel bytes plus size, format, mipmap flag and sampling settings.
 * On load it resizes the target texture, uploads the bytes and then restores the settings.
 * Read(reader) starts from a 0 by 0 texture and fills it through Read(reader, obj).
 */
using UnityEngine;

public sealed class ES2_RawTexture2D : ES2Type
{
    public ES2_RawTexture2D() : base(typeof(Texture2D))
    {
		key = 17;
    }
	
	public override void Write(object data, ES2Writer writer)
    {		
		Texture2D tex = (Texture2D)data;
		// The leading byte is the loop bound Read uses. Each loop index matches one case there,
		// and an index with no case reads nothing.
		writer.writer.Write((byte)6);
		writer.writer.Write(tex.width);
		writer.writer.Write(tex.height);
		writer.writer.Write((int)tex.format);
		writer.writer.Write(tex.mipmapCount > 1);
		byte[] bytes = tex.GetRawTextureData();
		writer.writer.Write(bytes.Length);
		writer.writer.Write(bytes);
		writer.writer.Write((int)tex.filterMode);
		writer.writer.Write(tex.anisoLevel);
		writer.writer.Write((int)tex.wrapMode);
		writer.writer.Write(tex.mipMapBias);
    }

    public override object Read(ES2Reader reader)
    {
        Texture2D tex = new Texture2D(0, 0);
		Read(reader, tex);
        return tex;
    }
	
	public override void Read(ES2Reader reader, object obj)
    {
        Texture2D tex = (Texture2D)obj;
        int count = reader.reader.ReadByte();
		for(int i=0; i<count; ++i)
		{
			switch(i)
			{
				case 0:
					// C# evaluates arguments left to right, so width, height, format and the
					// mipmap flag are read in the order Write emitted them.
					tex.Resize(reader.reader.ReadInt32(), reader.reader.ReadInt32(), (TextureFormat)reader.reader.ReadInt32(), reader.reader.ReadBoolean());
					// The inner call reads the length prefix first and then exactly that many
					// bytes. Apply uploads them once they are loaded.
					tex.LoadRawTextureData(reader.reader.ReadBytes(reader.reader.ReadInt32()));
					tex.Apply();
					break;
				case 1:
					tex.filterMode = (FilterMode)reader.reader.ReadInt32();
					break;
				case 2:
					tex.anisoLevel = reader.reader.ReadInt32();
					break;
				case 3:
					tex.wrapMode = (TextureWrapMode)reader.reader.ReadInt32();
					break;
				case 4:
					tex.mipMapBias = reader.reader.ReadSingle();
					break;
		   }
		}
    }
}
