using System;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.Win32;

namespace FendeZo.Utility.Interop
{
    public static class RegistryAs
    {
        /// <summary>
        /// Opens name under the host's registry root (the shell's virtual registry root, a path
        /// under the current user); null when the host or the key is missing.
        /// </summary>
        public static RegistryKey OpenRegistryKey(this IServiceProvider provider, string name)
        {
            var shell = provider == null ? null : provider.GetService(typeof(IVsShell)) as IVsShell;
            object root;
            if (shell == null || shell.GetProperty((int)__VSSPROPID.VSSPROPID_VirtualRegistryRoot, out root) != 0 || !(root is string))
                return null;
            return Registry.CurrentUser.OpenSubKey((string)root + "\\" + name, false);
        }
    }
}
