/*
 * Turns caller-supplied device readings into the envelope posted to the device endpoint: ToPack
 * rejects null, runs validation, then adds schema version, organization, device type and creation
 * time from the SDK singleton's settings.
 */
using dalvaLin.Infra.Results;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.Argument;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.InvalidOperation;

namespace dalvaLin.Sdk.DataCollector.Domain.Payload;

public class DeviceInfo
{
    public string SerialNumber { get; set; }
    public string? Manufacturer { get; set; }
    public string? Model { get; set; }
    public string? MacAddress { get; set; }
    public string? AddressName { get; set; }
    public string? ExpertData { get; set; }
    public string? RawData { get; set; }
    public DateTimeOffset DateTimeReadOffSet { get; set; }
}



public class Payload
{
    public string SchemaVersion { get; set; }
    public string OrganizationId { get; set; }
    public string DeviceType { get; set; }
    public DateTimeOffset CreatedDateOffSet { get; set; }
    public DeviceInfo DeviceInfo { get; set; }
}

public class PayloadService
{
    public static Result<Exception, Payload> ToPack(DeviceInfo deviceInfo)
    {
        if (deviceInfo == null)
        {
            return new ArgumentNullException("deviceInformation");
        }

        // ValidadeDeviceInformation returns success for any argument, so a null deviceInfo is the
        // only input ToPack rejects.
        var deviceInfoValidation = ValidadeDeviceInformation(deviceInfo);
        if (deviceInfoValidation.IsFailure)
        {
            return deviceInfoValidation.Failure;
        }

        // Organization and device type are whatever the last Setup stored; CreatedDateOffSet is
        // local time with its offset, separate from the reading time inside DeviceInfo.
        return new Payload
        {
            SchemaVersion = "1.0.0",
            OrganizationId = DataCollectorSdk.Instance._settings.OrganizationId,
            DeviceType = DataCollectorSdk.Instance._settings.DeviceType,
            CreatedDateOffSet = DateTimeOffset.Now,
            DeviceInfo = deviceInfo
        };
    }

    public static Result<Exception, Unit> ValidadeDeviceInformation(DeviceInfo deviceInfo)
    {
        return Unit.Successful;
    }

}
