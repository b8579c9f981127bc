/*
 * Checks the host-facing services against a ServiceContainer holding a shell, a resource manager
 * and a DTE whose active project wraps a temporary folder. Each instance writes under its own
 * registry root in the current user hive, which Dispose deletes along with the folder. The about
 * box test reads registration and installed products from that root once AddInStart has joined the
 * host, and the other tests follow how LibraryManager and ResolverContext choose a hierarchy and
 * the services behind it.
 */
using System;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FendeZo.Services;
using FendeZo.Services.Project;
using FendeZo.Stubs;
using FendeZo.Utility;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.Win32;
using Xunit;

/// <summary>
/// The Visual Studio side, run in the stand-in host as the add-in's start joins it.
/// </summary>
public class HostTests : IDisposable
{
    /// <summary>
    /// A fresh GUID per instance keeps each test's keys apart; the N format drops the hyphens.
    /// </summary>
    readonly string root = @"Software\FendeZoTests\" + Guid.NewGuid().ToString("N");
    readonly ServiceContainer host = new ServiceContainer();
    readonly TestFolder folder = new TestFolder("main.lua", "x = 1");
    readonly FolderProject project;

    public HostTests()
    {
        // The shell gets the root, which is where Product and the registration step write.
        host.AddService(typeof(IVsShell), new Shell(root));
        host.AddService(typeof(SVsResourceManager), new ResourceManager());
        project = new FolderProject(folder.Hierarchy);
        host.AddService(typeof(EnvDTE.DTE), new Dte(project));
    }

    public void Dispose()
    {
        Registry.CurrentUser.DeleteSubKeyTree(root, false);
        folder.Dispose();
    }

