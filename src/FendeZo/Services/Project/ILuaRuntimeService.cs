namespace FendeZo.Services.Project
{
	using System;
	using System.Runtime.InteropServices;

    [Guid("1F37A8BB-9440-4C9F-A40F-25A84B898018")]
	public interface ILuaRuntimeService
	{
		/// <summary>
		/// Files are added and removed by path, so pass the same path string to both.
		/// </summary>
		void AddLuaFile(string filePath);
		
		void RemoveLuaFile(string filePath);
		
		// Evaluate a lua expression inside the runtime and retrieve result
		object EvaluateExpression(string luaExpression);

		// Show the tool window
		void ShowConsoleToolWindow();
	}
}
