// Stand-in for Visual Studio, the host that loads the add-in and that can't run here. It serves
// only what the add-in asks of the host (its services come in a ServiceContainer): the shell's registry root and installed
// packages, a resource manager without satellites, and a DTE whose active project is a folder on
// disk. Every other member of the host's interfaces throws NotImplementedException.
using System;
using System.IO;
using FendeZo.Services.Project;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.Win32;
using OLE = Microsoft.VisualStudio.OLE.Interop;

namespace FendeZo.Stubs
{
    /// <summary>
    /// IVsShell over a registry root under the current user: a package is installed when the
    /// root's Packages key has a subkey named by its guid. No package is ever loaded.
    /// </summary>
    public sealed class Shell : IVsShell
    {
        private readonly string registryRoot;

        public Shell(string registryRoot)
        {
            this.registryRoot = registryRoot;
        }

        int IVsShell.GetProperty(int propid, out object pvar)
        {
            // Only the virtual registry root is served here. Any other property gives null and
            // E_NOTIMPL, whereas the Visual Studio shell answers many more properties.
            pvar = propid == (int)__VSSPROPID.VSSPROPID_VirtualRegistryRoot ? registryRoot : null;
            return pvar == null ? VSConstants.E_NOTIMPL : VSConstants.S_OK;
        }

        int IVsShell.IsPackageInstalled(ref Guid guidPackage, out int pfInstalled)
        {
            // A package counts as installed only if its braced guid names a subkey of the root's
            // Packages key under the current user. The Visual Studio shell decides this from the
            // packages registered with it.
            using (var key = Registry.CurrentUser.OpenSubKey(registryRoot + "\\Packages\\" + guidPackage.ToString("B")))
                pfInstalled = key == null ? 0 : 1;
            return VSConstants.S_OK;
        }

        int IVsShell.IsPackageLoaded(ref Guid guidPackage, out IVsPackage ppPackage)
        {
            // This always reports no loaded package, with S_OK. The Visual Studio shell returns
            // the package object once that package has been loaded.
            ppPackage = null;
            return VSConstants.S_OK;
        }

    /// <summary>
    /// Each remaining shell member throws NotImplementedException, whereas the Visual Studio shell
    /// implements them, including actually loading packages.
    /// </summary>
    int IVsShell.GetPackageEnum(out IEnumPackages ppenum) => throw new NotImplementedException();
    int IVsShell.SetProperty(int propid, object var) => throw new NotImplementedException();
    int IVsShell.AdviseBroadcastMessages(IVsBroadcastMessageEvents pSink, out uint pdwCookie) => throw new NotImplementedException();
    int IVsShell.UnadviseBroadcastMessages(uint dwCookie) => throw new NotImplementedException();
    int IVsShell.AdviseShellPropertyChanges(IVsShellPropertyEvents pSink, out uint pdwCookie) => throw new NotImplementedException();
    int IVsShell.UnadviseShellPropertyChanges(uint dwCookie) => throw new NotImplementedException();
    int IVsShell.LoadPackage(ref Guid guidPackage, out IVsPackage ppPackage) => throw new NotImplementedException();
    int IVsShell.LoadPackageString(ref Guid guidPackage, uint resid, out string pbstrOut) => throw new NotImplementedException();
    int IVsShell.LoadUILibrary(ref Guid guidPackage, uint dwExFlags, out IntPtr phinstOut) => throw new NotImplementedException();
    }

    /// <summary>
    /// The host's resource manager; the host has no resource satellites, so every lookup fails.
    /// </summary>
    public sealed class ResourceManager : IVsResourceManager, SVsResourceManager
    {
        int IVsResourceManager.LoadResourceString(ref Guid guidPackage, int culture, string pszResourceName, out string pbstrValue)
        {
            // Every string lookup fails here with a null value and E_FAIL, whereas Visual Studio
            // loads the string from the package's resources.
            pbstrValue = null;
            return VSConstants.E_FAIL;
        }

        int IVsResourceManager.LoadResourceIcon(ref Guid guidPackage, int culture, string pszResourceName, int cx, int cy, out IntPtr hicoValue)
        {
            // Every icon lookup likewise fails, with a zero handle and E_FAIL, whereas Visual
            // Studio loads the icon from the package's resources.
            hicoValue = IntPtr.Zero;
            return VSConstants.E_FAIL;
        }

