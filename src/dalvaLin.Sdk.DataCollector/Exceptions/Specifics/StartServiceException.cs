using torrelio.SharedKernel.Exceptions;

namespace dalvaLin.Sdk.DataCollector.Exceptions.Specifics;

/// <summary>
/// Exception thrown when the TORRELIO Smart Service fails to start.
/// </summary>
public class StartServiceException : MonitoringException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="StartServiceException"/> class.
    /// </summary>
    /// <param name="message">The exception message.</param>
    /// <param name="innerException">The inner exception.</param>
    public StartServiceException(string message, System.Exception innerException)
        : base(ErrorCodes.DalvaLinServiceFailedToStart, message, innerException) { }
}
