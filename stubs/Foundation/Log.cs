// Stand-in for the maker's logger library (RENBEVIA.Foundation.Logger), which can't be had here: writes to the console.
using System;

namespace RENBEVIA.Foundation.Logger
{
    public static class Log
    {
        public static void Message(string message)
        {
            Console.WriteLine(message);
        }

        public static void Error(string message)
        {
            Console.WriteLine($"ERROR: {message}");
        }

        public static void Exception(System.Exception exception)
        {
            Console.WriteLine($"EXCEPTION: {exception}");
        }
    }
}
