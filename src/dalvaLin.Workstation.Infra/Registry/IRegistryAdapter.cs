using Microsoft.Win32;

namespace dalvaLin.Workstation.Infra.Registry;

/// <summary>
/// Interface for reading and writing from the Windows Registry.
/// </summary>
public interface IRegistryAdapter
{
    /// <summary>
    /// Returns defaultValue when the key or value is absent.
    /// </summary>
    object GetValue(string keyName, string valueName, object defaultValue);

    void SetValue(string keyName, string valueName, object value);

    /// <summary>
    /// Lets the caller choose the stored registry type instead of having one inferred from the
    /// value.
    /// </summary>
    void SetValue(string keyName, string valueName, object value, RegistryValueKind valueKind);
}
