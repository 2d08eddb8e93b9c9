/*
 * A CommunicationException tagged with the ApiResponse error code, built from a message only.
 */
using torrelio.SharedKernel.Exceptions;
using DDDCodeError = dalvaLin.DCA.Domain.Exceptions.Codes.Error;

namespace dalvaLin.Sdk.DataCollector.Exceptions.Specifics;

public class ResponseException : CommunicationException
{
    public ResponseException(string message) : base(DDDCodeError.ApiResponse, message) { }
}
