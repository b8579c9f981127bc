namespace FendeZo.Services.Project
{
	using System;
	using System.Runtime.InteropServices;
	
	using EnvDTE;
	
	/// <summary>
	/// Base service for retrieving and managing settings properties and commands.
	/// </summary>
    [Guid("9F861120-C887-445b-805F-47F5AC9D3930")]
    public interface ISettingsService
    {
		/// <summary>
		/// Same overrides as IRuntimeSettings but without a patch setting.
		/// </summary>
		string WildStarCustomBaseLocation { get; }		

		string WildStarCustomDeployLocation { get; }

		string WildStarCustomToolkitLocation { get; }

		string WildStarCustomRuntimeLocale { get; }

		T GetProperty<T>(string name);
    }
}
