/*
 * Builds one block tree from the scripts a toc.xml file lists. FindScripts walks the file's tags
 * and, for Script or Form tags, hands the first Name attribute's value to OnFileFound. OnFileFound
 * parses .lua uris with luaParser and appends each result's root to the tree. The UI parser
 * created here gets OnFileFound as its callback.
 */
using FendeZo.Utility;

internal class TocScanner : ScriptScanner
{
    readonly FileProvider fileProvider;
    readonly ScriptHandlerBase uiParser;
    readonly ScriptHandlerBase luaParser;

    internal TocScanner(FileProvider fileProvider)
    {
        this.fileProvider = fileProvider;
        var uiFileParser = new UiFileParser();
        uiFileParser.SetCallback(OnFileFound);
        uiParser = uiFileParser;
        luaParser = new LuaFileParser();
    }

    /// <summary>
    /// Tags the parsed block with its uri first; other uris and a null result leave the tree
    /// unchanged.
    /// </summary>
    void OnFileFound(BlockNode tree, string uri)
    {
        if (!uri.EndsWithI(".lua")) return;
        try
        {
            var block = luaParser.LoadDocument(uri, fileProvider);
            if (block != null)
            {
                block.SetSourceUri(uri);
                tree.ConcatenateScript(block.GetRoot());
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Example: for &lt;Script Name="a.lua"/&gt;, end narrows to the '&gt;', the tag name matches,
    /// a.lua goes to OnFileFound and the scan moves to the next tag; a missing '&lt;' or '&gt;' or
    /// an empty tag name ends the whole scan.
    /// </summary>
    internal sealed override BlockNode FindScripts()
    {
        var scripts = new BlockNode();
        char[] charArray = null;
        int length;
        if (TryReadToc(ref charArray, out length))
        {
            var charView = new StrideCharAs(charArray, 0, length);
            var i = 0;
            var j = 0;
            while (true)
            {
                // Restored each pass because a found tag narrows end to its '>', keeping attribute
                // scans inside that tag.
                charView.end = length;
                if (charView.ScanRight(ref i, '<'))
                {
                    ++i;
                    j = i;
                    if (charView.ScanRight(ref i, '>'))
                    {
                        charView.end = i;
                        i = j;
                        if (charView.ScanRightWSS(ref i))
                        {
                            j = i;
                            if (charView.ScanRightWS(ref i, '\0') && i != j)
                            {
                                // Other tags are skipped and scanning resumes at the next '<'.
                                if (!charView.Is(j, i, "Script") && !charView.Is(j, i, "Form")) continue;
                                while (charView.IsWS(i) && charView.ScanRightWSS(ref i))
                                {
                                    j = i;
                                    if (!charView.ScanRightWS(ref i, '=') || i == j) break;
                                    var keyIsName = charView.Is(j, i, "Name");
                                    ++i;
                                    if (!charView.ScanRightWSS(ref i)
                                        || !charView.ScanRight(ref i, '\"')) break;
                                    ++i;
                                    j = i;
                                    if (!charView.ScanRight(ref i, '\"')) break;
                                    // Only the first Name attribute of a tag is used.
                                    if (keyIsName) { OnFileFound(scripts, charView.GetString(j, i)); break; }
                                    ++i;
                                }
                                continue;
                            }
                        }
                    }
                }
                break;
            }
        }
        FileAs.ReleaseBuffer(charArray);
        FileAs.GCBuffers();
        return scripts;
    }

    internal bool TryReadToc(ref char[] buffer, out int count)
    {
        count = 0;
        // Any provider other than HierarchyFileProvider yields false with count 0.
        if (!(fileProvider is HierarchyFileProvider)) return false;
        return fileProvider.GetChars("toc.xml", ref buffer, out count);
    }
}
