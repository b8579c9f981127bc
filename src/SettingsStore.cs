using System;
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;

/// <summary>
/// The console's settings, read from an XML file of Setting elements. A Setting with a benchType
/// holds that shell's value, one without it the value for all; values may name environment
/// variables as %NAME%. The file is read each time a value is asked for, so changes show at once.
/// </summary>
internal sealed class SettingsStore
{
    internal const string FileName = "ConsoleSettings.xml";

    private readonly string path;

    internal SettingsStore(string path)
    {
        this.path = path;
    }

    /// <summary>
    /// The setting for benchType, else the general one, converted to T; default(T) when neither
    /// exists.
    /// </summary>
    internal T GetValue<T>(string name, string benchType)
    {
        var found = XDocument.Load(path).Root.Elements("Setting").Where(e => (string)e.Attribute("name") == name);
        var setting = found.FirstOrDefault(e => benchType != null && (string)e.Attribute("benchType") == benchType)
            ?? found.FirstOrDefault(e => e.Attribute("benchType") == null);
        if (setting == null) return default(T);
        string value = Environment.ExpandEnvironmentVariables((string)setting.Attribute("value") ?? string.Empty);
        return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(value);
    }
}
