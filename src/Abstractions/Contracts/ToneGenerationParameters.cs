namespace RENBEVIA.Foundation.Audio.Abstractions.Contracts
{
    /// <summary>
    /// Parameters the tones are generated with.
    /// </summary>
    public class ToneGenerationParameters
    {
        /// <summary>
        /// Sample rate in Hz.
        /// </summary>
        public int SampleRate { get; set; } = 8000;
    }
}
