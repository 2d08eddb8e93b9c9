/*
 * Monitoring intervals and switches persisted as named parameters through a repository in a static
 * field. The constructor is the only place that field is set, so an instance must exist before any
 * property is touched. Getters block on the lookup, convert the stored text and fall back to a
 * default. Setters overwrite and update an existing record, or add a new one.
 * Counters-and-supplies monitoring is also forced off in a Development environment.
 */
using dalvaLin.PrinterDataCollector.Domain.Features.Parameters;

namespace dalvaLin.PrinterDataCollector.Infra.Settings;

public class MonitorationSettings
{
    private static IParameterRepository _parameterRepository;

    public MonitorationSettings(IParameterRepository parameterRepository)
    {
        _parameterRepository = parameterRepository;
    }

    public static int IntervalCollectInformation
    {
        get
        {
            var response = _parameterRepository.GetByParameterName("IntervalCollectInformation").Result;
            if (response.Success is not null) return Convert.ToInt32(response.Success.Value);
            // Falls back to 30 when no parameter exists.
            return 30;
        }
    }

    public static bool EnablePingTest
    {
        get
        {
            var response = _parameterRepository.GetByParameterName("EnablePingTest").Result;
            if (response.Success is not null) return Convert.ToBoolean(response.Success.Value);
            // Ping testing defaults to enabled.
            return true;
        }
        set
        {
            var response = _parameterRepository.GetByParameterName("EnablePingTest").Result;
            // Saving true writes "True", which Convert.ToBoolean reads back as true on the next
            // get.
            if (response.Success is not null)
            {
                response.Success.Value = value.ToString();
                _parameterRepository.UpdateAsync(response.Success);
            }
            else
            {
                _parameterRepository.AddAsync(new Parameter
                {
                    Name = "EnablePingTest",
                    Value = value.ToString()
                });
            }
        }
    }

    public static bool CountersSuppliesMonitorEnabled
    {
        get
        {
            // This check runs before the repository, so in Development the getter returns false
            // whatever is stored, while the setter still persists the value.
            if (IsDevelopment()) return false;
            var response = _parameterRepository.GetByParameterName("CountersSuppliesMonitorEnabled").Result;
            if (response.Success is not null) return Convert.ToBoolean(response.Success.Value);
            return true;
        }
        set
        {
            var response = _parameterRepository.GetByParameterName("CountersSuppliesMonitorEnabled").Result;
            if (response.Success is not null)
            {
                response.Success.Value = value.ToString();
                _parameterRepository.UpdateAsync(response.Success);
            }
            else
            {
                _parameterRepository.AddAsync(new Parameter
                {
                    Name = "CountersSuppliesMonitorEnabled",
                    Value = value.ToString()
                });
            }
        }
    }

    public static int MonitorationCompleteInterval
    {
        get
        {
            var response = _parameterRepository.GetByParameterName("MonitorationCompleteInterval").Result;
            if (response.Success is not null) return Convert.ToInt32(response.Success.Value);
            // Defaults to 30; setting 45 stores "45", which the next get converts back to 45.
            return 30;
        }
        set
        {
            var response = _parameterRepository.GetByParameterName("MonitorationCompleteInterval").Result;
            if (response.Success is not null)
            {
                response.Success.Value = value.ToString();
                _parameterRepository.UpdateAsync(response.Success);
            }
            else
            {
                _parameterRepository.AddAsync(new Parameter
                {
                    Name = "MonitorationCompleteInterval",
                    Value = value.ToString()
                });
            }
        }
    }

    /// <summary>
    /// This is an exact, case-sensitive match: "development" or an unset variable both count as not
    /// Development.
    /// </summary>
    static bool IsDevelopment()
    {
        return Environment.GetEnvironmentVariable("DOTNET_ENVIRONMENT") == "Development";
    }
}
