/*
 * Locator for the WildStar runtime: everything in IRuntimeLocator, plus the name of the WildStar
 * data path.
 */
namespace FendeZo.Services.Project
{
	using System;
	using System.Runtime.InteropServices;
	
	using FendeZo.Utility;
	using FendeZo.Utility.Modules;
	
	#region WildStarLocator component interface
	
    [Guid("7D440BAF-F0EE-4D7B-B692-B7C3E3244F4A")]
    public interface IWildStarLocator : IRuntimeLocator
    {
		string WildStarDataPathName { get; }
    }
    #endregion
}
