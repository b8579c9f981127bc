using System;
using System.ComponentModel.Design;
using System.IO;
using System.Windows.Forms;
using FendeZo.Services.Project;
using FendeZo.Utility;
using FendeZo.Utility.Controls;

namespace FendeZo.Services
{
    /// <summary>
    /// The add-in's start, which the host loads: it joins the parts to the host's services and
    /// starts each of them.
    /// </summary>
    internal sealed class AddInStart
    {
        private readonly IServiceContainer host;

        /// <summary>
        /// Proffers the library manager to the host and hands the host's services to the dialogs.
        /// </summary>
        internal AddInStart(IServiceContainer host)
        {
            this.host = host;
            BaseDialog.HostServices = host;
            host.AddService(typeof(ILibraryManager), new LibraryManager(host));
        }

        internal void ShowAbout()
        {
            using (var about = new AboutBox())
            {
                about.PopulateContent();
                about.ShowDialog();
            }
        }

        /// <summary>
        /// The console tool window's content, with the settings shipped beside the assembly.
        /// </summary>
        internal ConsoleControl CreateConsole()
        {
            var settings = new SettingsStore(Path.Combine(UtilityAs.AssemblyDirectory, SettingsStore.FileName));
            return new ConsoleControl(new ConsoleSession(new ProcessHost(settings)));
        }

        /// <summary>
        /// The scripts of the active project's add-on, or null when no project is active.
        /// </summary>
        internal BlockNode ScanActiveAddOn()
        {
            var manager = new ResolverContext(host).HierarcyManager;
            return manager == null ? null : new TocScanner(manager.GetFileProvider()).FindScripts();
        }

        /// <summary>
        /// One Lua file or UI form of the active project, its diagnostics written to reporter; null
        /// when there is no such file or no active project.
        /// </summary>
        internal BlockNode ParseFile(string file, DiagnosticReporter reporter)
        {
            var manager = new ResolverContext(host).HierarcyManager;
            if (manager == null) return null;
            FileProvider files = manager.GetFileProvider();
            var lua = new LuaFileParser();
            ScriptHandlerBase parser = lua;
            if (file.EndsWithI(".xml"))
            {
                parser = new UiXmlParser();
                parser.SetCallback((block, uri) =>
                {
                    var script = uri.EndsWithI(".lua") ? lua.LoadDocument(uri, files) : null;
                    if (script != null) block.ConcatenateScript(script.GetRoot());
                });
            }
            var result = parser.LoadDocument(file, files);
            if (result != null)
                foreach (var error in ((BlockNode)result.GetRoot()).Errors)
                    reporter.WriteDiagnostic(error.GetMessage(), error.GetLine(), error.GetColumn(), error.GetLength(), error.IsWarning());
            return result;
        }
    }
}
