using System;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FendeZo;
using FendeZo.Lua.Model;
using FendeZo.Services;
using FendeZo.Services.Project;
using FendeZo.Stubs;
using Microsoft.VisualStudio.Shell.Interop;

/// <summary>
/// Plays the host: makes a folder the active project and runs one of the add-in's jobs.
/// </summary>
static class Program
{
    const string Usage = "usage: FendeZo.Example about | console | scan FOLDER | parse FILE";

    [STAThread]
    static int Main(string[] args)
    {
        string command = args.Length > 0 ? args[0] : null;
        // scan and parse are refused unless args has exactly two entries, about and console when
        // it has exactly two, and any other command, or none, is refused too.
        if ((command == "scan" || command == "parse") != (args.Length == 2) || Array.IndexOf(new[] { "about", "console", "scan", "parse" }, command) < 0)
        {
            Console.Error.WriteLine(Usage);
            return 2;
        }
        // For parse the folder is the file's own directory, so "parse C:\a\b.lua" makes C:\a the
        // project, and only "b.lua" is passed on.
        string folder = command == "scan" ? args[1] : command == "parse" ? Path.GetDirectoryName(Path.GetFullPath(args[1])) : Environment.CurrentDirectory;

        var services = new ServiceContainer();
        services.AddService(typeof(IVsShell), new Shell(@"Software\Microsoft\VisualStudio\" + GlobalAssembly.VsAppEnvKey));
        services.AddService(typeof(SVsResourceManager), new ResourceManager());
        var hierarchy = new FolderHierarchy(folder, services);
        services.AddService(typeof(EnvDTE.DTE), new Dte(new FolderProject(hierarchy)));

        // AddInStart's constructor adds ILibraryManager to services, so the lookup below would
        // find nothing if it came first.
        var start = new AddInStart(services);
        // The project system registers the hierarchy of each project it opens.
        ((ILibraryManager)services.GetService(typeof(ILibraryManager))).RegisterHierarchy("Lua", hierarchy);

        switch (command)
        {
            case "about":
                start.ShowAbout();
                return 0;
            case "console":
                var window = new Form { Text = "Lua Console", Width = 640, Height = 360 };
                var console = start.CreateConsole();
                console.Dock = DockStyle.Fill;
                window.Controls.Add(console);
                Application.Run(window);
                return 0;
            case "scan":
                Print(start.ScanActiveAddOn(), "");
                return 0;
            default:
                var reporter = new DiagnosticReporter();
                var block = start.ParseFile(Path.GetFileName(args[1]), reporter);
                if (block == null)
                {
                    Console.Error.WriteLine("cannot read " + args[1]);
                    return 1;
                }
                Print((BlockNode)block.GetRoot(), "");
                // Exit code 1 means the file could not be read or the parse reported errors, and 2
                // a usage error.
                return reporter.ErrorCount == 0 ? 0 : 1;
        }
    }

    /// <summary>
    /// Each line gives kind, name, qualified name, location and a suffix by kind, e.g. "Variable x
    /// at … : Number = 1"; nested blocks follow, indented two more spaces.
    /// </summary>
    static void Print(BlockNode block, string indent)
    {
        foreach (var declaration in block.Declarations)
        {
            var variable = declaration as Variable;
            var function = declaration as Function;
            var table = declaration as Table;
            Console.WriteLine("{0}{1} {2}{3} at {4}{5}", indent, declaration.GetType().Name, declaration.Name,
                declaration.QualifiedName == null ? "" : " as " + declaration.QualifiedName,
                declaration.Location,
                variable != null ? " : " + variable.Type + (variable.Value == null ? "" : " = " + variable.Value)
                : function != null ? " (" + string.Join(", ", function.Parameters.Select(p => p.Name)) + ")"
                : table != null && table.Prototype != null ? " : " + table.Prototype + (table.Virtual ? " virtual" : "")
                : table != null && table.Fields.Count > 0 ? " { " + string.Join(", ", table.Fields.Select(f => f.Name)) + " }" : "");
        }
        foreach (var nested in block.Blocks)
        {
            Console.WriteLine("{0}block at {1}", indent, nested.Location);
            Print(nested, indent + "  ");
        }
    }
}
