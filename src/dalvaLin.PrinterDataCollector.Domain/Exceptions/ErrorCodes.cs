/*
 * String error codes, grouped by comment into security, monitoring, communication,
 * invalid-operation, argument and IO sections, which the exception classes pass to their shared
 * kernel bases. Values are unique only within a section: "003" is NullOrEmpty,
 * PrinterCommunicationError and StatisticsNotCalled at once, so a code means little without the
 * exception type that carries it. Each value is const, so it is copied into calling assemblies at
 * compile time, and changing one means rebuilding those callers.
 */
namespace dalvaLin.PrinterDataCollector.Domain.Exceptions;

public class ErrorCodes
{

    //Security error codes

    public const string InsecureOperation = "001";

    //Monitoring error codes

    public const string FoundHostEventFailed = "006";
    /// <summary>
    /// Monitoring codes run without gaps from "006" (FoundHostEventFailed) to "025".
    /// </summary>
    public const string PrinterKeyNotFound = "007";
    public const string ForceMonitorError = "008";
    public const string StopMonitoringError = "009";
    public const string FailedToLoadCounterList = "010";
    public const string FailedToLoadSupplyList = "011";
    public const string FailedToLoadEventList = "012";
    public const string FailedToReadPrinterEvent = "013";
    public const string ManufacturerNotHomologated = "014";
    public const string ManufacturerNotFound = "015";
    public const string GenericMonitorError = "016";
    public const string FailedToSendSocket = "017";
    public const string GenericSocketError = "018";
    public const string SocketCountExceedLimit = "019";
    public const string NotAPrinter = "020";
    public const string GenericEventError = "021";
    public const string ModelOutOfPattern = "022";
    public const string SerialOutOfPattern = "023";
    public const string XmlError = "024";
    public const string WebLanguageNotSupported = "025";

    //Comunication error codes

    public const string HttpCommunication = "001";
    public const string APIResponse = "002";
    public const string PrinterCommunicationError = "003";
    public const string ProxyNotEnabled = "004";
    public const string SnmpEntryFail = "005";
    public const string WebRequestFailure = "006";
    public const string WebResponseFailure = "007";
    public const string PingFailed = "008";

    //Invalid operation exceptions error codes

    public const string SetupNotCalled = "001";
    /// <summary>
    /// The invalid-operation section has no "002"; StatisticsNotCalled is "003", after
    /// SetupNotCalled's "001".
    /// </summary>
    public const string StatisticsNotCalled = "003";

    //Argument exceptions error codes

    public const string NullOrEmpty = "003";
    public const string InvalidIpFormat = "004";
    public const string UnknownType = "005";

    //IO Exceptions error codes

    public const string FailedToReadOrWriteOnAppSettings = "002";
    public const string RepositoryFailure = "004";
    public const string LocalFileFailure = "005";
}
