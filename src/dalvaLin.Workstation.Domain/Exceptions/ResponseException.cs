/*
 * Communication exception for an API response problem, tagged with code "002" and no inner
 * exception.
 */
using torrelio.SharedKernel.Exceptions;

namespace dalvaLin.Workstation.Domain.Exceptions
{
    public class ResponseException : CommunicationException
    {
        public ResponseException(string message) : base(CodeErrors.APIResponse, message) { }
    }    
}
