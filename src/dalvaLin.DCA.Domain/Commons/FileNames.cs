/*
 * Fixed file name of the shared Orbix settings JSON file.
 */
namespace dalvaLin.DCA.Domain.Commons
{
    public static class FileNames
    {
        public const string OrbixSettings = "orbix.settings.json";
    }
}
