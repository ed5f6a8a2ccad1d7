using RENBEVIA.Foundation.Audio.Abstractions.Models;

namespace RENBEVIA.Foundation.Audio.Abstractions.Contracts
{
    /// <summary>
    /// Routes the audio to the speaker or the earpiece.
    /// </summary>
    public interface IRoutingService
    {
        /// <summary>
        /// Sets the routing.
        /// </summary>
        /// <param name="routing">Speaker or earpiece</param>
        /// <returns>Returns false when the device refused it.</returns>
        bool SetRouting(Routing routing);
    }
}
