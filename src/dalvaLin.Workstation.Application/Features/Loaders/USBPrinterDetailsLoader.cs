/*
 * Builds a USBPrinter for one PnP device using the inventory USB library. Manufacturer and model
 * are resolved and checked against the filter rules before the library's private information is
 * fetched. That private information supplies the serial number, firmware, counters and supplies.
 * The serial number falls back to the PJL loader except for Lexmark devices, and is then checked
 * against the serial block list. Skipped devices return null, settings errors propagate unchanged,
 * and any other failure inside the try block is wrapped in LoadPrinterDetailsException.
 */
using System.Diagnostics.CodeAnalysis;
using InventoryUSBNet;
using InventoryUSBNet.Models;
using dalvaLin.Workstation.Domain.Exceptions;
using dalvaLin.Workstation.Domain.FilterRules;
using dalvaLin.Workstation.Domain.Printers;
using dalvaLin.Workstation.Domain.Printers.Details.Loaders;
using dalvaLin.Workstation.Domain.Printers.Details.Resolvers;
using dalvaLin.Workstation.Domain.Printers.PnPEntities;
using dalvaLin.Workstation.Domain.Serial;
using dalvaLin.Workstation.Domain.Settings;
using dalvaLin.Workstation.Domain.Settings.SDKSettings;
using dalvaLin.Workstation.Infra.Helper;
using IRemoteLogger = dalvaLin.Workstation.Infra.Helper.IRemoteLogger;
using LogLevel = dalvaLin.Workstation.Infra.Helper.LogLevel;

namespace dalvaLin.Workstation.Application.Features.Loaders;

public class USBPrinterDetailsLoader : IUSBPrinterDetailsLoader
{
    private readonly IInventoryUsb _inventoryUsb;
    private readonly IManufacturerResolver _manufacturerResolver;
    private readonly IModelResolver _modelResolver;
    private readonly IRegistryUSBInfoLoader _registryUSBInfoLoader;
    private readonly IPjlUSBInfoLoader _pjlUSBInfoLoader;
    private readonly IMonitoringFilterService _monitoringFilterRules;
    private readonly IBlockSerialService _serialBlockService;
    private readonly IAppSettingsHelper _appSettingsHelper;
    private readonly IRemoteLogger _remoteLogger;

    public USBPrinterDetailsLoader(IInventoryUsb inventoryUsb, IManufacturerResolver manufacturerResolver,
        IModelResolver modelResolver, IRegistryUSBInfoLoader registryUSBInfoLoader, IPjlUSBInfoLoader pjlUSBInfoLoader,
        IMonitoringFilterService monitoringFilterRules, IAppSettingsHelper appSettingsHelper,
        IBlockSerialService serialBlockService, IRemoteLogger logger)
    {
        _inventoryUsb = inventoryUsb;
        _manufacturerResolver = manufacturerResolver;
        _modelResolver = modelResolver;
        _registryUSBInfoLoader = registryUSBInfoLoader;
        _pjlUSBInfoLoader = pjlUSBInfoLoader;
        _monitoringFilterRules = monitoringFilterRules;
        _appSettingsHelper = appSettingsHelper;
        _serialBlockService = serialBlockService;
        _remoteLogger = logger;
    }

