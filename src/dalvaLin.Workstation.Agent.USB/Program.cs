/*
 * Starts the USB agent as a generic host. It sets up default hosting, adds the settings file and
 * service registrations, enables Windows service integration on Windows, makes sure the work
 * folder exists and runs until shutdown. The extension calls only queue callbacks, and these
 * execute inside Build.
 */
using System.Diagnostics.CodeAnalysis;
using InventoryUSBNet.PjlCommunication;
using Microsoft.Extensions.Hosting;
using dalvaLin.Workstation.Agent.USB.HostBuilders;
using dalvaLin.Workstation.Application.Readings;
using dalvaLin.Workstation.Application.Spool;
using dalvaLin.Workstation.Domain.FilterRules;
using dalvaLin.Workstation.Domain.Native;
using dalvaLin.Workstation.Domain.Orbix;
using dalvaLin.Workstation.Domain.Parameters;
using dalvaLin.Workstation.Domain.PrintQueue;
using dalvaLin.Workstation.Domain.Printers.Collectors;
using dalvaLin.Workstation.Domain.Printers.Details.Loaders;
using dalvaLin.Workstation.Domain.Printers.Details.Resolvers;
using dalvaLin.Workstation.Domain.Printers.PnPEntities;
using dalvaLin.Workstation.Domain.Printers.Readings;
using dalvaLin.Workstation.Domain.Repository;
using dalvaLin.Workstation.Domain.Serial;
using dalvaLin.Workstation.Infra.USB.Printers.PnPEntities.Factories;
using dalvaLin.Workstation.Infra.Communication.Proxies.Helper;
using dalvaLin.Workstation.Infra.Data;
using dalvaLin.Workstation.Infra.Data.Common;
using dalvaLin.Workstation.Infra.Data.Context;
using dalvaLin.Workstation.Infra.OrbixRemoteSettings;
using InventoryUSBNet;
using dalvaLin.Workstation.Infra.Registry;
using dalvaLin.Workstation.Infra.Orbix;
using dalvaLin.Workstation.Infra.Helper;
using dalvaLin.Workstation.Application.Features;
using dalvaLin.Workstation.Application.Features.Collectors;
using dalvaLin.Workstation.Application.Features.FiltersRules;
using dalvaLin.Workstation.Application.Features.Loaders;
using dalvaLin.Workstation.Infra.USB.Printers.PnPEntities;
using dalvaLin.Workstation.Infra.USB.Printers.PnPEntities.DevicePath;
using dalvaLin.Workstation.Infra.USB.Printers.Details.Loaders;
using dalvaLin.Workstation.Infra.Native;

[assembly: SuppressMessage("Security", "CA1416:Validar compatibilidade da plataforma", Justification = "<Pendente>", Scope = "module")]

/// <summary>
/// Main program entry point.
/// </summary>
/// <see cref="https://learn.microsoft.com/en-us/dotnet/core/extensions/windows-service"/>
/// <see cref="https://devblogs.microsoft.com/dotnet/net-core-and-systemdiagnosticsprocess/"/>
internal class Program
{
    /// <summary>
    /// Main method.
    /// </summary>
    /// <param name="args">Command line arguments.</param>
    [ExcludeFromCodeCoverage]
    public static void Main(string[] args)
    {
        // CreateDefaultBuilder supplies the content root, default configuration sources and
        // logging that the later callbacks build on.
        var builder = Host.CreateDefaultBuilder(args)
            .LoadConfigFiles()
            .ConfigureServices();

        // UseWindowsService only changes behaviour when the service control manager starts the
        // process, so console runs on Windows still work.
        if (OperatingSystem.IsWindows())
            builder.UseWindowsService();

        // Build runs the queued callbacks. It throws if the required settings file is missing or
        // the work folder cannot be created.
        var host = builder
            .CreateDirectories()
            .Build();

        // Run starts the hosted collection service and blocks until the host is stopped, for
        // example by Ctrl+C, a termination signal or a service stop.
        host.Run();
    }
}
