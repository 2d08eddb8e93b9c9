/*
 * Carries the settings read/write error code from ErrorCodes together with the message and the
 * underlying exception.
 */
using torrelio.SharedKernel.Exceptions;
using System;
using IOException = torrelio.SharedKernel.Exceptions.IOException;

namespace dalvaLin.PrinterDataCollector.Domain.Exceptions.IO;

/// <summary>
/// Code "002" from the IO group.
/// </summary>
public class AppsettingsException : IOException
{
    public AppsettingsException(string message, Exception innerException) : base(ErrorCodes.FailedToReadOrWriteOnAppSettings,
           message, innerException) { }
}
