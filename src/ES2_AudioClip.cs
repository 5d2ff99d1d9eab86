/*
 * Serializes a Unity AudioClip as a field count followed by its name, sample count, channel count,
 * frequency and raw float samples. Read rebuilds the clip from that same layout.
 */
using System.ComponentModel;

[EditorBrowsable(EditorBrowsableState.Never)]
public sealed class ES2_AudioClip : ES2Type
{	
	public ES2_AudioClip() : base(typeof(UnityEngine.AudioClip)){ key = 25; }
	
	public override void Write(object data, ES2Writer writer)
	{
		UnityEngine.AudioClip audioClip = (UnityEngine.AudioClip) data;
		// The leading byte is the number of fields that follow, and Read consumes fields by index
		// up to this count.
		writer.Write((byte)5);
		// GetData yields one float per sample per channel, so a 2-channel clip of 100 samples
		// needs 200 floats.
		float[] soundData = new float[ audioClip.samples * audioClip.channels ];
		audioClip.GetData( soundData, 0 );
		
		writer.Write(audioClip.name);
		writer.Write(audioClip.samples);
		writer.Write(audioClip.channels);
		writer.Write(audioClip.frequency);
		writer.Write<float>( soundData );
	}
	
	public override object Read(ES2Reader reader)
	{	
		UnityEngine.AudioClip audioClip = null;
		string name = string.Empty;
		int samples = 0;
		int channels = 0;
		int frequency = 0;
		
		int count = reader.Read_byte();
		
		// Fields are read in the order Write emitted them. A count below 5 stops before case 4, so
		// the clip is never created and null is returned.
		for(int i = 0; i < count; i++)
		{		
			switch(i)
			{
				case 0:
					name = reader.Read_string();
					break;
				case 1:
					samples = reader.Read_int();
					break;
				case 2:
					channels = reader.Read_int();
					break;
				case 3:
					frequency = reader.Read_int();
					break;
				case 4:
					audioClip = UnityEngine.AudioClip.Create(name, samples, channels, frequency, false);
					audioClip.SetData(reader.ReadArray<float>(new ES2_float()), 0);	
					break;
				default:
					return audioClip;
			}
		}
		
		return audioClip;
	}
}
