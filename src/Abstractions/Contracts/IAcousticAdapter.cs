using System.Threading;
using System.Threading.Tasks;

namespace RENBEVIA.Foundation.Audio.Abstractions.Contracts
{
    /// <summary>
    /// Plays acoustic command tones.
    /// </summary>
    public interface IAcousticAdapter
    {
        /// <summary>
        /// Plays a tone; one tone at a time.
        /// </summary>
        /// <param name="tone">16-bit PCM data of the tone</param>
        /// <param name="cancellationToken">Cancels the wait for a running tone</param>
        /// <returns>Returns true when the tone was played to its end.</returns>
        Task<bool> PlayToneAsync(byte[] tone, CancellationToken cancellationToken);
    }
}
