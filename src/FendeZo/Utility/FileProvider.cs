using System;
using System.IO;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;

namespace FendeZo.Utility
{
    /// <summary>
    /// Reads the files a script parser asks for by name.
    /// </summary>
    public abstract class FileProvider
    {
        /// <summary>
        /// A reader for the file, or null when it does not exist.
        /// </summary>
        public abstract TextReader GetReader(string uri);

        /// <summary>
        /// Reads the whole file into buffer, which is grown from the pool as needed; false when the
        /// file does not exist.
        /// </summary>
        public bool GetChars(string uri, ref char[] buffer, out int count)
        {
            count = 0;
            using (var reader = GetReader(uri))
            {
                if (reader == null) return false;
                var text = reader.ReadToEnd();
                count = text.Length;
                FileAs.EnsureBuffer(count, ref buffer);
                text.CopyTo(0, buffer, 0, count);
                return true;
            }
        }
    }

    /// <summary>
    /// Files of the project whose folder the hierarchy's root names; relative names are taken from
    /// that folder.
    /// </summary>
    public class HierarchyFileProvider : FileProvider
    {
        readonly IServiceProvider serviceProvider;
        readonly IVsHierarchy hierarchy;

        public HierarchyFileProvider(IServiceProvider serviceProvider, IVsHierarchy hierarchy)
        {
            this.serviceProvider = serviceProvider;
            this.hierarchy = hierarchy;
        }

        public override TextReader GetReader(string uri)
        {
            object dir = null;
            if (hierarchy != null)
                hierarchy.GetProperty(VSConstants.VSITEMID_ROOT, (int)__VSHPROPID.VSHPROPID_ProjectDir, out dir);
            var path = dir is string ? Path.Combine((string)dir, uri) : uri;
            return File.Exists(path) ? new StreamReader(path) : null;
        }
    }
}
