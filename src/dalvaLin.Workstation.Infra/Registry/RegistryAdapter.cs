/*
 * Thin wrapper over the static Microsoft.Win32.Registry GetValue and SetValue calls, so callers
 * depend on IRegistryAdapter. Each method forwards its arguments unchanged.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Win32;

namespace dalvaLin.Workstation.Infra.Registry;

[ExcludeFromCodeCoverage]
public class RegistryAdapter : IRegistryAdapter
{
	public object GetValue(string keyName, string valueName, object defaultValue)
	{
		return Microsoft.Win32.Registry.GetValue(keyName, valueName, defaultValue);
	}

	public void SetValue(string keyName, string valueName, object value)
	{
		Microsoft.Win32.Registry.SetValue(keyName, valueName, value);
	}

	public void SetValue(string keyName, string valueName, object value, RegistryValueKind valueKind)
	{
		Microsoft.Win32.Registry.SetValue(keyName, valueName, value, valueKind);
	}
}
