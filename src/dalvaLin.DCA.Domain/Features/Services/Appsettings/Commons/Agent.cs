/*
 * Plain settings holder for a work folder and a product version, both empty strings on a new
 * instance.
 */
namespace dalvaLin.DCA.Domain.Features.Services.Appsettings.Commons;

[System.Diagnostics.DebuggerDisplay("WorkFolder: {WorkFolder}, ProductVersion: {ProductVersion}")]
public class Agent
{
    public string WorkFolder { get; set; } = string.Empty;
    public string ProductVersion { get; set; } = string.Empty;
}
