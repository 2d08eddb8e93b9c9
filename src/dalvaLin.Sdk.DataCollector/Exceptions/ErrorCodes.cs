namespace dalvaLin.Sdk.DataCollector.Exceptions;

/// <summary>
/// Centralized numeric error codes used by the SDK.
/// </summary>
public static class ErrorCodes
{
    /// <summary>
    /// Error code indicating the SDK Builder setup method wasn't called.
    /// </summary>
    public const string SetupNotCalled = "001";

    /// <summary>
    /// Error code for update configuration error.
    /// </summary>
    public const string UpdateConfiguration = "001";

    /// <summary>
    /// Error code for http communication error.
    /// </summary>
    public const string HttpCommunication = "001";

    /// <summary>
    /// Error code for invalid API response error.
    /// </summary>
    public const string APIResponse = "002";

    /// <summary>
    /// Error code for failed to read/write on appsettings.json error.
    /// </summary>
    public const string FailedToReadOrWriteOnAppSettings = "002";

    /// <summary>
    /// Error code for failed to find the DalvaLin Service error.
    /// </summary>
    public const string DalvaLinServiceNotFound = "002";

    /// <summary>
    /// Error code for AppSettings not found error.
    /// </summary>
    public const string AppSettingsNotFound = "003";

    /// <summary>
    /// Error code for invalid appsettings data error.
    /// </summary>
    public const string AppsettingsInvalidData = "001";

    /// <summary>
    /// Error code for failing to start torrelio Smart service error.
    /// </summary>
    public const string DalvaLinServiceFailedToStart = "001";

    /// <summary>
    /// Error code for failing to stop torrelio Smart service error.
    /// </summary>
    public const string DalvaLinServiceFailedToStop = "002";
}
