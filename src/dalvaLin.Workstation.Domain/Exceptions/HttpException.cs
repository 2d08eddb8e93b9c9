/*
 * Communication exception that wraps an HTTP failure as its inner exception and is tagged with
 * code "001" from HttpCommunicationError.
 */
using torrelio.SharedKernel.Exceptions;

namespace dalvaLin.Workstation.Domain.Exceptions
{
    public class HttpException : CommunicationException
    {
        public HttpException(string message, Exception innerException) : base(CodeErrors.HttpCommunicationError, message, innerException) {            
        }
    }
}
