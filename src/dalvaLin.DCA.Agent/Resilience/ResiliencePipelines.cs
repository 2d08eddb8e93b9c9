using dalvaLin.DCA.Domain.Features.Services.Appsettings;
using dalvaLin.DCA.Infra.Logging;
using Polly;
using Polly.CircuitBreaker;
using Polly.Retry;

namespace dalvaLin.DCA.Agent.Resilience;

/// <summary>
/// Centralizes Polly resilience pipelines for the DCA Agent operations.
/// </summary>
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public class ResiliencePipelines
{
    private readonly ILog _log;
    /// <summary>
    /// Attempts 0 and 1 wait about 5s and 15s; any later attempt reuses the last entry, though
    /// MaxRetryAttempts of 2 means only these two are used.
    /// </summary>
    private static readonly int[] _serviceMonitorDelays = [5, 15];
    /// <summary>
    /// Indexed by retry attempt and clamped to the last entry, so every attempt from the fifth on
    /// waits about 600s.
    /// </summary>
    private static readonly int[] _initialSetupDelays = [30, 60, 120, 300, 600]; // 30s, 1min, 2min, 5min, 10min then capped
    private readonly ResiliencePipeline _configCircuitBreaker;
    private readonly ResiliencePipeline _agentSdkSetupPipeline;
    private readonly ResiliencePipeline _initialSetupPipeline;
    private readonly ResiliencePipeline _configDownloadPipeline;
    private readonly ResiliencePipeline _serviceMonitorPipeline;
    private readonly ResiliencePipeline _fileWritingPipeline;
    private readonly TimeProvider _timeProvider;

    /// <summary>
    /// Resilience pipelines for various DCA Agent operations.
    /// </summary>
    /// <param name="log"></param>
    /// <param name="timeProvider"></param>
    public ResiliencePipelines(ILog log, TimeProvider? timeProvider = null)
    {
        _log = log;
        // Tests can pass a fake clock so retry delays and circuit-breaker timing advance without
        // real waiting.
        _timeProvider = timeProvider ?? TimeProvider.System;
        
        _log.Trace("Creating resilience pipelines...");
        
        // Built before the config download pipeline, which composes this instance; so every
        // download run through that pipeline shares one failure count and one open or closed
        // state.
        _configCircuitBreaker = CreateConfigCircuitBreaker();
        
        _log.Trace("- Created config circuit breaker pipeline.");
        
        _agentSdkSetupPipeline = CreateAgentSdkSetupPipeline();
        
        _log.Trace("- Created agent SDK setup pipeline.");
        
        _initialSetupPipeline = CreateInitialSetupPipeline();
        
        _log.Trace("- Created initial setup pipeline.");
        
        _configDownloadPipeline = CreateConfigDownloadPipeline();
        
        _log.Trace("- Created config download pipeline.");
        
        _serviceMonitorPipeline = CreateServiceMonitorPipeline();
        
        _log.Trace("- Created service monitor pipeline.");
        
        _fileWritingPipeline = CreateFileWritingPipeline();
        
        _log.Trace("- Created file writing pipeline.");
        
        _log.Trace("All resilience pipelines created.");
    }

    /// <summary>
    /// Gets the resilience pipeline for agent SDK setup operations.
    /// </summary>
    public ResiliencePipeline AgentSdkSetupPipeline => _agentSdkSetupPipeline;

    /// <summary>
    /// Gets the resilience pipeline for initial setup operations.
    /// </summary>
    public ResiliencePipeline InitialSetupPipeline => _initialSetupPipeline;

    /// <summary>
    /// Gets the resilience pipeline for config download operations.
    /// </summary>
    public ResiliencePipeline ConfigDownloadPipeline => _configDownloadPipeline;

    /// <summary>
    /// Gets the resilience pipeline for service monitor operations.
    /// </summary>
    public ResiliencePipeline ServiceMonitorPipeline => _serviceMonitorPipeline;

    /// <summary>
    /// Gets the resilience pipeline for file writing operations.
    /// </summary>
    public ResiliencePipeline FileWritingPipeline => _fileWritingPipeline;

    /// <summary>
    /// Creates the agent SDK setup pipeline with progressive delays and jitter.
    /// </summary>
    private ResiliencePipeline CreateAgentSdkSetupPipeline()
    {
        return new ResiliencePipelineBuilder
            {
                TimeProvider = _timeProvider // Overriding this because the state changes with TimeProvider.System
            }
            .AddRetry(new RetryStrategyOptions
            {
                MaxRetryAttempts = int.MaxValue, // Retry indefinitely
                DelayGenerator = (args) =>
                {
                    // Progressive delays: 1 minute, 5 minutes, 15 minutes, then 30 minutes forever
                    var baseDelay = args.AttemptNumber switch
                    {
                        0 => TimeSpan.FromMinutes(1),
                        1 => TimeSpan.FromMinutes(5),
                        2 => TimeSpan.FromMinutes(15),
                        _ => TimeSpan.FromMinutes(30)
                    };

                    // Add more generous jitter for SDK setup: ±30 seconds
                    var jitter = TimeSpan.FromSeconds(Random.Shared.Next(-30, 30));

                    // Random.Shared.Next has an exclusive upper bound, so jitter ranges from -30s
                    // to +29s; the first retry waits between 30s and 89s.
                    var totalDelay = baseDelay + jitter;

                    return new ValueTask<TimeSpan?>(totalDelay);
                },
                OnRetry = (args) =>
                {
                    // AttemptNumber is zero-based, so one is added to log the first retry as 1.
                    _log.Warn("Agent SDK setup failed. Retry {RetryNumber} in {Minutes} minutes...",
                        args.AttemptNumber + 1,
                        args.RetryDelay.TotalMinutes.ToString("F1"));
                    return ValueTask.CompletedTask;
                }
            })
            .Build();
    }

    /// <summary>
    /// Creates the initial setup pipeline with progressive delays.
    /// </summary>
    private ResiliencePipeline CreateInitialSetupPipeline()
    {
        return new ResiliencePipelineBuilder
            {
                TimeProvider = _timeProvider // Overriding this because the state changes with TimeProvider.System
            }
            .AddRetry(new RetryStrategyOptions
            {
                MaxRetryAttempts = int.MaxValue, // Retry indefinitely
                DelayGenerator = (args) =>
                {
                    // Use progressive delays that cap out
                    var delayIndex = Math.Min(args.AttemptNumber, _initialSetupDelays.Length - 1);
                    // With the clamp, attempt 7 reads index 4 (600s), and jitter of -10s to +9s
                    // gives 590s to 609s.
                    var baseDelay = _initialSetupDelays[delayIndex];

                    // Add more substantial jitter for initial setup: ±10 seconds
                    var jitter = Random.Shared.Next(-10, 10);

                    return new ValueTask<TimeSpan?>(TimeSpan.FromSeconds(baseDelay + jitter));
                },
                OnRetry = (args) =>
                {
                    _log.Warn("Initial setup failed. Retry number {RetryNumber} in {Seconds}s...",
                        args.AttemptNumber + 1,
                        args.RetryDelay.TotalSeconds.ToString("F0"));
                    return ValueTask.CompletedTask;
                }
            })
            .Build();
    }

    /// <summary>
    /// Creates the config download pipeline with conservative jitter and exponential backoff.
    /// </summary>
    private ResiliencePipeline CreateConfigDownloadPipeline()
    {
        return new ResiliencePipelineBuilder
            {
                TimeProvider = _timeProvider // Overriding this because the state changes with TimeProvider.System
            }
            .AddPipeline(_configCircuitBreaker) // Compose with circuit breaker
            .AddRetry(new RetryStrategyOptions
            {
                MaxRetryAttempts = 3,
                DelayGenerator = (args) =>
                {
                    // Conservative base delay between service agent retries.
                    var baseDelay = 30 * Math.Pow(2, args.AttemptNumber); // 30s, 60s, 120s

                    // ⚠️ Conservative jitter to avoid server hammering
                    var jitter = Random.Shared.Next(-15, 15);

                    // Attempt 0 gives 30s, attempt 2 gives 120s, with jitter of -15s to +14s; the
                    // 300s cap cannot be reached with only 3 retries.
                    return new ValueTask<TimeSpan?>(TimeSpan.FromSeconds(Math.Min(baseDelay + jitter, 300)));
                },
                OnRetry = (args) =>
                {
                    _log.Warn("Config download failed. Retry number {RetryNumber} in {Seconds}s...",
                        args.AttemptNumber + 1,
                        args.RetryDelay.TotalSeconds.ToString("F0"));
                    return ValueTask.CompletedTask;
                }
            })
            .Build();
    }

    /// <summary>
    /// Creates the service monitor pipeline with shorter delays.
    /// </summary>
    private ResiliencePipeline CreateServiceMonitorPipeline()
    {
        return new ResiliencePipelineBuilder
            {
                TimeProvider = _timeProvider // Overriding this because the state changes with TimeProvider.System
            }
            .AddRetry(new RetryStrategyOptions
            {
                MaxRetryAttempts = 2,
                DelayGenerator = (args) =>
                {
                    // Clamped so that raising MaxRetryAttempts reuses the 15s delay instead of
                    // indexing past the array.
                    var delayIndex = Math.Min(args.AttemptNumber, _serviceMonitorDelays.Length - 1);
                    var baseDelay = _serviceMonitorDelays[delayIndex];

                    // Jitter is -2s to +1s, so the delay never drops below 3s.
                    return new ValueTask<TimeSpan?>(TimeSpan.FromSeconds(baseDelay + Random.Shared.Next(-2, 2))); // Add slight jitter.
                },
                OnRetry = (args) =>
                {
                    _log.Dbg("Service monitor retry number {RetryNumber} in {Seconds}s...",
                        args.AttemptNumber + 1,
                        args.RetryDelay.TotalSeconds.ToString("F0"));
                    return ValueTask.CompletedTask;
                }
            })
            .Build();
    }

    /// <summary>
    /// Creates the file writing pipeline with minimal delays.
    /// </summary>
    private ResiliencePipeline CreateFileWritingPipeline()
    {
        return new ResiliencePipelineBuilder
            {
                TimeProvider = _timeProvider // Overriding this because the state changes with TimeProvider.System
            }
            .AddRetry(new RetryStrategyOptions
            {
                MaxRetryAttempts = 2,
                DelayGenerator = (_) =>
                {
                    // The delay is fixed with no jitter, so a failed write is attempted at most
                    // three times, 10s apart.
                    return new ValueTask<TimeSpan?>(TimeSpan.FromSeconds(10));
                },
                OnRetry = (args) =>
                {
                    _log.Warn("Orbix settings writing failed. Retry number {RetryNumber} in {Seconds}s...",
                        args.AttemptNumber + 1,
                        args.RetryDelay.TotalSeconds.ToString("F0"));
                    return ValueTask.CompletedTask;
                }
            })
            .Build();
    }

    /// <summary>
    /// Creates a circuit breaker pipeline for config download endpoint protection.
    /// </summary>
    private ResiliencePipeline CreateConfigCircuitBreaker()
    {
        return new ResiliencePipelineBuilder
            {
                TimeProvider = _timeProvider // Overriding this because the state changes with TimeProvider.System
            }
            .AddCircuitBreaker(new CircuitBreakerStrategyOptions
            {
                // Break if 50% of requests fail within sampling window
                FailureRatio = 0.5,
                
                // Require at least 3 requests before circuit can break
                MinimumThroughput = 3,
                
                // Sampling window to evaluate failure rate
                SamplingDuration = TimeSpan.FromMinutes(2),
                
                // How long circuit stays open before trying again
                BreakDuration = TimeSpan.FromMinutes(5),
                
                // Monitor circuit state
                OnOpened = args =>
                {
                    // The 5 minutes in this message must match BreakDuration.
                    _log.Warn("Circuit breaker OPENED - pausing config downloads for 5 minutes");
                    return ValueTask.CompletedTask;
                },
                OnClosed = args =>
                {
                    _log.Info("Circuit breaker closed - resuming normal operations");
                    return ValueTask.CompletedTask;
                }
            })
            .Build();
    }
    
    /// <summary>
    /// Convenience method for getting a random startup delay to prevent synchronized server access.
    /// </summary>
    public static TimeSpan GetStartupJitter()
    {
        // The upper bound is exclusive, so the result is 0 to 59 whole seconds.
        var seconds = Random.Shared.Next(0, 60); // Up to 1 minute
        
        return TimeSpan.FromSeconds(seconds);
    }
}
