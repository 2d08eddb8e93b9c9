/*
 * Runs an external process to completion and returns its standard output as a successful Result,
 * or an exception value when the process fails, times out or is cancelled. ExecuteAsync starts the
 * process, drains stdout and stderr at the same time, and waits for exit inside a Polly timeout
 * pipeline whose OnTimeout callback kills the process tree through KillProcess. A non-zero exit
 * code becomes a ProcessException carrying stderr, or stdout when stderr is blank. Failures caught
 * inside ExecuteAsync are returned rather than thrown, and the process object is disposed once
 * constructed.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using Polly;
using Polly.Timeout;
using dalvaLin.DCA.Domain.Features.Process;
using dalvaLin.DCA.Infra.Exceptions;
using dalvaLin.DCA.Infra.Logging;
using dalvaLin.Infra.Results;

namespace dalvaLin.DCA.Infra.ProcessManagement;

/// <summary>
/// <para>Executes and asynchronously waits for the completion of an external process,
/// enforcing a timeout to prevent hung processes.</para>
/// </summary>
[ExcludeFromCodeCoverage(Justification = "Classe que encapsula a execução de processos. Testes de integração cobrem seu funcionamento.")]
public class ProcessExecutor : IProcessExecutor
{
    private readonly ILog _log;

    /// <summary>
    /// Gets the default process execution timeout when a value is not specifically provided.
    /// </summary>
    /// <remarks>This timeout is not exposed in the options configuration to force the developer to be aware
    /// that the timeout is in place by default, favoring an explicit definition in the code.</remarks>
    public static readonly TimeSpan DefaultProcessTimeout = TimeSpan.FromSeconds(30);

    /// <summary>
    /// Available public constructors
    /// </summary>
    /// <param name="log">The logger used to report process execution.</param>
    public ProcessExecutor(ILog log) { _log = log; }

    /// <inheritdoc />
    public async Task<Result<Exception, string>> ExecuteAsync(
        ProcessStartInfo processStartInfo, string serviceName,
        TimeSpan? timeout = null, CancellationToken cancellationToken = default)
    {
        // With no timeout given, 30 seconds applies, and this one value feeds the pipeline and
        // every timeout message.
        var effectiveTimeout = timeout ?? DefaultProcessTimeout;

        Process process = new() { StartInfo = processStartInfo };

        try
        {
            var pipeline = new ResiliencePipelineBuilder()
                .AddTimeout(new TimeoutStrategyOptions
                {
                    Timeout = effectiveTimeout,
                    OnTimeout = args =>
                    {
                        // Cancelling the wait does not stop the process, so its tree is killed
                        // here before Polly throws TimeoutRejectedException.
                        KillProcess(process);

                        _log.Err("Process '{ProcessFileName}' timed out after " +
                                    "'{TimeoutInSeconds}' seconds.",
                                    processStartInfo.FileName,
                                    effectiveTimeout.TotalSeconds);

                        return ValueTask.CompletedTask;
                    }
                }).Build();

            // Built only for log and error text; the process itself is started from
            // processStartInfo.
            var processCommand = $"{processStartInfo.FileName} {processStartInfo.Arguments}";

            try
            {
                _log.Dbg("Executing command: '{ProcessCommand}'.", processCommand);

                process.Start();

                // Both pipes are drained while the process runs, so a full pipe never blocks it.
                var stdoutTask = process.StandardOutput.ReadToEndAsync(cancellationToken);
                var stderrTask = process.StandardError.ReadToEndAsync(cancellationToken);

                // Polly cancels ct when the timeout elapses and throws TimeoutRejectedException,
                // while caller cancellation surfaces as OperationCanceledException, so the two are
                // handled by separate catch blocks.
                await pipeline.ExecuteAsync(
                    async ct => await process.WaitForExitAsync(ct),
                    cancellationToken);

                // Awaited only after exit; on timeout or cancellation the catch blocks return
                // without awaiting these reads.
                var stdout = await stdoutTask;
                var stderr = await stderrTask;

                if (process.ExitCode != 0)
                {
                    // For example, exit code 1 with blank stderr and stdout "not found" reports
                    // "not found".
                    var errorMessage = !string.IsNullOrWhiteSpace(stderr) ? stderr : stdout;
                
                    _log.Err("Process '{ProcessFileName}' exited with code " +
                                "'{ProcessExitCode}': '{ErrorOutput}'.",
                                processStartInfo.FileName, process.ExitCode, errorMessage);

                    return new ProcessException($"Process for service '{serviceName}' exited with " +
                        $"code {process.ExitCode}. Output: {errorMessage}");
                }

                _log.Dbg("Process for '{ServiceName}' completed successfully.", serviceName);

                return stdout;
            }
            catch (TimeoutRejectedException)
            {
                // The process was already killed and the timeout logged in OnTimeout, so only the
                // error value is built here.
                return new ProcessException($"Process command '{processCommand}' " +
                    $"for service '{serviceName}' timed out after " +
                    $"'{effectiveTimeout.TotalSeconds}s'.");
            }
            catch (OperationCanceledException)
            {
                // Also reached when the output reads are cancelled; stopping the wait leaves the
                // process running, so it is killed here.
                KillProcess(process);

                var msg = "Process execution was cancelled.";

                _log.Dbg(msg);

                // Returned as a failure value, not rethrown, so callers see cancellation only by
                // inspecting the Result.
                return new OperationCanceledException(msg);
            }
            catch (Exception ex)
            {
                _log.Err("Failed to execute process '{ProcessCommand}' for service " +
                            "'{ServiceName}'; reason: {ExceptionMessage}",
                            processCommand, serviceName, ex.Message);

                // Any other failure, such as Start throwing for a missing executable, is returned
                // unchanged as the error.
                return ex;
            }
        }
        finally
        {
            // Runs on every return path, success included.
            process?.Dispose();
        }
    }

    /// <summary>
    /// Shared by the timeout callback and the cancellation path; a failed kill is logged, not
    /// thrown, so the caller still gets its result.
    /// </summary>
    private void KillProcess(Process process)
    {
        try
        {
            // If the process never started, HasExited throws and the catch below logs it.
            if (!process.HasExited)
            {
                // Kills child processes too, so programs spawned by the command do not outlive it.
                process.Kill(entireProcessTree: true);
            }
        }
        catch (Exception ex)
        {
            _log.Err("Failed to kill process '{ProcessFileName}': {ExceptionMessage}",
                        process.StartInfo.FileName, ex.Message);
        }
    }
}