    int IVsResourceManager.LoadResourceBitmap(ref Guid guidPackage, int culture, string pszResourceName, out IntPtr hbmpValue) => throw new NotImplementedException();
    int IVsResourceManager.LoadResourceBlob(ref Guid guidPackage, int culture, string pszResourceName, out IntPtr pBytes, out int lAllocated) => throw new NotImplementedException();
    int IVsResourceManager.LoadResourceString2(string pszAssemblyPath, int culture, string pszResourceName, out string pbstrValue) => throw new NotImplementedException();
    int IVsResourceManager.LoadResourceBitmap2(string pszAssemblyPath, int culture, string szResourceName, out IntPtr hbmpValue) => throw new NotImplementedException();
    int IVsResourceManager.LoadResourceIcon2(string pszAssemblyPath, int culture, string pszResourceName, int cx, int cy, out IntPtr hicoValue) => throw new NotImplementedException();
    int IVsResourceManager.LoadResourceBlob2(string pszAssemblyPath, int culture, string pszResourceName, out IntPtr pBytes, out int lAllocated) => throw new NotImplementedException();
    int IVsResourceManager.GetSatelliteAssemblyPath(string assemblyPath, int lcid, out string pbstrPath) => throw new NotImplementedException();
    }

    /// <summary>
    /// The automation model: the projects given are the active ones.
    /// </summary>
    public sealed class Dte : EnvDTE80.DTE2
    {
        private readonly object[] activeProjects;

        public Dte(params EnvDTE.Project[] activeProjects)
        {
            this.activeProjects = activeProjects;
        }

        /// <summary>
        /// This returns exactly the projects passed to the constructor, in that order, whereas
        /// Visual Studio returns the projects currently selected in Solution Explorer.
        /// </summary>
        object EnvDTE80.DTE2.ActiveSolutionProjects => activeProjects;

        object EnvDTE.DTE.ActiveSolutionProjects => activeProjects;

