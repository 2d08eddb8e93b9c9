/*
 * Pulls the remote monitoring configuration from the data collector SDK and replaces local state
 * with it. Filter models and blocked serials are cleared from their repositories and refilled, and
 * the sync intervals and the supply-monitoring flag are written to dynamic app settings. Any
 * exception is caught and returned as the failure of the Result, so callers never see a throw.
 * Changes already written before an exception are kept.
 */
using Newtonsoft.Json;
using dalvaLin.Infra.Results;
using dalvaLin.Sdk.DataCollector;
using dalvaLin.Workstation.Domain.Parameters;
using dalvaLin.Workstation.Domain.Repository;
using dalvaLin.Workstation.Domain.Settings;
using dalvaLin.Workstation.Domain.Settings.SDKSettings;
using dalvaLin.Workstation.Infra.Helper;
using FensaTra.SDK.Setup;

namespace dalvaLin.Workstation.Infra.OrbixRemoteSettings;

public class RemoteConfiguration : IRemoteConfiguration
{
	private readonly IAppSettingsHelper _appSettingsHelper;
	private readonly IFilterModelsRepository _filterModelRepository;
	private readonly ISerialBlockRepository _serialBlockRepository;

	public RemoteConfiguration(
		IAppSettingsHelper appSettingsHelper, 
		IFilterModelsRepository filterModelsRepository,
		ISerialBlockRepository serialBlockRepository)
	{
		_appSettingsHelper = appSettingsHelper;
		_filterModelRepository = filterModelsRepository;
		_serialBlockRepository = serialBlockRepository;
	}

	public async Task<Result<Exception, Unit>> DownloadConfigurationAsync()
	{
		try
		{
			var result = await DataCollectorSdk.Instance.GetConfigInformationAsync();

			if (result.IsFailure) return result.Failure;

			// The SDK payload is turned into text with ToString and parsed into RemoteSettings
			// with default Json.NET settings.
			var remoteSettings = JsonConvert.DeserializeObject<RemoteSettings>(result.Success.ToString());
			
			_filterModelRepository?.RemoveAll();

			// With a non-empty model list, each entry becomes a filter carrying the single
			// top-level FilterType. Otherwise one filter with empty Manufacturer and Model carries
			// that FilterType.
			if (remoteSettings.MonitoringSettings.FilterModels is not null && remoteSettings.MonitoringSettings.FilterModels.Count > 0)
			{
				AddAllFilters(remoteSettings);
			}
			else
			{
				AddSingleFilter(remoteSettings);
			}

			//clear block list and add new
			_serialBlockRepository.RemoveAll();
			// The block list is cleared even when no serials arrive, so a null BlockSerial leaves
			// it empty.
			if (remoteSettings.MonitoringSettings.BlockSerial is not null)
			{
				foreach (var item in remoteSettings.MonitoringSettings.BlockSerial)
				{
					var blockSerial = new BlockSerial(item);
					await _serialBlockRepository.AddAsync(blockSerial);
				}
			}

			//Download Configuration Interval
			var downloadConfigurationIntervalInMinutes = remoteSettings.SyncSettings.DownloadInterval.Hours * 60;
			// Intervals are stored as whole minutes built from the Hours and Minutes components
			// only; for example, 1 hour 30 minutes gives 60 + 30 = 90.
			downloadConfigurationIntervalInMinutes += remoteSettings.SyncSettings.DownloadInterval.Minutes;
			_appSettingsHelper.UpdateDynamic<int>(AgentSettingsKeys.DownloadIntervals, downloadConfigurationIntervalInMinutes);

			//Send monitoring data interval
			var sendMonitoringDataIntervalInMinutes = remoteSettings.SyncSettings.SendMonitoringDataInterval.Hours * 60;
			sendMonitoringDataIntervalInMinutes += remoteSettings.SyncSettings.SendMonitoringDataInterval.Minutes;
			_appSettingsHelper.UpdateDynamic<int>(AgentSettingsKeys.SendMonitoringDataInterval, sendMonitoringDataIntervalInMinutes);

			//Enable Supply Counter Monitoring flag
			var supplyMonitoring = remoteSettings.MonitoringSettings.EnableCounterSupplyMonitoring;
			// The flag is written as received, so a missing value in the payload stores false.
			_appSettingsHelper.UpdateDynamic<bool>(AgentSettingsKeys.EnableCounterSupplyMonitoring, supplyMonitoring);

			AgentSDK.Log.Trace("Remote configurations: " + JsonConvert.SerializeObject(remoteSettings));

			return Unit.Successful;
		}
		catch (Exception exception)
		{
			return exception;
		}
	}

	private void AddSingleFilter(RemoteSettings remoteSettings)
	{
		var filterModel = new FilterModels
		{
			Manufacturer = string.Empty,
			Model = string.Empty,
			FilterType = remoteSettings.MonitoringSettings.FilterType
		};

		_filterModelRepository?.AddAsync(filterModel);
	}

	private void AddAllFilters(RemoteSettings remoteSettings)
	{
		foreach (var filter in remoteSettings.MonitoringSettings.FilterModels)
		{
			var filterModel = new FilterModels
			{
				Manufacturer = filter.Manufacturer,
				Model = filter.Model,
				FilterType = remoteSettings.MonitoringSettings.FilterType
			};

			_filterModelRepository?.AddAsync(filterModel);
		}
	}
}
