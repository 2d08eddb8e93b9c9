/*
 * Argument exceptions for the domain. Each is a thin subclass of the shared kernel
 * ArgumentException that fixes the error code and passes on the caller's message. The alias is
 * needed because System is also imported and also defines ArgumentException, so the bare name
 * would be ambiguous. ErrorCodes resolves to the domain table in the enclosing namespace. Most
 * types here carry NullOrEmpty ("003"), IpFormatException carries InvalidIpFormat ("004") and
 * UnknownTypeException carries UnknownType ("005").
 */
using torrelio.SharedKernel.Exceptions;
using System;
using ArgumentException = torrelio.SharedKernel.Exceptions.ArgumentException;


namespace dalvaLin.PrinterDataCollector.Domain.Exceptions.Argument;

/// <summary>
/// Shares its code with the other null-or-empty types here, so only the exception type tells them
/// apart.
/// </summary>
public class AddressToMonitorNullException : ArgumentException
{
    public AddressToMonitorNullException(string message) : base(ErrorCodes.NullOrEmpty,
           message)
    { }
}

public class DeviceInfoNullException : ArgumentException
{
    public DeviceInfoNullException(string message) : base(ErrorCodes.NullOrEmpty,
           message) { }
}

/// <summary>
/// Represent <c>ArgumentException</c> with code 3_3
/// </summary>
public class EmptyModelException : ArgumentException
{
    public EmptyModelException(string message) : base(ErrorCodes.NullOrEmpty,
           message)
    { }
}

public class EventInfoNullException : ArgumentException
{
    public EventInfoNullException(string message) : base(ErrorCodes.NullOrEmpty,
           message)
    { }
}

public class HtmlContentNullException : ArgumentException
{
    public HtmlContentNullException(string message) : base(ErrorCodes.NullOrEmpty,
           message)
    { }
}

public class IpFormatException : ArgumentException
{
    /// <summary>
    /// The only argument exception here that takes an inner exception, so the underlying failure
    /// stays attached to it.
    /// </summary>
    public IpFormatException(string message, Exception innerException) : base(ErrorCodes.InvalidIpFormat,
           message, innerException) { }
}

public class ParamNullException : ArgumentException
{
    public ParamNullException(string message) : base(ErrorCodes.NullOrEmpty,
           message) { }
}

/// <summary>
/// Represent <c>ArgumentException</c> with code 3_3 for null or empty printer instance
/// </summary>
public class PrinterNullException : ArgumentException
{
    public PrinterNullException(string message) : base(ErrorCodes.NullOrEmpty,
           message) { }

}

public class SBIDNullException : ArgumentException
{
    public SBIDNullException(string message) : base(ErrorCodes.NullOrEmpty,
           message) { }
}


/// <summary>
/// Represent <c>ArgumentException</c> with code 5_5
/// </summary>
public class UnknownTypeException : ArgumentException
{
    public UnknownTypeException(string message) : base(ErrorCodes.UnknownType,
           message) { }
}
