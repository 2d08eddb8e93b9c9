/*
 * Writes text to a path and reports the outcome as a Result that can hold an Exception.
 */
using dalvaLin.Infra.Results;

namespace dalvaLin.DCA.Domain.Features.Files;

public interface IFileService
{
    Result<Exception, bool> WriteAllText(string path, string content);
}
