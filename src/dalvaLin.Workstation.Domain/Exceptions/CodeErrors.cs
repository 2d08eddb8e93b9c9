/*
 * String error codes passed to the exception types. Values repeat across constants: SetupNotCalled
 * and HttpCommunicationError are both "001". A code alone therefore does not identify which
 * exception was raised.
 */
namespace dalvaLin.Workstation.Domain.Exceptions;

public class CodeErrors
{
    public const string SetupNotCalled = "001";
    public const string HttpCommunicationError = "001";
    public const string APIResponse = "002";
    public const string FailedToReadOrWriteOnAppSettings = "002";
    public const string DeviceInfoNull = "002";
    public const string FailedToLoadPrinterDetails = "003";
    public const string ConfigurationFailed = "004";
    public const string RepositoryFailure = "004";
    public const string PropertyNullOrEmpty = "005";
    public const string PauseQueueFailure = "006";
}
