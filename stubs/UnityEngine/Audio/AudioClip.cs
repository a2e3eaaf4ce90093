// Stand-in for UnityEngine.AudioClip (Unity engine): a clip is its sample data (silent unless set);
// its length follows from samples and frequency.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        float[] data = new float[0];

        AudioClip() { }

        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
        }

        // Samples are interleaved by channel; the copy starts at a sample offset and stops at the clip's end.
        public bool GetData(float[] buffer, int offsetSamples)
        {
            for (int i = 0, j = offsetSamples * channels; i < buffer.Length && j < data.Length; i++, j++) buffer[i] = data[j];
            return true;
        }

        public bool SetData(float[] buffer, int offsetSamples)
        {
            for (int i = 0, j = offsetSamples * channels; i < buffer.Length && j < data.Length; i++, j++) data[j] = buffer[i];
            return true;
        }
    }
}
