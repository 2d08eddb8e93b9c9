using torrelio.SharedKernel.Exceptions;

namespace dalvaLin.Sdk.DataCollector.Exceptions.Specifics;

/// <summary>
/// Exception thrown when invalid appsettings data is provided.
/// </summary>
public class AppSettingsInvalidData : torrelio.SharedKernel.Exceptions.ArgumentException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="AppSettingsInvalidData"/> class.
    /// </summary>
    /// <param name="message">The exception message.</param>
    /// <param name="innerException">The inner exception.</param>
    public AppSettingsInvalidData(string message, System.Exception innerException)
        : base(ErrorCodes.AppsettingsInvalidData, message, innerException) { }
}
