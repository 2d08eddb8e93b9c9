/*
 * Writes text to a path through the injected IFileSystem abstraction. Success is reported as true,
 * and any thrown exception is returned as the failure.
 */
using System;
using System.IO.Abstractions;
using dalvaLin.DCA.Domain.Features.Files;
using dalvaLin.Infra.Results;

namespace dalvaLin.DCA.Application.Features.Files;

public class FileService(IFileSystem fileSystem) : IFileService
{
    private readonly IFileSystem _fileSystem = fileSystem;

    public Result<Exception, bool> WriteAllText(string path, string content)
    {
        try
        {
            _fileSystem.File.WriteAllText(path, content);
            return true;
        }
        catch (Exception exception)
        {
            return exception;
        }
    }
}
