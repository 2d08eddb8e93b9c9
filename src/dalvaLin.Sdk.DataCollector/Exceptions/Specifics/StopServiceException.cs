using torrelio.SharedKernel.Exceptions;

namespace dalvaLin.Sdk.DataCollector.Exceptions.Specifics;

/// <summary>
/// Exception thrown when the TORRELIO Smart Service fails to stop.
/// </summary>
public class StopServiceException : MonitoringException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="StopServiceException"/> class.
    /// </summary>
    /// <param name="message">The exception message.</param>
    /// <param name="innerException">The inner exception.</param>
    public StopServiceException(string message, System.Exception innerException)
        : base(ErrorCodes.DalvaLinServiceFailedToStop, message, innerException) { }
}
