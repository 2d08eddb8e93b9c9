/*
 * HTTP communication failure with code HttpCommunication ("001"), keeping the underlying exception
 * as its inner exception.
 */
using torrelio.SharedKernel.Exceptions;
using System;


namespace dalvaLin.PrinterDataCollector.Domain.Exceptions.Communication;

public class HTTPException : CommunicationException
{
    public HTTPException(string message, Exception innerException) :
      base(ErrorCodes.HttpCommunication, message, innerException)
    { }
}
