/*
 * Keeps a registry of hierarchy managers keyed by hierarchy, filled and emptied through the
 * register and unregister calls. It resolves an automation project to its manager through the
 * hierarchy behind the project's object, so a project is found only after its hierarchy has been
 * registered.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using FendeZo.Services.Project;
using Microsoft.VisualStudio.Shell.Interop;

[Guid("DEC4AFC2-298D-449B-BE0F-33867BEEE630")]
internal sealed class LibraryManager : ILibraryManager
{
	private readonly IServiceProvider serviceProvider;

	private readonly Dictionary<IVsHierarchy, HierarchyManager> managers = new Dictionary<IVsHierarchy, HierarchyManager>();

	internal LibraryManager(IServiceProvider serviceProvider)
	{
		this.serviceProvider = serviceProvider;
	}

	public void RegisterHierarchy(string family, IVsHierarchy hierarchy)
	{
		if (hierarchy == null)
		{
			return;
		}
		// A second registration of the same hierarchy is ignored, so the first family string is
		// kept.
		if (!managers.ContainsKey(hierarchy))
		{
			managers.Add(hierarchy, new HierarchyManager(serviceProvider, family, hierarchy));
		}
	}

	public void UnregisterHierarchy(IVsHierarchy hierarchy)
	{
		if (hierarchy != null && managers.ContainsKey(hierarchy))
		{
			managers.Remove(hierarchy);
		}
	}

	public IEnumerable<IHierarchyManager> HierarchyManagers => managers.Values;

	public IHierarchyManager GetHierarchyManager(EnvDTE.Project project)
	{
		IHierarchyWithSite hierarchyWithSite = project?.Object as IHierarchyWithSite;
		if (hierarchyWithSite == null)
		{
			return null;
		}
		// A project whose object has no hierarchy, or whose hierarchy was never registered, gives
		// null.
		if (hierarchyWithSite.InteropSafeHierarchy is IVsHierarchy key && this.managers.TryGetValue(key, out var value))
		{
			return value;
		}
		return null;
	}
}
