// Stand-in for the outside shared kernel's exceptions: a business exception carries an error
// code, and the other kinds derive from it.
namespace torrelio.SharedKernel.Exceptions;

public class BusinessException : Exception
{
    public string ErrorCode { get; }

    public BusinessException(string message) : base(message) { }
    public BusinessException(string errorCode, string message) : base(message) => ErrorCode = errorCode;
    public BusinessException(string errorCode, string message, Exception innerException) : base(message, innerException) => ErrorCode = errorCode;
    public BusinessException(string message, Exception innerException) : base(message, innerException) { }
}

public class MonitoringException : BusinessException
{
    public MonitoringException(string message) : base(message) { }
    public MonitoringException(string errorCode, string message) : base(errorCode, message) { }
    public MonitoringException(string errorCode, string message, Exception innerException) : base(errorCode, message, innerException) { }
}

public class CommunicationException : BusinessException
{
    public CommunicationException(string errorCode, string message) : base(errorCode, message) { }
    public CommunicationException(string errorCode, string message, Exception innerException) : base(errorCode, message, innerException) { }
}

public class SecurityException : BusinessException
{
    public SecurityException(string errorCode, string message) : base(errorCode, message) { }
    public SecurityException(string errorCode, string message, Exception innerException) : base(errorCode, message, innerException) { }
}

public class ArgumentException : BusinessException
{
    public ArgumentException(string errorCode, string message) : base(errorCode, message) { }
    public ArgumentException(string errorCode, string message, Exception innerException) : base(errorCode, message, innerException) { }
}

public class IOException : BusinessException
{
    public IOException(string errorCode, string message) : base(errorCode, message) { }
    public IOException(string errorCode, string message, Exception innerException) : base(errorCode, message, innerException) { }
    public IOException(string message, Exception innerException) : base(message, innerException) { }
}

public class InvalidOperationException : BusinessException
{
    public InvalidOperationException(string errorCode, string message) : base(errorCode, message) { }
    public InvalidOperationException(string errorCode, string message, Exception innerException) : base(errorCode, message, innerException) { }
}