    /// <summary>
    /// A missing device path throws DeviceInfoNullException before the try block, so it reaches the
    /// caller unwrapped. Skipped devices come back as null! despite the non-nullable return type,
    /// so callers check for null.
    /// </summary>
    public USBPrinter LoadPrinterDetails(PnPEntity pnpEntity)
    {
        if (string.IsNullOrEmpty(pnpEntity.DevicePath))
            throw new DeviceInfoNullException("Device path cannot be null or empty");

        var printer = new USBPrinter();

        try
        {
            printer.Manufacturer = _manufacturerResolver.ResolveManufacturer(_inventoryUsb.GetManufacturer(pnpEntity.DevicePath));
            printer.Model = _modelResolver.ResolveModel(_inventoryUsb.GetModel(pnpEntity.DevicePath));


            // Only a device with neither value is dropped here.
            if (string.IsNullOrEmpty(printer.Manufacturer) && string.IsNullOrEmpty(printer.Model))
            {
                _remoteLogger.Log(
                    $"An unknown device was found on this device path: {pnpEntity.DevicePath}. It has no information about model or manufacturer. This device will not be monitored.",
                    LogLevel.Warning);
                return null!;
            }

            // The model rule is checked first; the model check then falls back to the
            // manufacturer rule and finally to the default filter type.
            if (!_monitoringFilterRules.ShouldMonitorModel(printer.Model, printer.Manufacturer))
            {
                _remoteLogger.Log(
                    $"Printer: {printer.Manufacturer} - Model: {printer.Model} will not be monitored because the manufacturer or model is on Orbix's manufacturer/model block list.",
                    LogLevel.Information);
                return null!;
            }
            _remoteLogger.Log($"Found printer: {printer.Manufacturer} - {printer.Model} and it will be monitored", LogLevel.Information);
            // Fetched once and reused for the serial number, firmware, counters and supplies.
            var usbData = _inventoryUsb.GetPrivateInformation(printer.Manufacturer, printer.Model, pnpEntity.DevicePath);
            _remoteLogger.Log($"{usbData.Manufacturer} - {usbData.Model} - {usbData.SerialNumber} Printer GetPrivateInformation", LogLevel.Debug);
            // A device with no serial number from either source is skipped for this cycle rather
            // than monitored without one.
            if(!TryLoadSerialNumber(printer, usbData, pnpEntity))
            return null!;
            

            // The block list is keyed by serial, so this check can only run once a serial has been
            // found.
            if (!_serialBlockService.ShouldMonitorSerial(printer.SerialNumber))
            {
                _remoteLogger.Log(
                    $"Printer: {printer} - {printer.SerialNumber} will not be monitored due to its serial number is on Orbix's serial number block list.",
                    LogLevel.Information
                );

                return null!;
            }
           
            _remoteLogger.Log($"Found printer serial number: {printer.SerialNumber} and it will be monitored",
                LogLevel.Information);

            // Set before the settings check, so firmware is kept even when counters and supplies
            // are disabled.
            printer.Firmware = usbData.Firmware;
            

            var monitoringCounterAndSupplies =
                _appSettingsHelper.GetDynamic<bool>(AgentSettingsKeys.EnableCounterSupplyMonitoring);

            if (!monitoringCounterAndSupplies.Success)
            {
                _remoteLogger.Log($"Counters and supplies disabled for: {printer.Manufacturer} - {printer.Model}",
                    LogLevel.Information);
                return printer;
            }
            
            _remoteLogger.Log($"Monitoring counters and supplies for: {printer.Manufacturer} - {printer.Model}",
                LogLevel.Information);
            LoadCounters(printer, usbData);
            LoadSupplies(printer, usbData);

            return printer;
        }
        catch (AppsettingsException)
        {
            throw;
        }
        catch (Exception ex)
        {
            throw new LoadPrinterDetailsException("Failed to capture printer details", ex);
        }
    }

