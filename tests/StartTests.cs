/*
 * Follows AddInStart over a host that starts with only a DTE whose project wraps a temporary
 * add-on folder. Scanning and parsing need a Lua hierarchy registered with the library manager the
 * start puts into the host, the about box finds that same host, and the console it creates takes
 * its tools directory from an environment variable.
 */
using System;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using FendeZo.Services;
using FendeZo.Services.Project;
using FendeZo.Stubs;
using FendeZo.Utility;
using Xunit;

/// <summary>
/// The add-in's start, joined to the stand-in host as the example does.
/// </summary>
public class StartTests
{
    [Fact]
    public void TheStartJoinsThePartsToTheHost()
    {
        var host = new ServiceContainer();
        using (var folder = new TestFolder("toc.xml", "<Addon Name=\"Demo\"><Script Name=\"Main.lua\"/></Addon>", "Main.lua", "Main = {}\nlocal = 1",
            "Form.xml", "<Ui xmlns=\"http://www.blizzard.com/wow/ui/\"><Script file=\"Main.lua\"/><Frame name=\"F\"/></Ui>"))
        {
            var hierarchy = new FolderHierarchy(folder.Path, host);
            host.AddService(typeof(EnvDTE.DTE), new Dte(new FolderProject(hierarchy)));
            var start = new AddInStart(host);
            // Nothing is registered yet, so there is no add-on to scan.
            Assert.Null(start.ScanActiveAddOn());
            ((ILibraryManager)host.GetService(typeof(ILibraryManager))).RegisterHierarchy("Lua", hierarchy);

            // Main.lua's local = 1 is an error, yet Main is still declared.
            Assert.Equal(new[] { "Main" }, start.ScanActiveAddOn().Declarations.Select(d => d.Name));
            var reporter = new DiagnosticReporter();
            var saved = Console.Error;
            // Diagnostics go to a throwaway writer; only the reporter's count is checked.
            Console.SetError(new StringWriter());
            try
            {
                Assert.Equal(new[] { "Main" }, start.ParseFile("Main.lua", reporter).Declarations.Select(d => d.Name));
                var form = start.ParseFile("Form.xml", reporter);
                Assert.Equal(new[] { "F" }, form.Declarations.Select(d => d.Name));
                Assert.Equal(new[] { "Main" }, ((BlockNode)form.GetRoot()).Declarations.Select(d => d.Name));
            }
            finally
            {
                Console.SetError(saved);
            }
            // One error from parsing Main.lua and one more when Form.xml pulls it in through its
            // Script entry.
            Assert.Equal(2, reporter.ErrorCount);
            Assert.Null(start.ParseFile("None.lua", reporter));

            using (var about = new AboutBox())
                Assert.Same(host, about.GetServiceProvider());

            // Points the console at the same tools directory ConsoleTests uses.
            Environment.SetEnvironmentVariable("FENDEZO_TOOLS", ConsoleTests.Stubs);
            using (var window = new Form())
            {
                var console = start.CreateConsole();
                window.Controls.Add(console);
                window.Show();
                UtilityAs.GetPrivateValue<ToolStripMenuItem>(typeof(ConsoleControl), "btnLuaToolStripItem", console).PerformClick();
                var text = UtilityAs.GetPrivateValue<ConsoleTextBox>(typeof(ConsoleControl), "consoleTextBox", console);
                // Up to 500 rounds of 20 ms, about ten seconds, waiting for the Lua prompt.
                for (int i = 0; i < 500 && !text.Text.EndsWith("> "); i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(20);
                }
                Assert.EndsWith("> ", text.Text);
                // os.exit() ends the Lua process before the window is disposed.
                UtilityAs.GetPrivateValue<ConsoleSession>(typeof(ConsoleControl), "session", console).ExecuteCommand("os.exit()");
            }
        }
    }
}
