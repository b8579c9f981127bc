/*
 * Resolves IDE objects relative to one caller's service provider: the DTE, the solution, the
 * active project and document, the shell's current selection, and the library and hierarchy
 * managers. Each property looks up its value on first read and caches it. A null result is not
 * cached, so the lookup runs again on the next read. Reading Selection is what fills
 * SelectionItemid and SelectionGuidType, and before that they read as zero and Guid.Empty.
 */
namespace FendeZo.Services.Project
{
    using EnvDTE;
    using EnvDTE80;
    using System;
    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Shell.Interop;
    using System.Runtime.InteropServices;
    
    // helper for access to services based on the calling view (file/folder/project).
    public class ResolverContext
    {
        /// <summary>
        /// May be null; every property and GetService then returns null instead of throwing.
        /// </summary>
        private readonly IServiceProvider serviceProvider;
        
        /// <summary>
        /// Lazy caches behind the properties. A null means nothing has been found yet, so each read
        /// repeats the lookup until it returns something.
        /// </summary>
        private DTE2 dte;
        private Solution solution;
        private Project project;
        private Document document;
        private ProjectItem projectItem;
        private IVsHierarchy selection;
        private uint selectionItemid;
        private Guid selectionGuidType;
        private string selectionName;
        private ILibraryManager libraryManager;
        private IHierarchyManager manager;

        // select services
        public ResolverContext(IServiceProvider callerRelativeProvider)
        {
            this.serviceProvider = callerRelativeProvider;
        }
        
        public IServiceProvider Provider
        {
            get { return this.serviceProvider; }
        }
        
        public DTE2 Dte
        {
            // Asks for the service under the DTE type and casts it to DTE2. A service that is not
            // a DTE2 gives null and is queried again on the next read.
            get { return this.dte ?? (this.serviceProvider == null ? null : (this.dte = this.serviceProvider.GetService(typeof(DTE)) as DTE2)); }
        }

        public Solution Solution { 
        	get { return this.solution ?? (this.solution = (this.Dte == null ? null : this.Dte.Solution)); }
        }

        public Project Project {
        	get { return this.project ?? (this.project = (this.Dte == null ? null : this.GetActiveProject())); }
        }
        
        public Document ActiveDocument {
        	get { return this.document ?? (this.document = (this.Dte == null ? null : this.Dte.ActiveDocument)); }
        }
        
        public ProjectItem ActiveProjectItem {
        	get { return this.projectItem ?? (this.projectItem = (this.ActiveDocument == null ? null : this.ActiveDocument.ProjectItem)); }
        }

        public IVsHierarchy Selection {
        	// The cached fields are passed as out arguments, so a read that performs the lookup
        	// also refreshes SelectionItemid and SelectionGuidType. Once a hierarchy is cached,
        	// those two stop being updated.
        	get { return this.selection ?? (this.selection = this.GetSolutionSelection(out this.selectionItemid, out this.selectionGuidType)); }
        }
        
        public uint SelectionItemid {
        	get { return this.selectionItemid; }
        }
        
        public Guid SelectionGuidType {
        	get { return this.selectionGuidType; }
        }
        
        public string SelectionName {
            get { return this.selectionName ?? (this.selectionName = GetFolderName()); }
		}

        public ILibraryManager LibraryManager {
        	get { return this.libraryManager ?? (this.serviceProvider == null ? null : (this.libraryManager = this.serviceProvider.GetService(typeof(ILibraryManager)) as ILibraryManager)); }
        }

        public IHierarchyManager HierarcyManager {
        	get { return this.manager ?? (this.manager = (this.LibraryManager == null ? null : this.LibraryManager.GetHierarchyManager(this.Project))); }
        }
        
        /// <summary>
        /// Asks the project's hierarchy manager first and the caller's provider second. A non-null
        /// result from the manager ends the search even when it is not a T, so the final cast
        /// returns null and the provider is never tried.
        /// </summary>
        public T GetService<T>() where T : class
        {
        	object svc = null;
        	IHierarchyManager manager = this.HierarcyManager;
        	
            if (manager != null)
            {
            	svc = manager.GetService(typeof(T));
            }
            if (svc == null && this.serviceProvider != null)
            {
            	svc = this.serviceProvider.GetService(typeof(T));
            }
            return svc as T;
        }
        
	    private Project GetActiveProject()
	    {
			// A missing or empty array, or a first element that is not a Project, gives null. When
			// the array holds several projects, only index 0 is used.
			object[] projects = this.Dte.ActiveSolutionProjects as object[];
			if (projects == null || projects.Length == 0)
			{
				return null;
			}
			return projects[0] as Project;
	    }

		private string GetFolderName()
		{
			IVsHierarchy hierarchy = this.Selection;
			if (hierarchy == null)
			{
				return null;
			}
			string name = null;
			if (VSConstants.S_OK == hierarchy.GetCanonicalName(this.selectionItemid, out name))
			{
				return name;
			}
			return null;
		}

		/// <summary>
		/// Returns a hierarchy only for a single item. A null hierarchy pointer, a multi-item
		/// selection, VSITEMID_NIL and VSITEMID_SELECTION all give null, but itemId still holds
		/// whatever GetCurrentSelection wrote, such as VSITEMID_SELECTION after a multi-select.
		/// </summary>
		private IVsHierarchy GetSolutionSelection(out uint itemId, out Guid objectType)
		{
			IntPtr pUnkHierarchy = IntPtr.Zero;
			IntPtr pSelectionContainer = IntPtr.Zero;
			IVsHierarchy hierarchy = null;
			IVsMultiItemSelect vsMultiItemSelect = null;
			itemId = 0;
			objectType = Guid.Empty;
			if (this.serviceProvider == null)
			{
				return null;
			}
			try
			{
				IVsMonitorSelection monitorSelection = this.serviceProvider.GetService(typeof(IVsMonitorSelection)) as IVsMonitorSelection;
				if ((monitorSelection == null ? false : VSConstants.S_OK == monitorSelection.GetCurrentSelection(out pUnkHierarchy, out itemId, out vsMultiItemSelect, out pSelectionContainer)) && pUnkHierarchy != IntPtr.Zero && vsMultiItemSelect == null && itemId != VSConstants.VSITEMID_NIL && itemId != VSConstants.VSITEMID_SELECTION)
				{
					// GetObjectForIUnknown takes its own reference for the wrapper, which is why
					// the raw pointer can still be released in finally.
					hierarchy = Marshal.GetObjectForIUnknown(pUnkHierarchy) as IVsHierarchy;
				}

				// objectType stays Guid.Empty unless the hierarchy also implements
				// IPersistFileFormat; a null hierarchy skips this step.
				IPersistFileFormat persistFileFormat = hierarchy as IPersistFileFormat;
				if (persistFileFormat != null)
				{
					persistFileFormat.GetClassID(out objectType);
				}
				return hierarchy;
			}
			catch
			{
			}
			finally
			{
				// The selection hands out counted references, which are released here.
				if (pUnkHierarchy != IntPtr.Zero)
				{
					Marshal.Release(pUnkHierarchy);
				}
				if (pSelectionContainer != IntPtr.Zero)
				{
					Marshal.Release(pSelectionContainer);
				}
			}
			return null;
		}
	}
}
