/*
 * Loads a UI XML document into a block tree. Each Script or Include element with a file attribute
 * directly under the root Ui element is resolved against the document's directory and passed, with
 * the inner block, to the callback. Then every named element becomes a Table declaration, and
 * inline Script code and children of Scripts elements are parsed and appended. The callback must
 * be set before loading a document with file references, since it is invoked without a check.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Collections.Generic;
using FendeZo.Utility;
using FendeZo.Lua.Model;

internal class UiXmlParser : ScriptHandlerBase
{
    /// <summary>
    /// Binds the wow prefix that every XPath here relies on.
    /// </summary>
    static readonly XmlNamespaceManager namespaceManager;
    private const string ScriptFileXPath = "/wow:Ui/wow:Script[@file]";
    private const string IncludeFileXPath = "/wow:Ui/wow:Include[@file]";
    private const string FileReferencesXPath = ScriptFileXPath + " | " + IncludeFileXPath;
    private const string InlineScriptXPath = "/wow:Ui/wow:Script[not(@file)]";
    private const string NamedElementXPath = "/wow:Ui//*[@name]";
    private const string ScriptsXPath = "/wow:Ui//wow:Scripts/*";

    static UiXmlParser()
    {
        namespaceManager = new XmlNamespaceManager(new NameTable());
        namespaceManager.AddNamespace("wow", "http://www.blizzard.com/wow/ui/");
    }

    internal override BlockNode LoadDocument(string uri, FileProvider fileProvider)
    {
        var textReader = fileProvider.GetReader(uri);
        if (textReader == null) return null;

        // The outer node collects declarations and parsed programs; the inner node, reached
        // through GetRoot, receives script from referenced files and inline code.
        BlockNode chunk = new BlockNode(new BlockNode());
        try
        {
            // Line info is kept so declarations and programs can record source positions; an XML
            // error propagates to the caller after the reader is closed.
            var xml = XDocument.Load(XmlReader.Create(textReader), LoadOptions.SetLineInfo);
            string xmlBasePath = null;
            foreach (var element in xml.XPathSelectElements(FileReferencesXPath, namespaceManager))
            {
                var file = element.Attribute("file");
                if (file != null)
                {
                    var filePath = file.Value;
                    if (xmlBasePath == null) xmlBasePath = Path.GetDirectoryName(uri);
                    var path = Path.Combine(xmlBasePath, filePath);
                    GetCallback()(chunk.GetRoot() as BlockNode, path);
                }
            }
            ConcatenateDeclaration(uri, chunk, xml);
            LuaModelBuilder builder = null;
            // The same builder variable is passed by reference through both calls, so whatever
            // Parse stores in it is reused for the Scripts pass.
            ConcatenateProgram(chunk, xml, InlineScriptXPath, ref builder); // Script
            ConcatenateProgram(chunk, xml, ScriptsXPath, ref builder); // Scripts
        }
        finally
        {
            textReader.Close();
        }

        return chunk;
    }

    private static void ConcatenateDeclaration(string sourceUri, BlockNode chunk, XDocument xml)
    {
        List<Declaration> declarations = null;
        foreach (var element in xml.XPathSelectElements(NamedElementXPath, namespaceManager))
        {
            if (declarations == null) declarations = new List<Declaration>();
            var info = element as IXmlLineInfo;
            var name = element.Attribute("name");
            var virt = element.Attribute("virtual");
            declarations.Add(new Table
            {
                Location = new SourceSpan(info.LineNumber, info.LinePosition),
                Name = name == null ? null : name.Value,
                Prototype = element.Name.LocalName,
                Virtual = virt != null && virt.Value == "true",
                SourceUri = sourceUri
            });
        }
        chunk.AddRange(declarations);
    }

    private static void ConcatenateProgram(BlockNode chunk, XDocument xml, string xpath, ref LuaModelBuilder builder)
    {
        var elements = xml.XPathSelectElements(xpath, namespaceManager);
        char[] buffer = null;
        foreach (var element in elements)
        {
            // Value joins all descendant text, so code split across several text or CDATA nodes is
            // parsed as one program.
            var code = element.Value;
            var count = code.Length;
            // One buffer is reused for every element and released after the loop; only the first
            // count characters are passed to Parse.
            FileAs.EnsureBuffer(count, ref buffer);
            code.CopyTo(0, buffer, 0, count);
            // An exception while parsing or attaching skips only this element.
            try
            {
                var programBlock = LuaModelBuilder.Parse(ref builder, buffer, 0, count);
                // A null result leaves chunk untouched.
                if (programBlock == null) continue;
                (chunk.GetRoot() as BlockNode).ConcatenateScript(programBlock.GetRoot());
                programBlock.AttachTo(chunk);
                var start = element as IXmlLineInfo;
                // The span ends where the following sibling starts, or the parent's following
                // sibling when this element is last; with neither, SetLocation is not called.
                var next = (element.NextNode
                    ?? (element.Parent == null ? null : element.Parent.NextNode)) as IXmlLineInfo;
                if (next != null)
                    programBlock.SetLocation(new SourceSpan(start.LineNumber, start.LinePosition, next.LineNumber, next.LinePosition));
            }
            catch (Exception)
            {
            }
        }
        FileAs.ReleaseBuffer(buffer);
    }
}
