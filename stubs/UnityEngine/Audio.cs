// Stand-in for Unity's AudioSource: plays clips in simulated time (nothing is heard) and reads their spectrum.
using System;

namespace UnityEngine
{
    public enum FFTWindow
    {
        BlackmanHarris
    }

    public class AudioSource : Behaviour
    {
        [SerializeField]
        AudioClip m_Clip;
        [SerializeField]
        float m_Volume = 1;
        [SerializeField]
        bool m_Loop;
        bool playing;
        float startTime;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        /// <summary>
        /// A clip plays for its length, or for ever when it loops.
        /// </summary>
        public bool isPlaying
        {
            get { return playing && m_Clip != null && (m_Loop || Time.time - startTime < m_Clip.length); }
        }

        public void Play()
        {
            playing = m_Clip != null;
            startTime = Time.time;
        }

        /// <summary>
        /// Magnitudes of a discrete Fourier transform, under the Blackman-Harris window (the one the game asks for),
        /// over the twice as many samples that end at the playing position.
        /// </summary>
        public void GetSpectrumData(float[] samples, int channel, FFTWindow window)
        {
            int size = samples.Length * 2;
            int position = isPlaying ? (int)((Time.time - startTime) * m_Clip.frequency) : 0;
            for (int k = 0; k < samples.Length; k++)
            {
                double re = 0, im = 0;
                for (int j = 0; j < size && isPlaying; j++)
                {
                    int index = ((position - size + j) % m_Clip.samples + m_Clip.samples) % m_Clip.samples;
                    double x = m_Clip.data[index * m_Clip.channels + channel] * BlackmanHarris(j, size);
                    re += x * Math.Cos(2 * Math.PI * j * k / size);
                    im -= x * Math.Sin(2 * Math.PI * j * k / size);
                }
                samples[k] = (float)(2 * Math.Sqrt(re * re + im * im) / size);
            }
        }

        static double BlackmanHarris(int j, int size)
        {
            double t = 2 * Math.PI * j / (size - 1);
            return 0.35875 - 0.48829 * Math.Cos(t) + 0.14128 * Math.Cos(2 * t) - 0.01168 * Math.Cos(3 * t);
        }
    }
}
