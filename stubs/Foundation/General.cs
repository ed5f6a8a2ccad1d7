// Stand-in for the maker's general library (RENBEVIA.Foundation.General.Droid), which can't be had here.
// The audio library resolves nothing from it, so it registers nothing.
using RENBEVIA.Foundation.Locator.Basic;

namespace RENBEVIA.Foundation.General.Droid
{
    public static class General
    {
        public static void Init(IBasicServiceCollection serviceCollection, IBasicLocator locator)
        {
        }
    }
}
