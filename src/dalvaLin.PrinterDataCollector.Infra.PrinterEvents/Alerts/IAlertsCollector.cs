/*
 * Contract for reading a device's current alerts; AlertsCollector builds them by walking values
 * through SnmpHelper.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrinterDataCollector.Domain.Features.Events;
using System.Collections.Generic;

namespace dalvaLin.PrinterDataCollector.Infra.PrinterEvents.Alerts
{
    public interface IAlertsCollector
    {
        List<Alert> GetAlerts(PrinterDevice device);
    }
}
