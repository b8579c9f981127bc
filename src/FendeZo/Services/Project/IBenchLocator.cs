/*
 * Contract for looking up bench properties, folders, paths and the user name. Every member takes a
 * ResolverContext, so each answer can depend on the caller's solution, project or selection.
 * GetProperty is generic and also takes an optional bench type name.
 */
namespace FendeZo.Services.Project
{
	using System;
	using System.Runtime.InteropServices;
	
    /// <summary>
    /// Base service for retrieving and managing IBenchLocator properties and commands.
    /// </summary>
    [Guid("BBB6C265-994A-407F-A974-F8457C54CC12")]
	public interface IBenchLocator
    {
		T GetProperty<T>(ResolverContext context, string name, string benchType = null);
		
		string GetRuntimePath(ResolverContext context);
		
		string GetToolkitPath(ResolverContext context);

	    string GetBenchFolder(ResolverContext context);
	    
	    string GetLangToolsFolder(ResolverContext context);
	    
	    string GetUserName(ResolverContext context);
    }
}
