/*
 * Declares reading, loading and writing of settings values addressed by a section path key, with
 * most operations reporting their outcome as a Result.
 */
namespace dalvaLin.DCA.Infra.Helper;

using System;
using dalvaLin.Infra.Results;

public interface IAppSettingsHelper
{
    #region Write



    Result<Exception, Unit> UpdateDynamic<T>(string sectionPathKey,T value, string filePath= "");

    Result<Exception, Unit> UpdateDynamicDevelopment<T>(string sectionPathKey,T value, string filePath= "");

    #endregion

    #region Read


    Result<Exception, T> GetDynamic<T>(string sectionPathKey, string filePath= "");

    Result<Exception, Unit> LoadAppsettings(string filePath = "");
    
    /// <summary>
    /// Unlike the methods above, this one and SaveChanges return nothing, so they report neither
    /// success nor failure.
    /// </summary>
    void UpdateRecursively<T>(string sectionPathKey, T value);


    void SaveChanges();
    #endregion
}
