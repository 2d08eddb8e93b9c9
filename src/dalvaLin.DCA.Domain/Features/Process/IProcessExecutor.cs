using dalvaLin.Infra.Results;
using System.Diagnostics;

namespace dalvaLin.DCA.Domain.Features.Process;

/// <summary>
/// Interface para executar processos e aguardar sua conclusão.
/// </summary>
public interface IProcessExecutor
{
    /// <summary>
    /// Executa um processo de forma assíncrona e aguarda sua conclusão.
    /// </summary>
    /// <param name="processStartInfo">As informações de início do processo.</param>
    /// <param name="serviceName">O nome do serviço que está sendo executado.</param>
    /// <param name="timeout">O tempo máximo para aguardar a execução do processo. Se não especificado, usa o valor padrão.</param>
    /// <param name="cancellationToken">O token de cancelamento para cancelar a operação.</param>
    /// <returns>Um Result contendo a saída do processo ou uma exceção em caso de erro.</returns>
    Task<Result<Exception, string>> ExecuteAsync(
        ProcessStartInfo processStartInfo, 
        string serviceName, 
        TimeSpan? timeout = null, 
        CancellationToken cancellationToken = default);
}
