/*
 * A shared-kernel InvalidOperationException tagged with the SdkIsNull error code, built with or
 * without an inner exception.
 */
using torrelio.SharedKernel.Exceptions;
using DDDCodeError = dalvaLin.DCA.Domain.Exceptions.Codes.Error;

namespace dalvaLin.Sdk.DataCollector.Exceptions.Specifics;

public class NullSdkException : torrelio.SharedKernel.Exceptions.InvalidOperationException
{
    public NullSdkException(string message) : base(DDDCodeError.SdkIsNull, message) { }
    public NullSdkException(string message, Exception innerException) : base(DDDCodeError.SdkIsNull, message, innerException) { }
}
