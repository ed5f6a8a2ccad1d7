// Stand-in for the Android device API (Android.Media): no Android workload or device here.
namespace Android.Media
{
    public class AudioAttributes
    {
        public Stream LegacyStreamType { get; private set; } = Stream.Music;

        public class Builder
        {
            private readonly AudioAttributes _attributes = new AudioAttributes();

            public Builder SetFlags(AudioFlags flags)
            {
                return this;
            }

            public Builder SetLegacyStreamType(Stream streamType)
            {
                _attributes.LegacyStreamType = streamType;
                return this;
            }

            /// <summary>
            /// Returns one shared object each call; Android's Build makes a new one.
            /// </summary>
            public AudioAttributes Build()
            {
                return _attributes;
            }
        }
    }
}
