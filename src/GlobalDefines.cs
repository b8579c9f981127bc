// FendeZo resources
//
internal static class ProductStrings
{
    internal const string UniversalProductName = "AddOn Studo 2010 Universal";

    /// <summary>
    /// Repeats GlobalAssembly.ReleaseVersion and ProductCopyright1 as literals, so changing those
    /// constants leaves this banner as it is. Its lines are split with \n.
    /// </summary>
    internal const string ProductBanner2015 = "FendeZo 2015\nVersion 4.0.70612.0\n© 2010-2017 FendeZo.\nAll rights reserved.";

    /// <summary>
    /// Separates lines with \r\n, unlike ProductBanner2015.
    /// </summary>
    internal const string ProductBanner2010 = "FendeZo 2010\r\nVersion 3.0.40418.1\r\n(c) 2010 FendeZo.\r\nAll rights reserved.";

    /// <summary>
    /// Same text as GlobalAssembly.ProductTitleLong, but kept as a separate literal.
    /// </summary>
    internal const string WildStarProductTitle = "FendeZo 2015 for WildStar";
    
    internal const string CopyrightWarning = "Warning: This computer program is protected by copyright law and international treaties. Unauthorized reproduction or distribution of this program, or any portion of it, may result in severe civil and criminal penalties, and will be prosecuted to the maximum extent possible under the law.";
        
    internal const string ForumsUrl       = "http://portal.example/fendezo/wildstar/forums";
    internal const string IssuesUrl       = "http://portal.example/fendezo/wildstar/issues";
    internal const string CheckUpdatesUrl = "http://portal.example/fendezo/wildstar/checkupdates";
    
    internal const string BlankPathOne = "";
    
    /// <summary>
    /// A bare file name containing spaces, with no folder part.
    /// </summary>
    internal const string ReadmeFileName = "FendeZo for WildStar Readme.html";

    internal const string BlankPathTwo = "";
    
    /// <summary>
    /// A relative path with an escaped backslash; WildStarTutorialsFolder writes the same kind of
    /// path as a verbatim string.
    /// </summary>
    internal const string TutorialsFolder = "Tutorials\\FendeZo";

    internal const string TutorialFileName = "FendeZo Tutorial.html";
}

// WildStar instance tool resources
//
internal static class WildStarStrings
{
    /// <summary>
    /// Same text as GlobalAssembly.ProductSuffix, defined separately.
    /// </summary>
    internal const string WildStarSuffix = "for WildStar";
    
    internal const string WildStarTutorialsFolder = @"Tutorials\FendeZo for WildStar";
    internal const string WildStarTutorialFileName = "FendeZo for WildStar Tutorial.html";
   
    internal const string WowAceHomeUrl   = "http://portal.example/fendezo/wow/wowace_home";
    
    internal const string WildStarWikiUrl = "http://portal.example/fendezo/wildstar/wiki_ui";
}
