/*
 * Wraps one project hierarchy together with the service provider and family string it was
 * registered under, and hands out file providers and services for it.
 */
using System;
using FendeZo.Utility;
using FendeZo.Services.Project;
using Microsoft.VisualStudio.Shell.Interop;
internal class HierarchyManager : IHierarchyManager
{
	private readonly IServiceProvider serviceProvider;

	private readonly string family;

	private readonly IVsHierarchy hierarchy;

	public IServiceProvider GetServiceProvider()
	{
		return serviceProvider;
	}

	public string Family => family;

	public IVsHierarchy Hierarchy => hierarchy;

	internal HierarchyManager(IServiceProvider serviceProvider, string family, IVsHierarchy hierarchy)
	{
		this.serviceProvider = serviceProvider;
		this.family = family;
		this.hierarchy = hierarchy;
	}

	public HierarchyFileProvider GetFileProvider()
	{
		return new HierarchyFileProvider(serviceProvider, hierarchy);
	}

	public object GetService(Type type)
	{
		// Services come from the hierarchy's own site rather than the stored provider, and a
		// hierarchy without that interface gives null.
		IHierarchyWithSite hierarchyWithSite = hierarchy as IHierarchyWithSite;
		if (hierarchyWithSite == null)
		{
			return null;
		}
		return hierarchyWithSite.GetService(type);
	}
}
