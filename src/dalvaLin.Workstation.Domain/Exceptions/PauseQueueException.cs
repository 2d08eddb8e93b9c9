/*
 * Exception for a failed queue pause. It derives directly from Exception and exposes code "006"
 * through its own ErrorCode property.
 */
using System.Diagnostics.CodeAnalysis;

namespace dalvaLin.Workstation.Domain.Exceptions;

[ExcludeFromCodeCoverage(Justification = "Classe de exceção não deve ser testada")]
public class PauseQueueException : Exception
{
    public string ErrorCode {get;} = CodeErrors.PauseQueueFailure;

    public PauseQueueException(string message):base(message)
    {
    }
}
