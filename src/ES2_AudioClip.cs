/*
 * Saves an AudioClip as a property count, its name, sample count, channel count and frequency,
 * then every sample as one float array, and rebuilds a new clip from those values. Write always
 * declares five properties. Read walks them by index and only creates the clip at the fifth, so
 * with fewer it returns null.
 */
using UnityEngine;
using System.ComponentModel;

// Add an instance of this class to the Init method in ES2Init.cs in the form of:
// ES2TypeManager.types[typeof(UnityEngine.AudioClip)] = new ES2_AudioClip();
// if you want to serialise any instances of this type.
[EditorBrowsable(EditorBrowsableState.Never)]
public sealed class ES2_AudioClip : ES2Type
{
    public ES2_AudioClip() : base(typeof(AudioClip))
    {
        key = 25;
    }

    public override void Write(object data, ES2Writer writer)
    {
        AudioClip instance = (AudioClip)data;
        // This leading byte is the property count that Read loops over.
        writer.writer.Write((byte)5);
        // The buffer holds samples per channel times channels; for example, a stereo clip of 44100
        // samples needs 88200 floats.
        float[] audioData = new float[instance.samples * instance.channels];
        instance.GetData(audioData, 0);
        writer.writer.Write(instance.name);
        writer.writer.Write(instance.samples);
        writer.writer.Write(instance.channels);
        writer.writer.Write(instance.frequency);
		
        writer.Write(audioData);
    }

    public override object Read(ES2Reader reader)
    {
	    	AudioClip instance = null;
	    	string name = string.Empty;
	    	int samples = 0;
	    	int channels = 0;
	    	int frequency = 0;
	    	float[] audioData;
	    	int nProperties = reader.reader.ReadByte();

	    	for (int i = 0; i < nProperties; i++)
	    	{
	    		switch (i)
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
			    		audioData = reader.ReadArray<float>(new ES2_float());
			    		// The clip is built only once the samples arrive, using the name, length,
			    		// channels and frequency read before; false asks for a clip that is not
			    		// streamed.
			    		instance = AudioClip.Create(name, samples, channels, frequency, false);
			    		instance.SetData(audioData, 0);
			    		break;
			    	// An index beyond four returns the clip at once and leaves any further
			    	// properties unread in the stream.
			    	default:
						return instance;
		    	}
	    	}
	    	        
        return instance;
    }
}
