/*
 * IO exception that, unlike the other domain exceptions, passes no error code, only the message
 * and inner exception.
 */
using torrelio.SharedKernel.Exceptions;
using System;
using IOException = torrelio.SharedKernel.Exceptions.IOException;

namespace dalvaLin.PrinterDataCollector.Domain.Exceptions.IO;

public class UpdateException : IOException
{
    public UpdateException(string message, Exception innerException) : base(message,
           innerException) { }
}
