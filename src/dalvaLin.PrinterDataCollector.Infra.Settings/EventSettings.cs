/*
 * Alert-filter flags, an events-monitor switch and two integer timings, each read from a stored
 * parameter of the same name. The parameters come through a repository kept in a static field that
 * only the constructor assigns. Each get blocks on the lookup and falls back to a default when
 * nothing is stored. Only EventsMonitorEnabled can be written, and it uses the same update-or-add
 * path as the other settings classes.
 */
using dalvaLin.PrinterDataCollector.Domain.Features.Parameters;

namespace dalvaLin.PrinterDataCollector.Infra.Settings;

public class EventSettings
{
    private static IParameterRepository _parameterRepository;

    public EventSettings(IParameterRepository parameterRepository)
    {
        _parameterRepository = parameterRepository;
    }

    public static bool IncludeAllAlerts
    {
        get
        {
            var response = _parameterRepository.GetByParameterName("IncludeAllAlerts").Result;
            // Each Include flag reads as false until a parameter for it is stored.
            if (response.Success is not null) return Convert.ToBoolean(response.Success.Value);
            return false;
        }
    }

    public static bool IncludePrinterOfflineAlerts
    {
        get
        {
            var response = _parameterRepository.GetByParameterName("IncludePrinterOfflineAlerts").Result;
            if (response.Success is not null) return Convert.ToBoolean(response.Success.Value);
            return false;
        }
    }

    public static bool IncludeOtherAlerts
    {
        get
        {
            var response = _parameterRepository.GetByParameterName("IncludeOtherAlerts").Result;
            if (response.Success is not null) return Convert.ToBoolean(response.Success.Value);
            return false;
        }
    }

    public static bool IncludeUnknownAlerts
    {
        get
        {
            var response = _parameterRepository.GetByParameterName("IncludeUnknownAlerts").Result;
            if (response.Success is not null) return Convert.ToBoolean(response.Success.Value);
            return false;
        }
    }

    public static bool EventsMonitorEnabled
    {
        get
        {
            var response = _parameterRepository.GetByParameterName("EventsMonitorEnabled").Result;
            if (response.Success is not null) return Convert.ToBoolean(response.Success.Value);
            // The monitor defaults to on, so an empty store reports events enabled until a false
            // value is saved.
            return true;
        }

        set
        {
            var response = _parameterRepository.GetByParameterName("EventsMonitorEnabled").Result;
            // An existing record has its Value replaced with "True" or "False" and is passed to
            // UpdateAsync; otherwise a new record is added.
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
                    Name = "EventsMonitorEnabled",
                    Value = value.ToString()
                });
            }
        }
    }

    public static int TimeToEfetivationEvent
    {
        get
        {
            var response = _parameterRepository.GetByParameterName("TimeToEfetivationEvent").Result;
            // Convert.ToInt32 throws on non-numeric text; with no record the value is 10.
            if (response.Success is not null) return Convert.ToInt32(response.Success.Value);
            return 10;
        }
    }

    public static int IntervalCollectEvents
    {
        get
        {
            var response = _parameterRepository.GetByParameterName("IntervalCollectEvents").Result;
            if (response.Success is not null) return Convert.ToInt32(response.Success.Value);
            // Defaults to 1 when unset.
            return 1;
        }
    }
}
