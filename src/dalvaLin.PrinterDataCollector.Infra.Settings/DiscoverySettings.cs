/*
 * Discovery switches backed by stored parameters, reached by name through a repository kept in a
 * static field. Only the constructor assigns that field, so an instance must exist before any
 * property is used. Every get blocks on the lookup.
 */
using dalvaLin.PrinterDataCollector.Domain.Features.Parameters;

namespace dalvaLin.PrinterDataCollector.Infra.Settings;

public class DiscoverySettings
{
    private static IParameterRepository _parameterRepository;

    public DiscoverySettings(IParameterRepository parameterRepository)
    {
        _parameterRepository = parameterRepository;
    }

    public static bool BroadcastSearchEnabled
    {
        get
        {
            var response = _parameterRepository.GetByParameterName("BroadcastSearchEnabled").Result;
            // A stored value must parse as "True" or "False" in any case, or Convert throws; a
            // missing parameter gives false.
            if (response.Success is not null) return Convert.ToBoolean(response.Success.Value);
            return false;
        }

        set
        {
            var response = _parameterRepository.GetByParameterName("BroadcastSearchEnabled").Result;
            // The fetched record's Value is overwritten and passed to UpdateAsync; with no record,
            // a new one is added instead.
            if (response.Success is not null)
            {
                response.Success.Value = value.ToString();
                var parameter = response.Success;
                _parameterRepository.UpdateAsync(parameter);
            }
            else
            {
                _parameterRepository.AddAsync(new Parameter
                {
                    Name = "BroadcastSearchEnabled",
                    Value = value.ToString()
                });
            }
        }
    }

    public static bool UnicastSearchEnabled
    {
        get
        {
            var response = _parameterRepository.GetByParameterName("UnicastSearchEnabled").Result;
            if (response.Success is not null) return Convert.ToBoolean(response.Success.Value);
            // Unlike broadcast, unicast search defaults to enabled.
            return true;
        }
    }
}
