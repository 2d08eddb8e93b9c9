using dalvaLin.Infra.Results;

namespace dalvaLin.DCA.Domain.Features.Services.Appsettings;

/// <summary>
/// Every load and save returns a Result instead of throwing. The generic overloads pick the agent's
/// settings file from the IDcaService type T.
/// </summary>
public interface IAppsettingsHelper
{
    /// <summary>
    /// Faz a leitura do appsettings do DCA
    /// </summary>
    /// <returns>Union</returns>
    Result<Exception, Appsettings> LoadAppsettings();

    /// <summary>
    /// Faz a leitura do appsettings do DCA
    /// </summary>
    /// <returns>Union</returns>
    Result<Exception, IDcaAppsettings> LoadAppsettings<T>() where T : IDcaService;

    /// <summary>
    /// Salva as alterações realizadas no appsettings do DCA
    /// </summary>
    /// <returns>Union</returns>
    Result<Exception, bool> SaveChanges(IAppsettings appsettings);

    /// <summary>
    /// Salvas as alterações realizadas no appsattings do serviço
    /// </summary>
    /// <returns>Union</returns>
    Result<Exception, bool> SaveChangesFor<T>(IDcaAppsettings dcaAppsettings) where T : IDcaService;

    /// <summary>
    /// This takes a runtime Type, unlike the generic overloads. It gives the path that matches an
    /// agent type.
    /// </summary>
    string GetDcaAppsettingsPath(Type type);
}
