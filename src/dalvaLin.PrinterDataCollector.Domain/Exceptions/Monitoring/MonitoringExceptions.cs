/*
 * Defines the exceptions raised when monitoring printers fails. Each is a MonitoringException
 * subtype tied to one ErrorCodes value. Most of them pass the causing exception to the base
 * constructor with the code. ManufacturerNotFound, ManufacturerNotHomologated, PrinterKeyIsNull,
 * SerialOutOfPattern and Languague take a message only. Handlers can match on the code or catch
 * the concrete type. Where a code is shared, only catching the type separates the cases.
 */
using torrelio.SharedKernel.Exceptions;
using System;


namespace dalvaLin.PrinterDataCollector.Domain.Exceptions.Monitoring ;

/// <summary>
/// Each monitoring exception fixes its code, so callers pass only the message and, where accepted,
/// the inner exception.
/// </summary>
public class ForceMonitorException : MonitoringException
{
    public ForceMonitorException(string message, Exception innerException) : base(ErrorCodes.ForceMonitorError,
           message, innerException)
    { }
}

public class FoundHostEventException : MonitoringException
{
    /// <summary>
    /// FoundHostEventFailed matches WebRequestFailure, as noted on WebRequestException. So the
    /// type, not the code, separates a failed found-host event from a failed web request.
    /// </summary>
    public FoundHostEventException(string message, Exception innerException) : base(ErrorCodes.FoundHostEventFailed,
           message, innerException) { }
}

public class GenericEventException : MonitoringException
{
    public GenericEventException(string message, Exception innerException) : base(ErrorCodes.GenericEventError,
           message, innerException) { }
}

/// <summary>
/// This derives from MonitoringException and uses the monitoring-group GenericSocketError code.
/// SocketErrorException carries a monitoring code too, but it derives from CommunicationException,
/// so one catch clause does not take both.
/// </summary>
public class GenericSocketException : MonitoringException
{
    public GenericSocketException(string message, Exception innerException) : base(ErrorCodes.GenericSocketError,
           message, innerException) { }
}

/// <summary>
/// Takes no inner exception and reports code "025".
/// </summary>
public class LanguagueException : MonitoringException
{
    public LanguagueException(string message) : base(ErrorCodes.WebLanguageNotSupported,
           message) { }
}

/// <summary>
/// The three Load*Exception types build the same way and differ only in code: one each for the
/// counter list, the event list and the supply list.
/// </summary>
public class LoadCountersException : MonitoringException
{
    public LoadCountersException(string message, Exception innerException) : base(ErrorCodes.FailedToLoadCounterList,
           message, innerException) { }
}

public class LoadEventsException : MonitoringException
{
    public LoadEventsException(string message, Exception innerException) : base(ErrorCodes.FailedToLoadEventList,
           message, innerException) { }
}

public class LoadSuppliesException : MonitoringException
{
    public LoadSuppliesException(string message, Exception innerException) : base(ErrorCodes.FailedToLoadSupplyList,
          message, innerException)
    { }
}

public class LoadXmlException : MonitoringException
{
    public LoadXmlException(string message, Exception innerException) : base(ErrorCodes.XmlError,
           message, innerException) { }
}

/// <summary>
/// This and ManufacturerNotHomologatedException take no inner exception. Only the message explains
/// what was looked up.
/// </summary>
public class ManufacturerNotFoundException : MonitoringException
{
    public ManufacturerNotFoundException(string message) : base(ErrorCodes.ManufacturerNotFound,
           message) { }
}

public class ManufacturerNotHomologatedException : MonitoringException
{
    public ManufacturerNotHomologatedException(string message) : base(ErrorCodes.ManufacturerNotHomologated,
           message) { }
}

/// <summary>
/// The model check takes an inner exception, unlike SerialOutOfPatternException, so the error
/// behind a rejected model can travel with it.
/// </summary>
public class ModelOutOfPatternException : MonitoringException
{
    public ModelOutOfPatternException(string message, Exception innerException) : base(ErrorCodes.ModelOutOfPattern,
           message, innerException) { }
}

/// <summary>
/// Shares code "016" with MonitorSinglePrinterException, so the two are told apart only by type.
/// </summary>
public class MonitorAllPrintersException : MonitoringException
{
    public MonitorAllPrintersException(string message, Exception innerException) : base(ErrorCodes.GenericMonitorError,
           message, innerException) { }
}

public class MonitorSinglePrinterException : MonitoringException
{
    public MonitorSinglePrinterException(string message, Exception innerException) : base(ErrorCodes.GenericMonitorError,
           message, innerException) { }
}

public class NotAPrinterException : MonitoringException
{
    public NotAPrinterException(string message, Exception innerException) : base(ErrorCodes.NotAPrinter,
           message, innerException) { }
}

/// <summary>
/// Reports code "007" and takes no inner exception.
/// </summary>
public class PrinterKeyIsNullException : MonitoringException
{
    public PrinterKeyIsNullException(string message) : base(ErrorCodes.PrinterKeyNotFound,
           message) { }
}

/// <summary>
/// The code used is FailedToReadPrinterEvent. This file has no separate code for alerts.
/// </summary>
public class ReadPrinterAlertException : MonitoringException
{
    public ReadPrinterAlertException(string message, Exception innerException) : base(ErrorCodes.FailedToReadPrinterEvent,
           message, innerException) { }
}

public class SerialOutOfPatternException : MonitoringException
{
    public SerialOutOfPatternException(string message) : base(ErrorCodes.SerialOutOfPattern,
           message) { }
}

/// <summary>
/// This wraps the error raised while stopping, tagged with StopMonitoringError. A failed stop can
/// then be told apart from a failed monitoring run, which uses GenericMonitorError.
/// </summary>
public class StopMonitoringException : MonitoringException
{
    public StopMonitoringException(string message, Exception innerException) : base(ErrorCodes.StopMonitoringError,
           message, innerException) { }
}
