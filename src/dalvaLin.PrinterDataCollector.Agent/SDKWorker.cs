/*
 * Retries SDK setup until it succeeds or the host asks to stop. ExecuteSDKConfigurationAsync calls
 * AgentSdkSettings.SetupAgentSDK and, after each failure, waits for an interval picked from a
 * per-instance attempt counter. The counter only grows, so the waits run 1 minute, then 10, then
 * 30 for every later failure. CheckUpdate compares the appsettings version with the product
 * version; when the product is newer, it saves that version and reports a successful live update.
 */
using dalvaLin.PrinterDataCollector.Domain.Commons;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.IO;
using dalvaLin.PrinterDataCollector.Infra.Ioc;
using dalvaLin.PrinterDataCollector.Infra.Settings;
using dalvaLinDcaUtils.LiveUpdate;
using FensaTra.SDK.Setup;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using System;
using System.Threading;
using System.Threading.Tasks;
using dalvaLin.Infra.Results;
using dalvaLin.Workstation.Infra.Helper;
using FensaTra.SDK.Modules.LiveUpdate.Models;

namespace dalvaLin.PrinterDataCollector.Agent
{
    public class SDKWorker
    {
        private int _delayToNextAttemptInMilliseconds;

        private readonly IConfiguration _configuration;

        private readonly AgentSdkSettings _agentSdkSettings;

        /// <summary>
        /// Starts at 1 and is never reset, since a success ends the loop.
        /// </summary>
        private int _nextAttemptCounter = 1;

        public SDKWorker(IConfiguration configuration)
        {
            _configuration = configuration;

            _agentSdkSettings = new AgentSdkSettings();
        }

        public async Task ExecuteSDKConfigurationAsync(CancellationToken stoppingToken)
        {
            while (!stoppingToken.IsCancellationRequested)
            {
                Result<Exception, AgentSDK> resultSetupSDK = _agentSdkSettings.SetupAgentSDK();

                if (resultSetupSDK.IsSuccess)
                {
                    AgentSDK.Log.Information("Agent SDK configured succesfully.");

                    break;
                }

                // On the third failure, for example, 30 minutes becomes 1,800,000 ms, well within
                // int range.
                _delayToNextAttemptInMilliseconds = Convert.ToInt32(TimeSpan.FromMinutes(CalculateNextAttemptIntervalInMinutes()).TotalMilliseconds);

                Console.BackgroundColor = ConsoleColor.DarkMagenta;

                Console.WriteLine($"[SDKWorker] Failed to configure AgentSDK. Next attempt to configure will be at {TimeSpan.FromMilliseconds(_delayToNextAttemptInMilliseconds).TotalMinutes} minutes ({DateTime.Now.AddMilliseconds(_delayToNextAttemptInMilliseconds)}).");

                Console.ResetColor();

                // Cancelling stoppingToken ends the wait with a TaskCanceledException instead of
                // starting another attempt.
                await Task.Delay(_delayToNextAttemptInMilliseconds, stoppingToken);
            }
        }

        private int CalculateNextAttemptIntervalInMinutes()
        {
            int interval = 1;

            switch (_nextAttemptCounter)
            {
                case 1:
                    interval = 1;
                    break;
                case 2:
                    interval = 10;
                    break;
                default:
                    interval = 30;
                    break;
            }

            _nextAttemptCounter++;

            return interval;
        }

        private void CheckUpdate()
        {
            Version currentAgentVersion = new Version(_configuration["Version"]);

            Version productVersion = new Version(SDKSettings.ProductVersion);

            // For example, appsettings "1.2.0" and product "1.3.0" compare as greater, so the
            // newer value is written. Equal or older versions change nothing.
            if (productVersion.CompareTo(currentAgentVersion) > 0)
            {
                IoC.GetInstance().Get<IAppSettingsHelper>().UpdateDynamic("Version", SDKSettings.ProductVersion);

                AgentSDK.Log.Information($"Updating appsettings version to {productVersion}.");

                AgentSDK.LiveUpdate.NotifyUpdateStatus(LiveUpdateStatusEnum.Success, SDKSettings.ProductVersion, null);
            }
        }
    }

}
