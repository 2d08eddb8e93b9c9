/*
 * Defines an exception type whose two constructors pass a message, and optionally an underlying
 * cause, straight to the base Exception.
 */
using System.Diagnostics.CodeAnalysis;

namespace dalvaLin.DCA.Domain.Exceptions;

[ExcludeFromCodeCoverage(Justification = "É uma representação de exceção, não deve ser testada.")]
public class AppsettingsValidationException : Exception
{
    public AppsettingsValidationException(string message) : base(message)
    {
    }

    /// <summary>
    /// Keeps the triggering exception as InnerException, so handlers and logs can still reach the
    /// original cause.
    /// </summary>
    public AppsettingsValidationException(string message, Exception inner) : base(message, inner)
    {
    }
}
