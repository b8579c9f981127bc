/*
 * Contract for the Lua language service, which has only an OnIdle callback taking a periodic flag.
 */
namespace FendeZo.Services.Project
{
	using System;
	using System.Runtime.InteropServices;
	
	using Microsoft.VisualStudio.Shell.Interop;
	
	[Guid("9C7E3398-6BAC-4DCD-AB37-EF4817B309AD")]
	public interface ILuaLanguageService
	{
		void OnIdle(Boolean periodic);
	}
}
