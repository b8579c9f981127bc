/*
 * Loads a UI XML markup file into a Lua chunk model. Script and Include elements that have a file
 * attribute are passed to the callback as paths relative to the markup file's directory. Every
 * element with a name attribute becomes a Table declaration. The text of Script elements without a
 * file, and then of elements under Scripts, is parsed as Lua and concatenated into the root. One
 * LuaModelBuilder is shared by reference across both script passes, and the reader is closed even
 * when loading throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using FendeZo.Lua.Model;
using FendeZo.Utility;
using Lua.LanguageService;

class UiFileParser : ScriptHandlerBase
{
	#region XPath queries / namespaces

	/// <summary>
	/// Built once in the static constructor; every query below uses the "wow" prefix, so it must be
	/// registered before any query runs.
	/// </summary>
	private static readonly XmlNamespaceManager sm_namespaceManager;
	private const string sm_fileScriptsXPath = "/wow:Ui/wow:Script[@file]";
	private const string sm_fileIncludesXPath = "/wow:Ui/wow:Include[@file]";
	/// <summary>
	/// A single union query visits scripts and includes together in document order.
	/// </summary>
	private const string sm_filesXPath = "/wow:Ui/wow:Script[@file] | /wow:Ui/wow:Include[@file]";
	private const string sm_codeScriptsXPath = "/wow:Ui/wow:Script[not(@file)]";
	private const string sm_uiDeclarationsXPath = "/wow:Ui//*[@name]";
	private const string sm_inlinedScriptsXPath = "/wow:Ui//wow:Scripts/*";

	static UiFileParser()
	{
		sm_namespaceManager = new XmlNamespaceManager(new NameTable());
		sm_namespaceManager.AddNamespace("wow", "http://www.blizzard.com/wow/ui/");
	}

	#endregion

	internal override BlockNode LoadDocument(string fileName, FileProvider provider)
	{
		TextReader reader = provider.GetReader(fileName);
		// A missing reader yields null rather than an empty chunk.
		if (reader == null)
			return null;

		BlockNode chunk = new BlockNode(new BlockNode());

		try
		{
			// SetLineInfo is required for the IXmlLineInfo casts below; without it, positions
			// would be zero.
			XDocument document = XDocument.Load(XmlReader.Create(reader), LoadOptions.SetLineInfo);

			string directory = null;

			foreach (XElement element in document.XPathSelectElements(sm_filesXPath, sm_namespaceManager))
			{
				XAttribute attr = element.Attribute("file");
				if (attr == null)
					continue;

				string file = attr.Value;
				if (directory == null)
					directory = Path.GetDirectoryName(fileName);

				// For a markup file in "Addon" with file="Frames.lua", the callback receives
				// "Addon/Frames.lua" together with the root block.
				string childFile = Path.Combine(directory, file);
				GetCallback().Invoke(chunk.GetRoot() as BlockNode, childFile);
			}

			ParseUiDeclarations(fileName, chunk, document);
			LuaModelBuilder builder = null;
			ParseScripts(chunk, document, sm_codeScriptsXPath, ref builder);
			ParseScripts(chunk, document, sm_inlinedScriptsXPath, ref builder);
		}
		finally
		{
			reader.Close();
		}

		return chunk;
	}

	private static void ParseUiDeclarations(string filepath, BlockNode chunk, XDocument document)
	{
		List<Declaration> decls = null;
		foreach (var element in document.XPathSelectElements(sm_uiDeclarationsXPath, sm_namespaceManager))
		{
			if (decls == null)
				decls = new List<Declaration>();

			IXmlLineInfo info = element;
			var name = element.Attribute("name");
			var virt = element.Attribute("virtual");

			Table table = new Table();
			// Only the element's start position is recorded.
			table.Location = new SourceSpan(info.LineNumber, info.LinePosition);
			table.Name = name == null ? null : name.Value;
			table.Prototype = element.Name.LocalName;
			// Virtual is true only for the exact string "true"; values such as "True" or "1" give
			// false.
			table.Virtual = ((virt != null) && (virt.Value == "true"));
			table.SourceUri = filepath;

			decls.Add(table);
		}

		chunk.AddRange(decls);
	}

	private static void ParseScripts(BlockNode intoChunk, XDocument document, string xpath, ref LuaModelBuilder builder)
	{
		var elements = document.XPathSelectElements(xpath, sm_namespaceManager);

		// The character buffer is grown through EnsureBuffer as needed, reused for every element,
		// and released after the loop.
		char[] buffer = null;
		foreach (var element in elements)
		{
			string text = element.Value;
			int count = text.Length;
			FileAs.EnsureBuffer(count, ref buffer);
			text.CopyTo(0, buffer, 0, count);

			// Any exception from parsing or attaching one script is swallowed, so that element is
			// skipped and the rest are still processed.
			try
			{
				// builder is passed by reference, so one parser instance is created lazily and
				// then reused across elements and passes.
				BlockNode chunk = LuaModelBuilder.Parse(ref builder, buffer, 0, count);

				if (chunk == null)
					continue;

				var root = intoChunk.GetRoot() as BlockNode;
				root.ConcatenateScript(chunk.GetRoot());
				chunk.AttachTo(intoChunk);

				IXmlLineInfo start = element;
				// The end position comes from the next sibling, or else from the parent's next
				// sibling. When neither exists, the chunk gets no location.
				IXmlLineInfo end = element.NextNode ?? (element.Parent == null ? null : element.Parent.NextNode);
				if (end != null)
					chunk.SetLocation(new SourceSpan(start.LineNumber, start.LinePosition, end.LineNumber, end.LinePosition));
			}
			catch (Exception)
			{
			}
		}

		FileAs.ReleaseBuffer(buffer);
	}
}
