/*
 * Contract describing an installed runtime. It gives the install state, the root, toolkit, apps
 * and deploy paths, the locale, patch and interface version, a check of any given install path,
 * and a generic property lookup.
 */
namespace FendeZo.Services.Project
{
	using System;
	using System.Runtime.InteropServices;

    [Guid("BBB164C1-49AB-4006-AA4C-233CE1C46977")]
    public interface IRuntimeLocator
    {
	    T GetProperty<T>(string name);
	    
	    bool IsRuntimeInstalled { get; }
	    
	    bool CheckRuntimeInstalled(string installPath);

	    string RuntimeInterfaceVersion { get; }
	    
		string RuntimeRootPath { get; }
		
		string ToolKitLocation { get; }
		
		string RuntimeAppsPath { get; }

		string DeployRootPath { get; }
		
		String RuntimeLocale { get; }
		
		String RuntimePatch { get; }
    }
}
