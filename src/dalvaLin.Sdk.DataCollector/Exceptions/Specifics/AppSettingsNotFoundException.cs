using torrelio.SharedKernel.Exceptions;

namespace dalvaLin.Sdk.DataCollector.Exceptions.Specifics;

/// <summary>
/// Exception thrown when the AppSettings are not found.
/// </summary>
public class AppSettingsNotFoundException : torrelio.SharedKernel.Exceptions.IOException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="AppSettingsNotFoundException"/> class.
    /// </summary>
    /// <param name="message">The exception message.</param>
    /// <param name="innerException">The inner exception.</param>
    public AppSettingsNotFoundException(string message, System.Exception innerException)
        : base(ErrorCodes.AppSettingsNotFound, message, innerException) { }
}
