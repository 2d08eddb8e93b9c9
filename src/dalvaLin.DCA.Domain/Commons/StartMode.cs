/*
 * Service start types: Automatic is 1 and Manual is 2, and zero has no name.
 */
namespace dalvaLin.DCA.Domain.Commons;

public enum StartMode
{
    Automatic = 1,
    Manual
}
