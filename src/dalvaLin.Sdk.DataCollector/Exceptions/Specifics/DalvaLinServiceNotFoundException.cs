using torrelio.SharedKernel.Exceptions;

namespace dalvaLin.Sdk.DataCollector.Exceptions.Specifics;

/// <summary>
/// Exception thrown when the TORRELIO Smart Service is not found.
/// </summary>
public class DalvaLinServiceNotFoundException : torrelio.SharedKernel.Exceptions.InvalidOperationException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DalvaLinServiceNotFoundException"/> class.
    /// </summary>
    /// <param name="message">The exception message.</param>
    /// <param name="innerException">The inner exception.</param>
    public DalvaLinServiceNotFoundException(string message, System.Exception innerException)
        : base(ErrorCodes.DalvaLinServiceNotFound, message, innerException) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="DalvaLinServiceNotFoundException"/> class.
    /// </summary>
    /// <param name="message">The exception message.</param>
    public DalvaLinServiceNotFoundException(string message)
        : base(ErrorCodes.DalvaLinServiceNotFound, message) { }
}
