namespace FendeZo
{
    public static class GlobalAssembly
    {
	    public const string DisplayVersion  = "2015";
	    
		public const string InternalVersion = "4.0";

	    public const string VsAppEnvKey     = "14.0";

	    public const int MinorVersion       = 70523;

	    public const string ReleaseVersion  = "4.0.70612.0";

	    /// <summary>
	    /// FileVersion and AssemblyVersion hold the same text, as do ReleaseVersion and
	    /// ProductVersion, but each is its own literal.
	    /// </summary>
	    public const string FileVersion     = "4.0.706.1200";

	    public const string ProductVersion  = "4.0.70612.0";

	    public const string AssemblyVersion = "4.0.706.1200";
	    
	    public const string ProductCompany  = "FendeZo";

	    public const string ProductTitle    = "FendeZo 2015";
	    
	    public const string ProductCopyright1 = "© 2010-2017 FendeZo";
	    
	    public const string ProductCopyright2 = "All rights reserved";
	    
		public const string ProductCopyright = "(C) FendeZo 2010-2017. All rights reserved.";

	    public const string ProductTitleLong = "FendeZo 2015 for WildStar";

	    public const string ProductSuffix    = "for WildStar";

	    public const string ProductDocsFolder = "wildstar/"; // path to folder in ui product documentation
}
}
