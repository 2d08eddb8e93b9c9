/*
 * Holds an installation identifier, which defaults to an empty string rather than null.
 */
namespace dalvaLin.DCA.Domain.Commons
{
    public class InstallationData
    {
        public string InstallationId { get; set; } = string.Empty;
    }
}
