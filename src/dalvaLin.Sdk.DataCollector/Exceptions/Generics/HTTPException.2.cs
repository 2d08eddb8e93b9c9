using torrelio.SharedKernel.Exceptions;

namespace dalvaLin.Sdk.DataCollector.Exceptions.Generics;

/// <summary>
/// Exception thrown when there is an HTTP communication error.
/// </summary>
public class HTTPException : CommunicationException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="HTTPException"/> class.
    /// </summary>
    /// <param name="message">The exception message.</param>
    /// <param name="innerException">The inner exception.</param>
    public HTTPException(string message, System.Exception innerException)
        : base(ErrorCodes.HttpCommunication, message, innerException) { }
}
