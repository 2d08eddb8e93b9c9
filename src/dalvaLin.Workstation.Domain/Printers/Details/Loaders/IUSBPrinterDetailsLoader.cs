/*
 * Builds a USBPrinter synchronously from a single PnPEntity.
 */
using dalvaLin.Workstation.Domain.Printers.PnPEntities;

namespace dalvaLin.Workstation.Domain.Printers.Details.Loaders;
public interface IUSBPrinterDetailsLoader
{
    USBPrinter LoadPrinterDetails(PnPEntity pnpEntity);
}
