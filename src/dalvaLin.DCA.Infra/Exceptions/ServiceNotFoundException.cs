using System.Diagnostics.CodeAnalysis;
using DDDCodeError = dalvaLin.DCA.Domain.Exceptions.Codes.Error;

namespace dalvaLin.DCA.Infra.Exceptions;

/// <summary>
/// A service name that the DCA does not know; carries the ServiceNotFound code.
/// </summary>
[ExcludeFromCodeCoverage(Justification = "É uma representação de exceção, não deve ser testada.")]
public class ServiceNotFoundException : torrelio.SharedKernel.Exceptions.InvalidOperationException
{
    public ServiceNotFoundException(string message) : base(DDDCodeError.ServiceNotFound, message) { }
    public ServiceNotFoundException(string message, Exception innerException) : base(DDDCodeError.ServiceNotFound, message, innerException) { }
}
