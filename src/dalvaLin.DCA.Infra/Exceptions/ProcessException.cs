using System.Diagnostics.CodeAnalysis;
using DDDCodeError = dalvaLin.DCA.Domain.Exceptions.Codes.Error;

namespace dalvaLin.DCA.Infra.Exceptions;

/// <summary>
/// An external process (systemctl, sc.exe) that failed, timed out or exited with a non-zero code;
/// carries the ProcessFailure code.
/// </summary>
[ExcludeFromCodeCoverage(Justification = "É uma representação de exceção, não deve ser testada.")]
public class ProcessException : torrelio.SharedKernel.Exceptions.InvalidOperationException
{
    public ProcessException(string message) : base(DDDCodeError.ProcessFailure, message) { }
    public ProcessException(string message, Exception innerException) : base(DDDCodeError.ProcessFailure, message, innerException) { }
}
