using System;
using System.IO;
using FendeZo.Stubs;
using FendeZo.Utility;

/// <summary>
/// A project folder made for one test, with its files, read through the host's hierarchy.
/// </summary>
sealed class TestFolder : IDisposable
{
    internal readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "fendezo-" + Guid.NewGuid().ToString("N"));
    internal readonly FolderHierarchy Hierarchy;

    internal TestFolder(params string[] namesAndTexts)
    {
        Directory.CreateDirectory(Path);
        for (int i = 0; i < namesAndTexts.Length; i += 2)
            File.WriteAllText(System.IO.Path.Combine(Path, namesAndTexts[i]), namesAndTexts[i + 1]);
        Hierarchy = new FolderHierarchy(Path, null);
    }

    internal HierarchyFileProvider Files
    {
        get { return new HierarchyFileProvider(null, Hierarchy); }
    }

    public void Dispose()
    {
        Directory.Delete(Path, true);
    }
}
