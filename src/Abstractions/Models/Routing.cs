/*
 * Where SetRouting sends the audio: speaker or earpiece.
 */
namespace RENBEVIA.Foundation.Audio.Abstractions.Models
{
    public enum Routing
    {
        Speaker,
        Earpiece
    }
}
