/*
 * Contract for writing and reading values addressed by colon-separated section paths, with
 * failures returned as exceptions.
 */
using dalvaLin.Infra.Results;

namespace dalvaLin.Workstation.Infra.Helper
{
    public interface IAppSettingsHelper
    {
        Result<Exception, Unit> UpdateDynamic<T>(string sectionPathKey, T value);
        Result<Exception, T?> GetDynamic<T>(string sectionPathKey);
    }
}
