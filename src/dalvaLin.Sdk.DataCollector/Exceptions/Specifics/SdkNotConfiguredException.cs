/*
 * An invalid-operation exception tagged SetupNotCalled. SdkClient returns it for any failure while
 * filling its cache.
 */
using torrelio.SharedKernel.Exceptions;
using DDDCodeError = dalvaLin.DCA.Domain.Exceptions.Codes.Error;

namespace dalvaLin.Sdk.DataCollector.Exceptions.Specifics;

public class SdkNotConfiguredException: torrelio.SharedKernel.Exceptions.InvalidOperationException
{
    public SdkNotConfiguredException(string message): base(DDDCodeError.SetupNotCalled, message) { }
}
