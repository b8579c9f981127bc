/*
 * Base for parsers that load a document by uri into a block tree, holding one file-found callback
 * that subclasses may invoke.
 */
using FendeZo.Utility;

internal abstract class ScriptHandlerBase
{
    private FileFoundHandler callback;

    internal abstract BlockNode LoadDocument(string uri, FileProvider fileProvider);

    internal FileFoundHandler GetCallback()
    {
        return callback;
    }

    internal void SetCallback(FileFoundHandler handler)
    {
        callback = handler;
    }

    internal delegate void FileFoundHandler(BlockNode block, string uri);
}
