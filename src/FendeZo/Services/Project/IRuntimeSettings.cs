/*
 * Read-only custom settings for the runtime base, deploy and toolkit locations, and for the locale
 * and patch.
 */
namespace FendeZo.Services.Project
{
	using Microsoft.VisualStudio.Shell.Interop;
	
	public interface IRuntimeSettings
    {
		string CustomBaseLocation { get; }
		
		string CustomDeployLocation { get; }

		string CustomToolkitLocation { get; }

		string CustomRuntimeLocale { get; }

		string CustomRuntimePatch { get; }

    }
}
