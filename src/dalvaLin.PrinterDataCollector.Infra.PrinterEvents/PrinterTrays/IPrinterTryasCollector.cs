/*
 * Reads all of a device's input trays, and re-reads one tray's level through the OID recorded for
 * it during that walk.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrinterDataCollector.Domain.Features.Events;
using System.Collections.Generic;

namespace dalvaLin.PrinterDataCollector.Infra.PrinterEvents.PrinterTrays
{
    public interface IPrinterTryasCollector
    {
        List<PrinterTray> GetAllTrays(PrinterDevice printerDevice);
        int RefreshInputStatus(string statusOID, PrinterDevice printerDevice);
    }
}