    /// <summary>
    /// Order: the private-information serial first; no fallback for Lexmark (case-insensitive);
    /// otherwise the PJL loader. On false, SerialNumber is left unchanged in the Lexmark case and
    /// set to empty after a failed fallback.
    /// </summary>
    private bool TryLoadSerialNumber(USBPrinter printer, UsbPrinterData usbPrinterData, PnPEntity pnpEntity )
    {
        
        var isLexmark = printer.Manufacturer?.Equals("Lexmark", StringComparison.OrdinalIgnoreCase) == true;

        if (!string.IsNullOrEmpty(usbPrinterData.SerialNumber))
        {
            printer.SerialNumber = usbPrinterData.SerialNumber;
            _remoteLogger.Log($"{printer.Manufacturer} - {printer.Model}'s serial number loaded successfully using privateInformation loader: {printer.SerialNumber}",LogLevel.Debug);
            return true;
        }


        if (isLexmark)
        {
            _remoteLogger.Log($"Failed to capture serial number for {printer.Manufacturer} - {printer.Model}. A new monitoring attempt will occur in the next cycle.", LogLevel.Debug);
            return false;
        }

        _remoteLogger.Log($"PrivateInformation loader failed to capture serial number for {printer.Manufacturer} - {printer.Model}. Attempting to load using generic loader.", LogLevel.Debug);
        printer.SerialNumber = LoadSerial(pnpEntity);

        if (string.IsNullOrEmpty(printer.SerialNumber))
        {

            _remoteLogger.Log($"Generic loader also failed to capture serial number for {printer.Manufacturer} - {printer.Model}. A new monitoring attempt will occur in the next cycle.", LogLevel.Debug);

            return false;

        }

        _remoteLogger.Log( $"{printer.Manufacturer} - {printer.Model}'s serial number loaded successfully using generic loader: {printer.SerialNumber}",LogLevel.Debug);

        return true;

    }

    /// <summary>
    /// A null or empty answer from the PJL loader becomes an empty string, so the caller needs only
    /// one emptiness check.
    /// </summary>
    private string? LoadSerial(PnPEntity pnpEntity)
    {
        string? serial = _pjlUSBInfoLoader.GetSerialNumber(pnpEntity.DevicePath);

        if (!string.IsNullOrEmpty(serial))
        {
            return serial!;
        }

        return (string.Empty);
    }

    /// <summary>
    /// A null counter list is logged and leaves the printer without counters, and the printer is
    /// still returned. Values that do not parse become 0: "1500" gives 1500, while "1,500" or null
    /// gives 0.
    /// </summary>
    private void LoadCounters(USBPrinter usbPrinter, UsbPrinterData usbPrinterData)
    {
        if (usbPrinterData?.Counters == null)
        {
            _remoteLogger.Log($"Wasn't possible to load counters for {usbPrinter?.Model}. Restart the {usbPrinter?.Model} and try again.", LogLevel.Information);
            return;
        }

        foreach (var counter in usbPrinterData.Counters)
        {
            var domainCounter = new Counter();

            int number;
            domainCounter.Total = int.TryParse(counter.Number, out number) ? number : 0;
            int numberColor;
            domainCounter.Color = int.TryParse(counter.NumberColor, out numberColor) ? numberColor : 0;
            int numberBlack;
            domainCounter.Mono = int.TryParse(counter.NumberBlack, out numberBlack) ? numberBlack : 0;

            domainCounter.Type = counter.Type;
            // ReadAt records when the agent read the data, not a time reported by the device.
            domainCounter.ReadAt = DateTime.Now;

            usbPrinter.AddCounter(domainCounter);
        }
    }

    /// <summary>
    /// Same null handling as LoadCounters. Status and capacity strings that are not integers become
    /// 0, and the string fields are copied as they are, nulls included.
    /// </summary>
    private void LoadSupplies(USBPrinter usbPrinter, UsbPrinterData usbPrinterData)
    {
        if (usbPrinterData?.Supplies == null)
        {
            _remoteLogger.Log($"Wasn't possible to load supplies for {usbPrinter?.Model}. Restart the {usbPrinter?.Model} and try again.", LogLevel.Information);
            return;
        }


        foreach (var supply in usbPrinterData.Supplies)
        {
            var domainSupply = new Supply()
            {
                Description = supply.ModelName,
                SerialNumber = supply.SerialNumber,
                LoadStatus = int.TryParse(supply.StatusPercent, out var status) ? status : 0,
                MaxCapacity = int.TryParse(supply.MaxCapacity, out var capacity) ? capacity : 0,

                Color = supply.ColorType,

                PartNumber = supply.PartNumber,

                Type = supply.Type,
                ReadAt = DateTime.Now
            };
            
            usbPrinter.AddSupply(domainSupply);
        }
    }
}
