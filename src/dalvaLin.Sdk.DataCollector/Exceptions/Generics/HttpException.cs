/*
 * Wraps an HTTP communication failure as a CommunicationException tagged with the
 * HttpCommunication error code, keeping the inner exception.
 */
using torrelio.SharedKernel.Exceptions;
using DDDCodeError = dalvaLin.DCA.Domain.Exceptions.Codes.Error;

namespace dalvaLin.Sdk.DataCollector.Exceptions.Generics;

public class HttpException: CommunicationException
{
    public HttpException(string message, Exception innerException) : base(DDDCodeError.HttpCommunication, message, innerException) { }
}