    string EnvDTE80.DTE2.Name { get => throw new NotImplementedException(); }
    string EnvDTE80.DTE2.FileName { get => throw new NotImplementedException(); }
    string EnvDTE80.DTE2.Version { get => throw new NotImplementedException(); }
    object EnvDTE80.DTE2.CommandBars { get => throw new NotImplementedException(); }
    EnvDTE.Windows EnvDTE80.DTE2.Windows { get => throw new NotImplementedException(); }
    EnvDTE.Events EnvDTE80.DTE2.Events { get => throw new NotImplementedException(); }
    EnvDTE.AddIns EnvDTE80.DTE2.AddIns { get => throw new NotImplementedException(); }
    EnvDTE.Window EnvDTE80.DTE2.MainWindow { get => throw new NotImplementedException(); }
    EnvDTE.Window EnvDTE80.DTE2.ActiveWindow { get => throw new NotImplementedException(); }
    EnvDTE.vsDisplay EnvDTE80.DTE2.DisplayMode { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
    EnvDTE.Solution EnvDTE80.DTE2.Solution { get => throw new NotImplementedException(); }
    EnvDTE.Commands EnvDTE80.DTE2.Commands { get => throw new NotImplementedException(); }
    EnvDTE.Properties EnvDTE80.DTE2.get_Properties(string Category, string Page) => throw new NotImplementedException();
    EnvDTE.SelectedItems EnvDTE80.DTE2.SelectedItems { get => throw new NotImplementedException(); }
    string EnvDTE80.DTE2.CommandLineArguments { get => throw new NotImplementedException(); }
    bool EnvDTE80.DTE2.get_IsOpenFile(string ViewKind, string FileName) => throw new NotImplementedException();
    EnvDTE.DTE EnvDTE80.DTE2.DTE { get => throw new NotImplementedException(); }
    int EnvDTE80.DTE2.LocaleID { get => throw new NotImplementedException(); }
    EnvDTE.WindowConfigurations EnvDTE80.DTE2.WindowConfigurations { get => throw new NotImplementedException(); }
    EnvDTE.Documents EnvDTE80.DTE2.Documents { get => throw new NotImplementedException(); }
    EnvDTE.Document EnvDTE80.DTE2.ActiveDocument { get => throw new NotImplementedException(); }
    EnvDTE.Globals EnvDTE80.DTE2.Globals { get => throw new NotImplementedException(); }
    EnvDTE.StatusBar EnvDTE80.DTE2.StatusBar { get => throw new NotImplementedException(); }
    string EnvDTE80.DTE2.FullName { get => throw new NotImplementedException(); }
    bool EnvDTE80.DTE2.UserControl { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
    EnvDTE.ObjectExtenders EnvDTE80.DTE2.ObjectExtenders { get => throw new NotImplementedException(); }
    EnvDTE.Find EnvDTE80.DTE2.Find { get => throw new NotImplementedException(); }
    EnvDTE.vsIDEMode EnvDTE80.DTE2.Mode { get => throw new NotImplementedException(); }
    EnvDTE.ItemOperations EnvDTE80.DTE2.ItemOperations { get => throw new NotImplementedException(); }
    EnvDTE.UndoContext EnvDTE80.DTE2.UndoContext { get => throw new NotImplementedException(); }
    EnvDTE.Macros EnvDTE80.DTE2.Macros { get => throw new NotImplementedException(); }
    EnvDTE.DTE EnvDTE80.DTE2.MacrosIDE { get => throw new NotImplementedException(); }
    string EnvDTE80.DTE2.RegistryRoot { get => throw new NotImplementedException(); }
    EnvDTE.DTE EnvDTE80.DTE2.Application { get => throw new NotImplementedException(); }
    EnvDTE.ContextAttributes EnvDTE80.DTE2.ContextAttributes { get => throw new NotImplementedException(); }
    EnvDTE.SourceControl EnvDTE80.DTE2.SourceControl { get => throw new NotImplementedException(); }
    bool EnvDTE80.DTE2.SuppressUI { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
    EnvDTE.Debugger EnvDTE80.DTE2.Debugger { get => throw new NotImplementedException(); }
    string EnvDTE80.DTE2.Edition { get => throw new NotImplementedException(); }
    EnvDTE80.ToolWindows EnvDTE80.DTE2.ToolWindows { get => throw new NotImplementedException(); }
    void EnvDTE80.DTE2.Quit() => throw new NotImplementedException();
    object EnvDTE80.DTE2.GetObject(string Name) => throw new NotImplementedException();
    EnvDTE.Window EnvDTE80.DTE2.OpenFile(string ViewKind, string FileName) => throw new NotImplementedException();
    void EnvDTE80.DTE2.ExecuteCommand(string CommandName, string CommandArgs) => throw new NotImplementedException();
    EnvDTE.wizardResult EnvDTE80.DTE2.LaunchWizard(string VSZFile, ref object[] ContextParams) => throw new NotImplementedException();
    string EnvDTE80.DTE2.SatelliteDllPath(string Path, string Name) => throw new NotImplementedException();
    uint EnvDTE80.DTE2.GetThemeColor(EnvDTE80.vsThemeColors Element) => throw new NotImplementedException();
    string EnvDTE.DTE.Name { get => throw new NotImplementedException(); }
    string EnvDTE.DTE.FileName { get => throw new NotImplementedException(); }
    string EnvDTE.DTE.Version { get => throw new NotImplementedException(); }
    object EnvDTE.DTE.CommandBars { get => throw new NotImplementedException(); }
    EnvDTE.Windows EnvDTE.DTE.Windows { get => throw new NotImplementedException(); }
    EnvDTE.Events EnvDTE.DTE.Events { get => throw new NotImplementedException(); }
    EnvDTE.AddIns EnvDTE.DTE.AddIns { get => throw new NotImplementedException(); }
    EnvDTE.Window EnvDTE.DTE.MainWindow { get => throw new NotImplementedException(); }
    EnvDTE.Window EnvDTE.DTE.ActiveWindow { get => throw new NotImplementedException(); }
    EnvDTE.vsDisplay EnvDTE.DTE.DisplayMode { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
    EnvDTE.Solution EnvDTE.DTE.Solution { get => throw new NotImplementedException(); }
    EnvDTE.Commands EnvDTE.DTE.Commands { get => throw new NotImplementedException(); }
    EnvDTE.Properties EnvDTE.DTE.get_Properties(string Category, string Page) => throw new NotImplementedException();
    EnvDTE.SelectedItems EnvDTE.DTE.SelectedItems { get => throw new NotImplementedException(); }
    string EnvDTE.DTE.CommandLineArguments { get => throw new NotImplementedException(); }
    bool EnvDTE.DTE.get_IsOpenFile(string ViewKind, string FileName) => throw new NotImplementedException();
    EnvDTE.DTE EnvDTE.DTE.DTE { get => throw new NotImplementedException(); }
    int EnvDTE.DTE.LocaleID { get => throw new NotImplementedException(); }
    EnvDTE.WindowConfigurations EnvDTE.DTE.WindowConfigurations { get => throw new NotImplementedException(); }
    EnvDTE.Documents EnvDTE.DTE.Documents { get => throw new NotImplementedException(); }
    EnvDTE.Document EnvDTE.DTE.ActiveDocument { get => throw new NotImplementedException(); }
    EnvDTE.Globals EnvDTE.DTE.Globals { get => throw new NotImplementedException(); }
    EnvDTE.StatusBar EnvDTE.DTE.StatusBar { get => throw new NotImplementedException(); }
    string EnvDTE.DTE.FullName { get => throw new NotImplementedException(); }
    bool EnvDTE.DTE.UserControl { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
    EnvDTE.ObjectExtenders EnvDTE.DTE.ObjectExtenders { get => throw new NotImplementedException(); }
    EnvDTE.Find EnvDTE.DTE.Find { get => throw new NotImplementedException(); }
    EnvDTE.vsIDEMode EnvDTE.DTE.Mode { get => throw new NotImplementedException(); }
    EnvDTE.ItemOperations EnvDTE.DTE.ItemOperations { get => throw new NotImplementedException(); }
    EnvDTE.UndoContext EnvDTE.DTE.UndoContext { get => throw new NotImplementedException(); }
    EnvDTE.Macros EnvDTE.DTE.Macros { get => throw new NotImplementedException(); }
    EnvDTE.DTE EnvDTE.DTE.MacrosIDE { get => throw new NotImplementedException(); }
    string EnvDTE.DTE.RegistryRoot { get => throw new NotImplementedException(); }
    EnvDTE.DTE EnvDTE.DTE.Application { get => throw new NotImplementedException(); }
    EnvDTE.ContextAttributes EnvDTE.DTE.ContextAttributes { get => throw new NotImplementedException(); }
    EnvDTE.SourceControl EnvDTE.DTE.SourceControl { get => throw new NotImplementedException(); }
    bool EnvDTE.DTE.SuppressUI { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
    EnvDTE.Debugger EnvDTE.DTE.Debugger { get => throw new NotImplementedException(); }
    string EnvDTE.DTE.Edition { get => throw new NotImplementedException(); }
    void EnvDTE.DTE.Quit() => throw new NotImplementedException();
    object EnvDTE.DTE.GetObject(string Name) => throw new NotImplementedException();
    EnvDTE.Window EnvDTE.DTE.OpenFile(string ViewKind, string FileName) => throw new NotImplementedException();
    void EnvDTE.DTE.ExecuteCommand(string CommandName, string CommandArgs) => throw new NotImplementedException();
    EnvDTE.wizardResult EnvDTE.DTE.LaunchWizard(string VSZFile, ref object[] ContextParams) => throw new NotImplementedException();
    string EnvDTE.DTE.SatelliteDllPath(string Path, string Name) => throw new NotImplementedException();
    }

    /// <summary>
    /// A project whose Object is its hierarchy, as a project system's is.
    /// </summary>
    public sealed class FolderProject : EnvDTE.Project
    {
        private readonly FolderHierarchy hierarchy;

        public FolderProject(FolderHierarchy hierarchy)
        {
            this.hierarchy = hierarchy;
        }

        object EnvDTE.Project.Object => hierarchy;

        /// <summary>
        /// Name is the folder's last path segment and cannot be set. In Visual Studio, setting a
        /// project's Name renames the project.
        /// </summary>
        string EnvDTE.Project.Name { get => Path.GetFileName(hierarchy.Folder); set => throw new NotImplementedException(); }

        /// <summary>
        /// FullName is the folder path itself, whereas Visual Studio gives the full path of the
        /// project file.
        /// </summary>
        string EnvDTE.Project.FullName => hierarchy.Folder;

    string EnvDTE.Project.FileName { get => throw new NotImplementedException(); }
    bool EnvDTE.Project.IsDirty { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
    EnvDTE.Projects EnvDTE.Project.Collection { get => throw new NotImplementedException(); }
    EnvDTE.DTE EnvDTE.Project.DTE { get => throw new NotImplementedException(); }
    string EnvDTE.Project.Kind { get => throw new NotImplementedException(); }
    EnvDTE.ProjectItems EnvDTE.Project.ProjectItems { get => throw new NotImplementedException(); }
    EnvDTE.Properties EnvDTE.Project.Properties { get => throw new NotImplementedException(); }
    string EnvDTE.Project.UniqueName { get => throw new NotImplementedException(); }
    object EnvDTE.Project.get_Extender(string ExtenderName) => throw new NotImplementedException();
    object EnvDTE.Project.ExtenderNames { get => throw new NotImplementedException(); }
    string EnvDTE.Project.ExtenderCATID { get => throw new NotImplementedException(); }
    bool EnvDTE.Project.Saved { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
    EnvDTE.ConfigurationManager EnvDTE.Project.ConfigurationManager { get => throw new NotImplementedException(); }
    EnvDTE.Globals EnvDTE.Project.Globals { get => throw new NotImplementedException(); }
    EnvDTE.ProjectItem EnvDTE.Project.ParentProjectItem { get => throw new NotImplementedException(); }
    EnvDTE.CodeModel EnvDTE.Project.CodeModel { get => throw new NotImplementedException(); }
    void EnvDTE.Project.SaveAs(string NewFileName) => throw new NotImplementedException();
    void EnvDTE.Project.Save(string FileName) => throw new NotImplementedException();
    void EnvDTE.Project.Delete() => throw new NotImplementedException();
    }

    /// <summary>
    /// The hierarchy of a project folder on disk; its root names the folder, and its services come
    /// from the site it was made with.
    /// </summary>
    public sealed class FolderHierarchy : IVsHierarchy, IHierarchyWithSite
    {
        public readonly string Folder;
        private readonly IServiceProvider site;

        public FolderHierarchy(string folder, IServiceProvider site)
        {
            Folder = Path.GetFullPath(folder);
            this.site = site;
        }

        public IServiceProvider Site => site;

        public IVsHierarchy InteropSafeHierarchy => this;

        public object GetService(Type type)
        {
            return site == null ? null : site.GetService(type);
        }

        int IVsHierarchy.GetProperty(uint itemid, int propid, out object pvar)
        {
            pvar = null;
            // Only the root item's project directory (with a trailing separator) and its name are
            // answered. Any other item or property gives null and E_NOTIMPL, whereas a real
            // project hierarchy answers many properties for every item.
            if (itemid == VSConstants.VSITEMID_ROOT && propid == (int)__VSHPROPID.VSHPROPID_ProjectDir)
                pvar = Folder + Path.DirectorySeparatorChar;
            else if (itemid == VSConstants.VSITEMID_ROOT && propid == (int)__VSHPROPID.VSHPROPID_Name)
                pvar = Path.GetFileName(Folder);
            return pvar == null ? VSConstants.E_NOTIMPL : VSConstants.S_OK;
        }

        int IVsHierarchy.GetCanonicalName(uint itemid, out string pbstrName)
        {
            // Only the root has a canonical name, the full folder path. Any other item gives null
            // and E_NOTIMPL, whereas a real project hierarchy gives a canonical name for each of
            // its items.
            pbstrName = itemid == VSConstants.VSITEMID_ROOT ? Folder : null;
            return pbstrName == null ? VSConstants.E_NOTIMPL : VSConstants.S_OK;
        }

    int IVsHierarchy.SetSite(OLE.IServiceProvider psp) => throw new NotImplementedException();
    int IVsHierarchy.GetSite(out OLE.IServiceProvider ppSP) => throw new NotImplementedException();
    int IVsHierarchy.QueryClose(out int pfCanClose) => throw new NotImplementedException();
    int IVsHierarchy.Close() => throw new NotImplementedException();
    int IVsHierarchy.GetGuidProperty(uint itemid, int propid, out Guid pguid) => throw new NotImplementedException();
    int IVsHierarchy.SetGuidProperty(uint itemid, int propid, ref Guid rguid) => throw new NotImplementedException();
    int IVsHierarchy.SetProperty(uint itemid, int propid, object var) => throw new NotImplementedException();
    int IVsHierarchy.GetNestedHierarchy(uint itemid, ref Guid iidHierarchyNested, out IntPtr ppHierarchyNested, out uint pitemidNested) => throw new NotImplementedException();
    int IVsHierarchy.ParseCanonicalName(string pszName, out uint pitemid) => throw new NotImplementedException();
    int IVsHierarchy.Unused0() => throw new NotImplementedException();
    int IVsHierarchy.AdviseHierarchyEvents(IVsHierarchyEvents pEventSink, out uint pdwCookie) => throw new NotImplementedException();
    int IVsHierarchy.UnadviseHierarchyEvents(uint dwCookie) => throw new NotImplementedException();
    int IVsHierarchy.Unused1() => throw new NotImplementedException();
    int IVsHierarchy.Unused2() => throw new NotImplementedException();
    int IVsHierarchy.Unused3() => throw new NotImplementedException();
    int IVsHierarchy.Unused4() => throw new NotImplementedException();
    }
}
