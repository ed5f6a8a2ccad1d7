/*
 * An exception type that only passes its message to System.Exception.
 */
namespace RENBEVIA.Foundation.Audio.Abstractions.Exception
{
    public class ToneGenerationFailedException : System.Exception
    {
        public ToneGenerationFailedException(string message) : base(message)
        {
        }
    }
}
