namespace FendeZo.Lua.RuntimeService {
    using System.Drawing;
    using System.Resources;

    /// <summary>
    /// The console's icons, pictures and strings, read from Resources.resx.
    /// </summary>
    internal class Resources {
        
        private static ResourceManager resourceMan;
        
        internal static ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    resourceMan = new ResourceManager("FendeZo.Lua.RuntimeService.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static Icon lua { get { return (Icon)ResourceManager.GetObject("lua"); } }
        
        internal static Icon cmd { get { return (Icon)ResourceManager.GetObject("cmd"); } }
        
        internal static Icon FendeZo { get { return (Icon)ResourceManager.GetObject("FendeZo"); } }
        
        internal static Icon Servicerunning { get { return (Icon)ResourceManager.GetObject("Servicerunning"); } }
        
        internal static Bitmap Launch { get { return (Bitmap)ResourceManager.GetObject("Launch"); } }
        
        internal static Bitmap Cut { get { return (Bitmap)ResourceManager.GetObject("Cut"); } }
        
        internal static Bitmap Copy { get { return (Bitmap)ResourceManager.GetObject("Copy"); } }
        
        internal static Bitmap Paste { get { return (Bitmap)ResourceManager.GetObject("Paste"); } }
        
        internal static Bitmap DeleteTable { get { return (Bitmap)ResourceManager.GetObject("DeleteTable"); } }
        
        internal static Bitmap Legend { get { return (Bitmap)ResourceManager.GetObject("Legend"); } }
        
        internal static string ConsoleHistoryButtonToolTip { get { return ResourceManager.GetString("ConsoleHistoryButtonToolTip"); } }
        
        internal static string StartBenchMessage { get { return ResourceManager.GetString("StartBenchMessage"); } }
        
        internal static string BenchTerminatedMessage { get { return ResourceManager.GetString("BenchTerminatedMessage"); } }
    }
}
