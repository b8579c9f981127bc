namespace FendeZo.Services.Project
{
	using System;
	using System.Runtime.InteropServices;

	using Microsoft.VisualStudio.Shell.Interop;
	
	// Object registered with and accessed through the ILibraryManager
	// that ensures the Site of a remote item is reset to the callers
	// view of that Hierarchy instance.
  	[ComVisible(true)]
	public interface IHierarchyWithSite
	{
		/// <summary>
		/// Site is the caller's view of the hierarchy, not the one it was registered with.
		/// </summary>
		IServiceProvider Site { get; }

		/// <summary>
		/// Use this hierarchy when passing it across COM boundaries.
		/// </summary>
		IVsHierarchy InteropSafeHierarchy { get; }
		
		object GetService(Type type);
	}
}
