/*
 * Exception type derived from InvalidOperationException, so catch blocks for that base type also
 * catch it; both constructors pass their arguments straight to the base.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace dalvaLin.DCA.Domain.Exceptions;

[ExcludeFromCodeCoverage(Justification = "É uma representação de exceção, não deve ser testada.")]
public class InvalidServiceNameException : InvalidOperationException
{
    public InvalidServiceNameException(string message) : base(message) { }
    public InvalidServiceNameException(string message, Exception innerException) : base(message, innerException) { }
}
