/*
 * Derives the printer network agent's work folder by appending a fixed subfolder name to a root
 * path.
 */
using dalvaLin.DCA.Domain.Commons;

namespace dalvaLin.DCA.Domain.Settings.ChildDca;

public class PrinterNetworkSettings
{
	public string WorkFolder { get; set; }

	public PrinterNetworkSettings(string rootWorkFolderPath)
	{
		WorkFolder = Path.Combine(rootWorkFolderPath, Directories.PrinterNetworkAgent);
	}
}
