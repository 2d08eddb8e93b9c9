/*
 * Only stores the repository in a static field on construction; no member here reads it.
 */
using dalvaLin.PrinterDataCollector.Domain.Features.Parameters;

namespace dalvaLin.PrinterDataCollector.Infra.Settings;

public class SyncSettings
{
    private static IParameterRepository _parameterRepository;

    public SyncSettings(IParameterRepository parameterRepository)
    {
        _parameterRepository = parameterRepository;
    }
}
