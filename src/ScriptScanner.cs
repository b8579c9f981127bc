/// <summary>
/// Abstract source of a script block tree, built by FindScripts without arguments.
/// </summary>
internal abstract class ScriptScanner
{
    internal abstract BlockNode FindScripts();
}
