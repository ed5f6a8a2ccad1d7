// Stand-in for the Android device API (Android.Media): no Android workload or device here.
namespace Android.Media
{
    public class AudioFormat
    {
        public Encoding Encoding { get; private set; } = Encoding.Pcm16bit;

        public ChannelOut ChannelMask { get; private set; } = ChannelOut.Default;

        public int SampleRate { get; private set; }

        public class Builder
        {
            private readonly AudioFormat _format = new AudioFormat();

            public Builder SetEncoding(Encoding encoding)
            {
                _format.Encoding = encoding;
                return this;
            }

            public Builder SetChannelMask(ChannelOut channelMask)
            {
                _format.ChannelMask = channelMask;
                return this;
            }

            /// <summary>
            /// No range check here; Android throws IllegalArgumentException for an out-of-range
            /// sample rate.
            /// </summary>
            public Builder SetSampleRate(int sampleRate)
            {
                _format.SampleRate = sampleRate;
                return this;
            }

            public AudioFormat Build()
            {
                return _format;
            }
        }
    }
}
