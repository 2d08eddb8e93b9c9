using torrelio.SharedKernel.Exceptions;

namespace dalvaLin.Workstation.Domain.Exceptions;

public class RepositoryException : IOException
{
    public RepositoryException(string message, Exception innerException) : base(CodeErrors.RepositoryFailure, message, innerException)
    {

    }
}
