/*
 * Contract for finding an installed editor and managing its processes, each picked out by an
 * optional tag. A process can be checked, launched, brought to the foreground, pointed at a
 * project resource, or forgotten. TryGetEditorProcess uses the try pattern and returns a
 * ProcessProvider through an out argument.
 */
namespace FendeZo.Services.Project
{
	using System;
	using System.Runtime.InteropServices;
	
	using EnvDTE;
	
	using FendeZo.Utility;

    [Guid("B017E407-C1A6-4DF4-A028-2AAD1FF996E6")]
    public interface IRuntimeEditorLocator
    {
	    T GetProperty<T>(string name);

		bool IsEditorInstalled { get; }

	    string EditorRootPath { get; }
		
		bool TryGetEditorProcess(string tag, out ProcessProvider process);
		
		bool IsEditorLaunched(string tag = null);

	    bool BringEditorToForeground(string tag = null);

	    bool LaunchEditor(string tag = null, Project project = null, string basePath = null, string resourcePath = null);
	    
	    bool OpenEditorResource(string tag, Project project, string basePath, string resourcePath);
	    
	    bool ForgetEditor(string tag = null);
    }
}
