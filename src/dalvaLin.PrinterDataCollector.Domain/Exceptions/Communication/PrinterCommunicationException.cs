/*
 * Communication exceptions for the domain. Each subclasses the shared kernel
 * CommunicationException and pins one code from ErrorCodes. Types that wrap a lower-level failure
 * take an inner exception. ProxyException, ResponseException and SocketCountExceedException take
 * only a message and carry no inner exception.
 */
using torrelio.SharedKernel.Exceptions;
using System;

namespace dalvaLin.PrinterDataCollector.Domain.Exceptions.Communication;

/// <summary>
/// Printer Communication Exception error code 3_3. Derives from <c>CommunicationExceptions</c>
/// </summary>
public class PrinterCommunicationException : CommunicationException
{
    public PrinterCommunicationException(string message, Exception innerException) :
      base(ErrorCodes.PrinterCommunicationError, message, innerException)
    { }
}

/// <summary>
/// Printer Proxy Exception error code 4_4. Derives from <c>CommunicationException</c>
/// </summary>
public class ProxyException : CommunicationException
{
    public ProxyException(string message) :
      base(ErrorCodes.ProxyNotEnabled,  message)
    { }
}

public class ResponseException : CommunicationException
{
    /// <summary>
    /// Uses code APIResponse ("002") with no inner exception, so the message alone must describe
    /// the response.
    /// </summary>
    public ResponseException(string message) :
      base(ErrorCodes.APIResponse, message)
    { }
}

public class SnmpEntryException : CommunicationException
{
    public SnmpEntryException(string message, Exception innerException) :
      base(ErrorCodes.SnmpEntryFail,  message, innerException)
    { }
}

public class SocketCountExceedException : CommunicationException
{
    /// <summary>
    /// Its code, SocketCountExceedLimit ("019"), comes from the monitoring section of ErrorCodes,
    /// not the communication section.
    /// </summary>
    public SocketCountExceedException(string message) :
      base(ErrorCodes.SocketCountExceedLimit, message)
    { }
}

public class SocketErrorException : CommunicationException
{
    /// <summary>
    /// Also uses a monitoring-section code, FailedToSendSocket ("017"), and keeps the socket
    /// failure as its inner exception.
    /// </summary>
    public SocketErrorException(string message, Exception innerException) :
      base(ErrorCodes.FailedToSendSocket,  message, innerException)
    { }
}


public class WebRequestException : CommunicationException
{
    public WebRequestException(string message, Exception innerException) :
      base(ErrorCodes.WebRequestFailure,  message, innerException)
    { }
}

public class WebResponseException : CommunicationException
{
    public WebResponseException(string message, Exception innerException) :
      base(ErrorCodes.WebResponseFailure,  message, innerException)
    { }
}
