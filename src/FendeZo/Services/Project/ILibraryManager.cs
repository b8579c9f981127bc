/*
 * Contract for registering an IVsHierarchy under a type moniker and unregistering it by instance.
 * It also reaches hierarchy managers, either all of them together or the one for a given DTE
 * Project.
 */
namespace FendeZo.Services.Project
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.InteropServices;
	
	using Microsoft.VisualStudio.Shell.Interop;
	
	using EnvDTE;
	
	[Guid("A921FEC7-CAA8-4C0C-8633-4250C6A52274")]
	public interface ILibraryManager
	{
        void RegisterHierarchy(string typeMoniker, IVsHierarchy hierarchy);

		void UnregisterHierarchy(IVsHierarchy hierarchy);

		IEnumerable<IHierarchyManager> HierarchyManagers { get; }

		IHierarchyManager GetHierarchyManager(Project project);
	}
}
