/*
 * Holds the error code strings as static readonly fields, grouped by comments into starter,
 * configuration update, status and health check codes. Each group numbers its codes from "001", so
 * the same string recurs across groups and a code alone doesn't tell which group it belongs to.
 */
using System.Diagnostics.CodeAnalysis;

namespace dalvaLin.DCA.Domain.Exceptions.Codes;
[ExcludeFromCodeCoverage(Justification = "É uma classe estática, impossibilitando testes.")]
public static class Error
{
    //Starters error codes
    public static readonly string SetupNotCalled = "001";
    public static readonly string ServiceNotFound = "002";
    public static readonly string SdkIsNull = "003";

    //Update configuration error codes
    public static readonly string UpdateConfiguration = "001";
    public static readonly string FailedToReadOrWriteAppsettings = "002";
    public static readonly string AppSettingsNotFound = "003";
    public static readonly string ProcessFailure = "004";

    //Get status error codes
    public static readonly string HttpCommunication = "001";
    public static readonly string ApiResponse = "002";

    //Health check code errors
    public static readonly string AppsettingsInvalidData = "001";
    public static readonly string DalvaLinServiceFailedToStart = "001";
    public static readonly string DalvaLinServiceFailedToStop = "002";
}
