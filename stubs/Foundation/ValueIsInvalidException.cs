// Stand-in for the maker's shared abstractions library (RENBEVIA.Foundation.Shared.Abstractions), which can't be had here.
using System;

namespace RENBEVIA.Foundation.Shared.Abstractions.Exceptions
{
    public class ValueIsInvalidException : Exception
    {
        public ValueIsInvalidException(string message) : base(message)
        {
        }
    }
}
