/*
 * Tries AgentSDK setup again and again until it succeeds or the token is cancelled, waiting longer
 * after each failure. The retry counter lives in each instance, so a new SDKWorker starts over
 * from the shortest delay.
 */
using dalvaLin.Infra.Results;
using FensaTra.SDK.Setup;
using dalvaLin.DCA.Agent.SDK;

namespace dalvaLin.DCA.Agent;

public class SDKWorker 
{
    int _delayToNextAttemptInMilliseconds;
    readonly Microsoft.Extensions.Configuration.IConfiguration _configuration;
    readonly AgentSDKSettings _agentSDKSettings;

    int _nextAttemptCounter = 1;

    public SDKWorker(Microsoft.Extensions.Configuration.IConfiguration configuration)
    {
        _configuration = configuration;
        _agentSDKSettings = new AgentSDKSettings();
    }

    public async Task ExecuteSDKConfigurationAsync(CancellationToken stoppingToken)
    {
        while (!stoppingToken.IsCancellationRequested)
        {
            Result<Exception, AgentSDK> result = _agentSDKSettings.SetupAgentSDK();

            if (result.IsSuccess)
            {
                AgentSDK.Log.Information("Agent SDK successfully configured");
                break;
            }

            // The backoff works like this: after the first failure it waits 1 minute (60000 ms),
            // after the second 10 minutes, and after each later failure 30 minutes.
            _delayToNextAttemptInMilliseconds = Convert.ToInt32(TimeSpan.FromMinutes(CalculateNextAttemptIntervalInMinutes()).TotalMilliseconds);

            Console.BackgroundColor = ConsoleColor.DarkMagenta;
            Console.WriteLine($"[SDKWorker] Failed to configure AgentSDK. Next attempt to configure will be at {TimeSpan.FromMilliseconds(_delayToNextAttemptInMilliseconds).TotalMinutes} minutes ({DateTime.Now.AddMilliseconds(_delayToNextAttemptInMilliseconds)}).");
            Console.ResetColor();
            
            // If the token is cancelled during the wait, Task.Delay throws, and the exception
            // leaves this method.
            await Task.Delay(_delayToNextAttemptInMilliseconds, stoppingToken);
        }
    }

    private int CalculateNextAttemptIntervalInMinutes()
    {
        var intervalToNextAttemptConfigureInMinutes = 1;

        switch (_nextAttemptCounter)
        {
            case 1:
                intervalToNextAttemptConfigureInMinutes = 1;
                break;
            case 2:
                intervalToNextAttemptConfigureInMinutes = 10;
                break;
            default:
                intervalToNextAttemptConfigureInMinutes = 30;
                break;
        }

        // The counter is incremented after the delay is chosen, so the first call returns the
        // case-1 value.
        _nextAttemptCounter++;
        return intervalToNextAttemptConfigureInMinutes;
    }
}
