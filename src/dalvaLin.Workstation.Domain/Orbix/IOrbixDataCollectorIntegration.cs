/*
 * Contract with a single synchronous, parameterless Initialize step that returns no result.
 */
namespace dalvaLin.Workstation.Domain.Orbix;

public interface IOrbixDataCollectorIntegration
{
    void Initialize();
}
