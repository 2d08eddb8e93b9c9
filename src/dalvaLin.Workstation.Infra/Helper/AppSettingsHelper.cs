/*
 * Reads and writes single values in a JSON settings file, addressed by colon-separated section
 * paths such as "Logging:LogLevel:Default". Each call reads the whole file again, parses it into a
 * dynamic Newtonsoft tree and walks it recursively, one path segment per level. An update then
 * serializes the whole tree, indented, and overwrites the file. Any failure is rethrown as
 * AppsettingsException carrying the file path, not returned as a failed Result.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using dalvaLin.Infra.Results;
using dalvaLin.Workstation.Domain.Commons;
using dalvaLin.Workstation.Domain.Exceptions;

namespace dalvaLin.Workstation.Infra.Helper
{
    public class AppSettingsHelper : IAppSettingsHelper
    {
        /// <summary>
        /// Holds the tree parsed by the latest call; every Get or Update replaces it, and no call
        /// reads it from an earlier one.
        /// </summary>
        private dynamic _jsonObj;
        private readonly string _appSettingsPath;

        /// <summary>
        /// Without a path the workstation agent's settings file is used; the printer network
        /// agent passes its own.
        /// </summary>
        public AppSettingsHelper(string appSettingsPath = null)
        {
            _appSettingsPath = appSettingsPath;
        }

        /// <summary>
        /// A path given to the constructor wins; null falls back to Paths.AppSettings.
        /// </summary>
        private string AppSettingsPath => _appSettingsPath ?? Paths.AppSettings;

        public Result<Exception, Unit> UpdateDynamic<T>(string sectionPathKey, T value)
        {
            try
            {
                var json = File.ReadAllText(AppSettingsPath);                
                _jsonObj = JsonConvert.DeserializeObject(json);

                // Example: key "A:B" with value 5 on the file {} gives {"A":{"B":5}}.
                SetValueRecursively<T>(sectionPathKey, _jsonObj, value);

                var output = JsonConvert.SerializeObject(_jsonObj, Formatting.Indented);
                File.WriteAllText(AppSettingsPath, output);
                return Unit.Successful;
            }
            catch (Exception ex)
            {
                // If the failure comes before WriteAllText, the file keeps its earlier content.
                throw new AppsettingsException($"Failed to update appsettings.json values on: {AppSettingsPath}", ex);
            }
        }
        public Result<Exception, T> GetDynamic<T>(string sectionPathKey)
        {
            try
            {
                var json = File.ReadAllText(AppSettingsPath);               
                _jsonObj = JsonConvert.DeserializeObject(json);

                // Missing intermediate sections are created only in memory and nothing is written,
                // so a lookup never changes the file.
                return GetValueRecursively<T>(sectionPathKey, _jsonObj);
            }
            catch (Exception ex)
            {
                throw new AppsettingsException($"Failed to get appsettings on: {AppSettingsPath}", ex);
            }
        }

        private void SetValueRecursively<T>(string sectionPathKey, dynamic jsonObj, T value)
        {
            // Splitting with a count of 2 turns "A:B:C" into ["A","B:C"], so each level removes
            // exactly one segment.
            var remainingSections = sectionPathKey.Split(":", 2);

            var currentSection = remainingSections[0];
            if (remainingSections.Length > 1)
            {
                var nextSection = remainingSections[1];               

                // An absent section becomes an empty JObject so the next level has a container to
                // write into.
                if (jsonObj[currentSection] == null)               
                    jsonObj[currentSection] = new JObject();
                
                SetValueRecursively(nextSection, jsonObj[currentSection], value);
            }
            else
            {              
                // The last segment's value is added, or overwritten if it exists.
                jsonObj[currentSection] = value;
            }            
        }

        private T GetValueRecursively<T>(string sectionPathKey, dynamic jsonObj)
        {
            var remainingSections = sectionPathKey.Split(":", 2);

            var currentSection = remainingSections[0];
            if (remainingSections.Length > 1)
            {
                var nextSection = remainingSections[1];

                if (jsonObj[currentSection] == null)
                    jsonObj[currentSection] = new JObject();

                return GetValueRecursively<T>(nextSection, jsonObj[currentSection]);
            }
            else
            {
                // A missing final key yields null; converting that null to a value-type T throws,
                // which GetDynamic rethrows as AppsettingsException.
                return jsonObj[currentSection];
            }
        }
    }
}