    /// <summary>
    /// Writes one InstalledProducts key; values come as name/value pairs, an empty name setting the
    /// key's default value. A null package writes no Package value, and installed adds a Packages
    /// key named after the package.
    /// </summary>
    void Product(string name, string package, bool installed, params string[] values)
    {
        using (var key = Registry.CurrentUser.CreateSubKey(root + @"\InstalledProducts\" + name))
        {
            if (package != null) key.SetValue("Package", package);
            for (int i = 0; i < values.Length; i += 2) key.SetValue(values[i], values[i + 1]);
        }
        if (installed) Registry.CurrentUser.CreateSubKey(root + @"\Packages\" + package).Close();
    }

    static T Field<T>(AboutBox box, string name)
    {
        return UtilityAs.GetPrivateValue<T>(typeof(AboutBox), name, box);
    }

    [Fact]
    public void AboutBoxShowsLicenceAndInstalledProducts()
    {
        using (var key = Registry.CurrentUser.CreateSubKey(root + @"\Registration"))
        {
            key.SetValue("UserName", "Ada");
            key.SetValue("ProductID", "P-1");
        }
        Product("a", "{00000000-0000-0000-0000-00000000000a}", true, "", "Alpha", "PID", "1.0", "ProductDetails", "Alpha details");
        Product("b", "{00000000-0000-0000-0000-00000000000b}", false);
        Product("c", "not a guid", false);
        Product("d", null, false);
        Product("e", "{00000000-0000-0000-0000-00000000000e}", true);
        // Constructing AddInStart joins the host, which is how the parameterless AboutBox below
        // reaches the services.
        new AddInStart(host);
        using (var box = new AboutBox())
        {
            box.PopulateContent();
            Assert.Equal("FendeZo 2015 for WildStar", Field<Label>(box, "titleTextLabel").Text);
            Assert.Equal("Ada" + Environment.NewLine + "P-1", Field<TextBox>(box, "registerText").Text);
            var products = Field<ListBox>(box, "productList");
            var names = products.Items.Cast<object>().Select(i => i.ToString()).ToList();
            // Only a and e have a Packages key and only they are listed; the order is not fixed,
            // so names are sorted before comparing. Alpha shows its PID in parentheses, while e,
            // with no values, falls back to its key name for title and details.
            Assert.Equal(new[] { "Alpha (1.0)", "e" }, names.OrderBy(n => n));
            products.SelectedIndex = names.IndexOf("Alpha (1.0)");
            Assert.Equal("Alpha details", Field<RichTextBox>(box, "detailText").Text);
            products.SelectedIndex = names.IndexOf("e");
            Assert.Equal("e", Field<RichTextBox>(box, "detailText").Text);

            box.Show();
            Field<Button>(box, "copyButton").PerformClick();
            var copied = Clipboard.GetText();
            // The copied text starts with a fixed header, then for each product its title and PID
            // separated by three spaces, its details and a blank line.
            Assert.StartsWith(string.Join(Environment.NewLine, "FendeZo 2015", "Version 4.0.70612.0", "© 2010-2017 FendeZo.", "All rights reserved.", "",
                "Installed Version: for WildStar", "", ""), copied);
            Assert.Contains(string.Join(Environment.NewLine, "Alpha   1.0", "Alpha details", "", ""), copied);
            Assert.Contains(string.Join(Environment.NewLine, "e", "e", "", ""), copied);

            // Escape reaching OnKeyDown hides the box.
            ReflectAs.CallMethod(ReflectAs.GetMethod(typeof(AboutBox), "OnKeyDown", typeof(KeyEventArgs)), box, new KeyEventArgs(Keys.Escape));
            Assert.False(box.Visible);
        }
    }

    [Fact]
    public void LibraryManagerKeepsOneManagerPerHierarchy()
    {
        var libraries = new LibraryManager(host);
        var other = new FolderHierarchy(folder.Path, host);
        // Registering the same hierarchy again keeps its first family, a different hierarchy gets
        // its own manager and null is ignored, leaving families Lua and Xml.
        libraries.RegisterHierarchy("Lua", folder.Hierarchy);
        libraries.RegisterHierarchy("Xml", folder.Hierarchy);
        libraries.RegisterHierarchy("Xml", other);
        libraries.RegisterHierarchy("Lua", null);
        Assert.Equal(new[] { "Lua", "Xml" }, libraries.HierarchyManagers.Select(m => m.Family));
        // Lookup goes from the project to its hierarchy; a null project gives null.
        var manager = libraries.GetHierarchyManager(project);
        Assert.Same(folder.Hierarchy, manager.Hierarchy);
        Assert.Null(libraries.GetHierarchyManager(null));

        char[] chars = null;
        // GetChars fills a null array and returns the character count; a file not in the folder
        // gives a null reader.
        Assert.True(manager.GetFileProvider().GetChars("main.lua", ref chars, out int count));
        Assert.Equal("x = 1", new string(chars, 0, count));
        Assert.Null(manager.GetFileProvider().GetReader("none.lua"));
        // The test folder's own hierarchy returns null for the shell, while other, made with the
        // host, passes the host's shell through.
        Assert.Null(manager.GetService(typeof(IVsShell)));
        Assert.Same(host.GetService(typeof(IVsShell)), libraries.GetHierarchyManager(new FolderProject(other)).GetService(typeof(IVsShell)));

        libraries.UnregisterHierarchy(folder.Hierarchy);
        Assert.Null(libraries.GetHierarchyManager(project));
    }

    [Fact]
    public void ResolverContextFindsTheActiveProjectAndItsServices()
    {
        new AddInStart(host);
        var context = new ResolverContext(host);
        Assert.Same(project, context.Project);
        Assert.NotNull(context.Dte);
        Assert.IsType<LibraryManager>(context.LibraryManager);
        // No hierarchy is registered yet, so there is no hierarchy manager and services come from
        // the host.
        Assert.Null(context.HierarcyManager);
        Assert.Same(host.GetService(typeof(IVsShell)), context.GetService<IVsShell>());

        var site = new ServiceContainer();
        var shell = new Shell("other");
        site.AddService(typeof(IVsShell), shell);
        var sited = new FolderHierarchy(folder.Path, site);
        context.LibraryManager.RegisterHierarchy("Lua", sited);
        // The child container falls back to host for services it lacks, so the library manager
        // AddInStart registered is shared; the DTE added after construction still takes effect, so
        // the context reads the provider when used.
        context = new ResolverContext(new ServiceContainer(host));
        ((ServiceContainer)context.Provider).AddService(typeof(EnvDTE.DTE), new Dte(new FolderProject(sited)));
        Assert.Same(sited, context.HierarcyManager.Hierarchy);
        // Services come from the sited hierarchy's own container first and from the host
        // otherwise.
        Assert.Same(shell, context.GetService<IVsShell>());
        Assert.Same(host.GetService(typeof(SVsResourceManager)), context.GetService<SVsResourceManager>());
    }
}
