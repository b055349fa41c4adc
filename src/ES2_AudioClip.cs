/*
 * Stores an AudioClip as a field count, its name, sample count, channel count, frequency and
 * interleaved sample data, and rebuilds a new clip from these values. Read walks the fields by
 * index up to the stored count.
 */
using UnityEngine;
using System.ComponentModel;

[EditorBrowsable(EditorBrowsableState.Never)]
public sealed class ES2_AudioClip : ES2Type
{
	public ES2_AudioClip() : base(typeof(AudioClip))
	{
		key = 25;
	}
	
	public override void Write(object data, ES2Writer writer)
    {
		AudioClip clip = (AudioClip)data;
		// The leading byte 5 is the number of fields that follow, and Read uses it as its loop
		// bound.
		writer.writer.Write((byte)5);
		// We get the clip's raw sample data
	    float[] samples = new float[clip.samples * clip.channels];
		clip.GetData(samples, 0);
        writer.writer.Write(clip.name);
        writer.writer.Write(clip.samples);
		writer.writer.Write(clip.channels);
		writer.writer.Write(clip.frequency);
        writer.Write<float>(samples);
	}
	
	public override object Read(ES2Reader reader)
    {
		AudioClip clip = null;
		string name = "";
		int samples = 0;
		int channels = 0;
		int frequency = 0;		
		// Each loop index consumes one field. The clip is created only at index 4, once name,
		// samples, channels and frequency are known, so a stored count below 5 returns null.
		int count = reader.reader.ReadByte();
		for(int i=0; i<count; ++i)
		{
			switch(i)
			{
			case 0:
				name = reader.reader.ReadString();
				break;
			case 1:
				samples = reader.reader.ReadInt32();
				break;
			case 2:
				channels = reader.reader.ReadInt32();
				break;
			case 3:
				frequency = reader.reader.ReadInt32();
				break;
			case 4:
				clip = AudioClip.Create(name, samples, channels, frequency, false);
				clip.SetData(reader.ReadArray<float>(new ES2_float()), 0);
				break;
			}
		}
		return clip;
	}
}
