/*
 * The "ServiceEnabled" section, holding one on/off switch.
 */
namespace dalvaLin.Workstation.Domain.Settings;

public class ServiceEnabledSettings
{
    public static readonly string Position = "ServiceEnabled";
    public bool IsEnabled { get; set; }
}
