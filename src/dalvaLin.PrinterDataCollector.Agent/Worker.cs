/*
 * Hosted background service whose only job is to create the printer data collector agent and await
 * its start-up.
 */
using dalvaLin.PrinterDataCollector.Agent;
using dalvaLin.PrinterDataCollector.Application.Features.Discovery;
using dalvaLin.PrinterDataCollector.Application.Features.ForceMonitor;
using dalvaLin.PrinterDataCollector.Infra.Ioc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using System.Threading;
using System.Threading.Tasks;
using FensaTra.SDK.Setup;
using dalvaLin.PrinterDataCollector.Infra.Settings;
using Microsoft.Extensions.Logging;
using dalvaLin.PrinterDataCollector.Application.Features.AddressesToMonitor.Interfaces;
using dalvaLin.PrinterDataCollector.Domain.Commons;
using dalvaLin.PrinterDataCollector.Domain.Features.AddressesToMonitor;
using dalvaLin.PrinterDataCollector.Domain.Features.SnmpEntries;
using System.IO.Compression;
using dalvaLin.Infra.Results;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.IO;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.Security;
using torrelio.SharedKernel.Exceptions;
using System.Reflection.Metadata;
using dalvaLinDcaUtils.LiveUpdate;

namespace dalvaLin.PrinterDataCollector.Agent
{
    class Worker : BackgroundService
    {
        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            PrinterDataCollectorAgent agent = new PrinterDataCollectorAgent();

            // stoppingToken is not passed to StartAsync, and ExecuteAsync completes when the task
            // StartAsync returns completes.
            await agent.StartAsync();
        }
    }
}
