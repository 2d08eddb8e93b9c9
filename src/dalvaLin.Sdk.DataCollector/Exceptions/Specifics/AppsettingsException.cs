/*
 * Represents a failure reading or writing appsettings as a shared-kernel IOException. Both
 * constructors tag it with FailedToReadOrWriteAppsettings, and one also keeps an inner exception.
 */
using System.Diagnostics.CodeAnalysis;
using torrelio.SharedKernel.Exceptions;
using DDDCodeError = dalvaLin.DCA.Domain.Exceptions.Codes.Error;

namespace dalvaLin.Sdk.DataCollector.Exceptions.Specifics;

[ExcludeFromCodeCoverage(Justification = "É uma representação de exceção, não deve ser testada.")]
public class AppsettingsException: torrelio.SharedKernel.Exceptions.IOException
{
    public AppsettingsException(string message) : base(DDDCodeError.FailedToReadOrWriteAppsettings, message) { }
    public AppsettingsException(string message, Exception innerException) : base(DDDCodeError.FailedToReadOrWriteAppsettings, message, innerException) { }
}
