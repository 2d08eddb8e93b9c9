/*
 * Entry point. A "--config-proxy" first argument only runs the proxy configuration and returns
 * without starting the host; any other arguments build and run the host with Worker.
 */
using Microsoft.Extensions.Hosting;
using dalvaLin.DCA.Infra.Helper;
using dalvaLin.DCA.Domain.Commons;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using dalvaLin.DCA.Agent;

namespace dalvaLin.PrinterDataCollector.Agent;

public class Program
{
    public static void Main(string[] args)
    {
        // Only the first argument is checked; the rest are passed on to the helper.
        if (args.Length > 0 && args[0] == "--config-proxy")
        {
            LinuxProxyConfigHelper.Config(args);
            return;
        }

        var builder = CreateHostBuilder(args).Build();
        builder.Run();
    }

    // Built on the DCA's host builder, which registers the worker's dependencies.
    public static IHostBuilder CreateHostBuilder(string[] args) =>
        DCA.Agent.Program.CreateHostBuilder(args)
            .ConfigureAppConfiguration((hostingContext, config) =>
            {
                // The settings file is required, and changes to it are reloaded while the host
                // runs.
                config.AddJsonFile(Paths.AppSettings, optional: false, reloadOnChange: true);
            })
            .ConfigureServices((hostContext, services) =>
            {
                services.AddHostedService<Worker>();
            })
        .UseWindowsService();
}
