/*
 * Wraps a repository failure under the RepositoryFailure error code, deriving from the
 * shared-kernel IOException rather than System.IO's.
 */
using torrelio.SharedKernel.Exceptions;
using IOException = torrelio.SharedKernel.Exceptions.IOException;

namespace dalvaLin.Workstation.Domain.Exceptions;

public class RepositoryException : IOException
{
    public RepositoryException(string message, Exception innerException) : base(CodeErrors.RepositoryFailure, message, innerException)
    {

    }
}
