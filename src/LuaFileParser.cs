using FendeZo.Utility;

/// <summary>
/// Loads one Lua file into a block, reusing one builder across files.
/// </summary>
internal sealed class LuaFileParser : ScriptHandlerBase
{
    private LuaModelBuilder builder;

    internal override BlockNode LoadDocument(string uri, FileProvider fileProvider)
    {
        char[] buffer = null;
        int count;
        try
        {
            if (!fileProvider.GetChars(uri, ref buffer, out count))
                return null;
            return LuaModelBuilder.Parse(ref builder, buffer, 0, count);
        }
        finally
        {
            FileAs.ReleaseBuffer(buffer);
        }
    }
}
