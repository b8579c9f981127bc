namespace FendeZo.Services.Project
{
	using System;
	
	using EnvDTE;
	
	using Microsoft.VisualStudio.Shell.Interop;
	
	using FendeZo.Utility;

	// Provides a registered object for the remote HierarchyItem
	public interface IHierarchyManager
	{
		/// <summary>
		/// Family is read-only; registration is done through ILibraryManager.
		/// </summary>
		string Family { get; }
		
		IVsHierarchy Hierarchy { get; }
		
		/// <summary>
		/// Gives file access scoped to this manager's hierarchy.
		/// </summary>
		HierarchyFileProvider GetFileProvider();

		object GetService(Type type);
	}
}
