/*
 * Builds the generic host, which requires the appsettings file and reloads it when it changes, and
 * registers Worker as the hosted service. UseWindowsService runs the host as a Windows service
 * when it is started as one.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using dalvaLin.PrinterDataCollector.Domain.Commons;

namespace dalvaLin.PrinterDataCollector.Agent;

public class Program
{
    public static void Main(string[] args)
    {
        CreateHostBuilder(args).Build().Run();
    }

    public static IHostBuilder CreateHostBuilder(string[] args) =>

    Host.CreateDefaultBuilder(args)
    .ConfigureAppConfiguration((hostingContext, config) =>
    {
            config.AddJsonFile(Paths.AppSettings, optional: false, reloadOnChange: true);
    })
        .ConfigureServices((hostContext, services) =>
        {
            services.AddHostedService<Worker>();

        })
    .UseWindowsService();
}
