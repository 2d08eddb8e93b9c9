// Stand-in for the cloud agent SDK: listener parameters, logging levels, the event module and the
// live-update module (status notifications are written to the SDK log).
using dalvaLin.Infra.Results;
using FensaTra.SDK.Modules.LiveUpdate.Models;
using FensaTra.SDK.Setup;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace FensaTra.SDK.Modules.Agent.Models
{
    public class GenericListenerParams
    {
        public string EventName { get; }
        public Action ConsumerAction { get; }

        public GenericListenerParams(string event_name, Action consumerAction)
        {
            EventName = event_name;
            ConsumerAction = consumerAction;
        }
    }
}

namespace FensaTra.SDK.Modules.Logs.Model
{
    public enum LoggingLevelEnum
    {
        Trace,
        Debug,
        Information,
        Warning,
        Error,
        Critical
    }
}

namespace FensaTra.SDK.Modules.Event
{
    public enum CriticalityEnum
    {
        Warning,
        Error,
        Critical
    }

    public abstract class EventBase
    {
        public DateTimeOffset Occurrence { get; }
        public CriticalityEnum Criticality { get; }
        public int EventCode { get; }

        protected EventBase(DateTimeOffset occurrence, CriticalityEnum criticality, int eventCode)
        {
            Occurrence = occurrence;
            Criticality = criticality;
            EventCode = eventCode;
        }

        public abstract JObject FillRawData();
    }

    public class EventModule
    {
        public void Send(EventBase eventBase)
        {
            if (eventBase == null) throw new ArgumentNullException(nameof(eventBase));

            AgentSDK.Log.Information($"Agent SDK event sent: code {eventBase.EventCode}, {eventBase.Criticality}, " +
                $"at {eventBase.Occurrence:O}, data {eventBase.FillRawData()?.ToString(Formatting.None)}");
        }
    }
}

namespace FensaTra.SDK.Modules.LiveUpdate.Models
{
    /// <summary>The SDK versions name the outcomes differently; all names are kept.</summary>
    public enum LiveUpdateStatusEnum
    {
        Success,
        Succeeded,
        Error,
        Failed,
        Failure
    }

    public class LiveUpdatePackageInfo
    {
        public string Name { get; set; }
        public string Version { get; set; }
    }

    public interface ISetOnUpdatingCallbackStage
    {
        ISetOnUpdatingCallbackStage OnDownloading(Func<LiveUpdatePackageInfo, Task<string>> onDownloading);
        IBuildLiveUpdateStage OnUpdating(Action<string> onUpdating);
        IBuildLiveUpdateStage OnUpdating(Func<string, Task> onUpdating);
    }

    public interface IBuildLiveUpdateStage
    {
        FensaTra.SDK.Modules.LiveUpdate.LiveUpdateConfiguration Build();
    }
}

namespace FensaTra.SDK.Modules.LiveUpdate
{
    public class LiveUpdateConfiguration
    {
        public Func<string, string, string> SaveFileAs { get; init; }
        public Func<LiveUpdatePackageInfo, Task<string>> OnDownloading { get; init; }
        public Func<string, Task> OnUpdating { get; init; }
    }

    public class LiveUpdateConfigurationBuilder : ISetOnUpdatingCallbackStage, IBuildLiveUpdateStage
    {
        private Func<string, string, string> _saveFileAs;
        private Func<LiveUpdatePackageInfo, Task<string>> _onDownloading;
        private Func<string, Task> _onUpdating;

        public ISetOnUpdatingCallbackStage SaveFileAs(Func<string, string, string> saveFileAs)
        {
            _saveFileAs = saveFileAs;
            return this;
        }

        public ISetOnUpdatingCallbackStage OnDownloading(Func<LiveUpdatePackageInfo, Task<string>> onDownloading)
        {
            _onDownloading = onDownloading;
            return this;
        }

        public IBuildLiveUpdateStage OnUpdating(Action<string> onUpdating)
        {
            _onUpdating = filePath => { onUpdating(filePath); return Task.CompletedTask; };
            return this;
        }

        public IBuildLiveUpdateStage OnUpdating(Func<string, Task> onUpdating)
        {
            _onUpdating = onUpdating;
            return this;
        }

        public LiveUpdateConfiguration Build() => new()
        {
            SaveFileAs = _saveFileAs,
            OnDownloading = _onDownloading,
            OnUpdating = _onUpdating
        };
    }

    public class LiveUpdateModule
    {
        public Result<Exception, Unit> NotifyUpdateStatus(LiveUpdateStatusEnum status, string version, string message = null)
        {
            var text = $"Agent SDK live update status: {status}, version {version}";
            if (!string.IsNullOrEmpty(message)) text += $", message: {message}";

            if (status is LiveUpdateStatusEnum.Success or LiveUpdateStatusEnum.Succeeded)
                AgentSDK.Log.Information(text);
            else
                AgentSDK.Log.Warning(text);

            return Unit.Successful;
        }

        public Task<Result<Exception, Unit>> NotifyUpdateStatusAsync(LiveUpdateStatusEnum status, string version, string message = null)
            => Task.FromResult(NotifyUpdateStatus(status, version, message));
    }
}

namespace FensaTra.SDK.Common.Exceptions
{
    public class NullOrEmptyException : Exception
    {
        public NullOrEmptyException(string message) : base(message) { }
    }
}
