/*
 * Carries the repository failure code from ErrorCodes together with the message and the underlying
 * exception.
 */
using torrelio.SharedKernel.Exceptions;
using System;
using IOException = torrelio.SharedKernel.Exceptions.IOException;

namespace dalvaLin.PrinterDataCollector.Domain.Exceptions.IO;

/// <summary>
/// Code "004" from the IO group.
/// </summary>
public class RepositoryException : IOException
{
    public RepositoryException(string message, Exception innerException) : base(ErrorCodes.RepositoryFailure,
           message, innerException){ }
}
