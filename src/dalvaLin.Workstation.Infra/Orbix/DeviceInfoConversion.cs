/*
 * Uses a C# extension block on DeviceInfo, so both converters are called as static members of
 * DeviceInfo itself, with the argument type choosing the overload. Each one copies manufacturer,
 * model and serial number, takes the read time from its source, packs the counters and supplies
 * into a single serialized RawData, and serializes ExpertData built from the same source.
 */
using dalvaLin.Workstation.Domain.Orbix;
using dalvaLin.Workstation.Domain.Printers;
using dalvaLin.Workstation.Domain.Readings;
using dalvaLin.Workstation.Infra;

namespace dalvaLin.Sdk.DataCollector.Domain.Payload;

/// <summary>
/// Builds the data collector's DeviceInfo from a USB printer read now or from a stored reading.
/// RawData is null when there are neither counters nor supplies.
/// </summary>
public static class DeviceInfoConversion
{
    extension(DeviceInfo)
    {
        public static DeviceInfo ConvertToDevice(USBPrinter printer)
        {
            // The `?.Any() != true` test treats a null list as empty, so RawData is built when
            // either list has an item. For example, no counters but two supplies gives a RawData
            // whose Counters is null. ExpertData is serialized even when RawData is null.
            return new DeviceInfo
            {
                Manufacturer = printer.Manufacturer,
                Model = printer.Model,
                SerialNumber = printer.SerialNumber,
                DateTimeReadOffSet = printer.LastDataCollected,
                RawData = (printer.CountersList?.Any() != true && printer.SuppliesList?.Any() != true) ?
                    null :
                    JsonHelper.Serialize(new RawData { Counters = printer.CountersList, Supplies = printer.SuppliesList }),
                ExpertData = JsonHelper.Serialize(ExpertData.ConvertToExpertData(printer))
            };
        }

        // Same mapping for a stored Reading. Its DateCollected becomes the read time, where a USB
        // printer gives LastDataCollected.
        public static DeviceInfo ConvertToDevice(Reading reading)
        {
            return new DeviceInfo
            {
                Manufacturer = reading.Manufacturer,
                Model = reading.Model,
                SerialNumber = reading.SerialNumber,
                DateTimeReadOffSet = reading.DateCollected,
                RawData = (reading.CountersList?.Any() != true && reading.SuppliesList?.Any() != true) ?
                    null :
                    JsonHelper.Serialize(new RawData { Counters = reading.CountersList, Supplies = reading.SuppliesList }),
                ExpertData = JsonHelper.Serialize(ExpertData.ConvertToExpertData(reading))
            };
        }
    }
}
