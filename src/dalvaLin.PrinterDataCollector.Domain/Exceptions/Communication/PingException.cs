/*
 * Defines the exception for a failed ping. It fixes the communication code, and the caller
 * supplies the message and the underlying cause.
 */
using torrelio.SharedKernel.Exceptions;
using System;

namespace dalvaLin.PrinterDataCollector.Domain.Exceptions.Communication;

/// <summary>
/// Code "008" from the communication group.
/// </summary>
public class PingException : CommunicationException
{
    public PingException(string message, Exception innerException) :
      base(ErrorCodes.PingFailed,  message, innerException)
    { }

}
