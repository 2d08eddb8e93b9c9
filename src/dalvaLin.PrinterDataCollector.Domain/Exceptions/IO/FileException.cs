/*
 * Defines the exception for a failed local file operation. It is an IO exception that fixes its
 * code and wraps the error that caused the failure.
 */
using torrelio.SharedKernel.Exceptions;
using System;
using IOException = torrelio.SharedKernel.Exceptions.IOException;


namespace dalvaLin.PrinterDataCollector.Domain.Exceptions.IO;

/// <summary>
/// Code "005" from the IO group.
/// </summary>
public class FileException : IOException
{
    public FileException(string message, Exception innerException) : base(ErrorCodes.LocalFileFailure,
           message, innerException) { }
}
