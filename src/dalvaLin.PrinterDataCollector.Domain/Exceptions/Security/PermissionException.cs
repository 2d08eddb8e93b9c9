/*
 * Security exception with code InsecureOperation ("001") that wraps the underlying failure as its
 * inner exception.
 */
using torrelio.SharedKernel.Exceptions;
using System;

namespace dalvaLin.PrinterDataCollector.Domain.Exceptions.Security;

public class PermissionException : SecurityException
{
    public PermissionException(string message, Exception innerException) : base(ErrorCodes.InsecureOperation,
               message, innerException){ }

}
