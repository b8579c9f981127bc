/*
 * Checks the Lua model: LuaModelBuilder.Parse turns source characters into a root with
 * declarations, nested blocks and sorted errors, while Prepare, CollectDeclarations and
 * GetSyntaxRoot expose the syntax tree for position lookups. The builder is passed by reference,
 * created on the first call and reused on later ones. Further tests feed the errors through
 * DiagnosticReporter, run one UI form through both UI parsers, and let TocScanner merge the
 * scripts a table of contents names.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FendeZo.Lua.Model;
using Lua.LanguageService;
using Xunit;

public class LuaModelTests
{
    [Fact]
    public void ParseCollectsDeclarations()
    {
        var code = "local t = {}\nt.x = 1\nfunction t:Go(a, b) local n = #a end\ncount = count or 0\nlocal s = \"hi\"\nlocal cfg = { size = 2, ['name'] = 'x', 3 }\n";
        LuaModelBuilder builder = null;
        // The first call creates the builder and the second reuses it; the root starts with t, so
        // nothing from x = 1 carries over.
        LuaModelBuilder.Parse(ref builder, "x = 1".ToCharArray(), 0, 5);
        var root = LuaModelBuilder.Parse(ref builder, code.ToCharArray(), 0, code.Length);
        Assert.Empty(root.Errors);
        // The field assignment t.x and the global count are declarations too; locals inside the
        // function body are not.
        Assert.Equal(new[] { "t", "x", "Go", "count", "s", "cfg" }, root.Declarations.Select(d => d.Name));
        Assert.IsType<Table>(root.Declarations[0]);
        var go = Assert.IsType<Function>(root.Declarations[2]);
        Assert.Equal("t:Go", go.QualifiedName.ToString());
        Assert.Equal(new[] { "a", "b" }, go.Parameters.Select(p => p.Name));
        var count = Assert.IsType<Variable>(root.Declarations[3]);
        // count is typed Number from the 0 in count or 0, and s keeps its string value without
        // quotes.
        Assert.Equal(LuaType.Number, count.Type);
        Assert.Equal("0", count.Value);
        var s = Assert.IsType<Variable>(root.Declarations[4]);
        Assert.Equal(LuaType.String, s.Type);
        Assert.Equal("hi", s.Value);
        var cfg = Assert.IsType<Table>(root.Declarations[5]);
        // Only keyed fields are listed; the positional 3 is not.
        Assert.Equal(new[] { "size", "name" }, cfg.Fields.Select(f => f.Name));
        var body = Assert.Single(root.Blocks);
        // The function body is the one block: parameters first, then local n, typed Number since #
        // yields a length.
        Assert.Equal(new[] { "a", "b", "n" }, body.Declarations.Select(d => d.Name));
        Assert.Equal(LuaType.Number, ((Variable)body.Declarations[2]).Type);
    }

    static SyntaxNode ParseTree(string code, out LuaModelBuilder builder)
    {
        builder = null;
        // Runs the builder's steps one at a time in this order and returns the syntax tree root
        // rather than the declaration root Parse gives.
        LuaModelBuilder.Prepare(ref builder, code.ToCharArray(), 0, code.Length);
        builder.CollectDeclarations();
        return builder.GetSyntaxRoot();
    }

    [Fact]
    public void FindNodeAtGivesTheInnermostNode()
    {
        LuaModelBuilder builder;
        var root = ParseTree("local t = {}\nfunction t:Go(a) return a + 10 end\n", out builder);
        var name = Assert.IsType<NameNode>(root.FindNodeAt(2, 25));
        Assert.Equal("a", name.Text);
        Assert.Equal("+", Assert.IsType<BinaryExpression>(root.FindNodeAt(2, 27)).GetOperator());
        var literal = Assert.IsType<LiteralNode>(root.FindNodeAt(2, 30));
        Assert.Equal("10", literal.GetText());
        Assert.IsType<TableConstructor>(root.FindNodeAt(1, 11));
        Assert.Equal("t:Go", Assert.IsType<QualifiedNameNode>(root.FindNodeAt(2, 11)).ToString());
        Assert.Null(root.FindNodeAt(9, 1));
    }

    [Fact]
    public void SyntaxErrorsAreReportedSortedAndEarlierDeclarationsKept()
    {
        var code = "local a = 1\nlocal b = = 2\nlocal c = 'open\nif a then\n";
        LuaModelBuilder builder = null;
        var root = LuaModelBuilder.Parse(ref builder, code.ToCharArray(), 0, code.Length);
        // b and c, on and after the first error, are not declared.
        Assert.Equal(new[] { "a" }, root.Declarations.Select(d => d.Name));
        // 2:11 is the second = of local b = = 2, 3:11 the opening quote, and 5:1 the end of input
        // after the last newline, where the if still needs end.
        Assert.Equal(new[] { "2:11", "3:11", "5:1" }, root.Errors.Select(e => e.GetLine() + ":" + e.GetColumn()));
        Assert.Equal("unexpected symbol near '='", root.Errors[0].GetMessage());
        Assert.StartsWith("unfinished string", root.Errors[1].GetMessage());
        Assert.Equal("'end' expected (to close 'if' at line 4) near '<eof>'", root.Errors[2].GetMessage());

        var reporter = new DiagnosticReporter();
        var errors = new StringWriter();
        var saved = System.Console.Error;
        // Console.Error is swapped for a StringWriter and restored in finally, so the reporter's
        // output can be read and later code sees the real stream.
        System.Console.SetError(errors);
        try
        {
            foreach (var error in root.Errors)
                reporter.WriteDiagnostic(error.GetMessage(), error.GetLine(), error.GetColumn(), error.GetLength(), error.IsWarning());
        }
        finally
        {
            System.Console.SetError(saved);
        }
        Assert.Equal(3, reporter.ErrorCount);
        // Each diagnostic is written as start and end positions, then the message; length 1 at
        // 2:11 ends at 2:12.
        Assert.StartsWith("2:11-2:12: unexpected symbol near '='", errors.ToString());
    }

    [Fact]
    public void ParserReadsTheWholeLanguage()
    {
        // Covers leveled long comments, long strings, escapes, hex, exponent and leading-dot
        // numbers, every loop form, if with elseif and else, both table separators, and calls with
        // table and string arguments.
        var code = @"--[==[ long
comment ]==] local s = [[
line]] .. 'a\tb\65' .. ""q\""""
local h, e, f = 0x1F, 1e-3, .5
while h > 0 do h = h - 1 end
repeat local r = 1 until r == 1
for k, v in pairs({}) do break end
if not s then elseif #s >= 2 and s ~= '' or -h <= 2^3 % 1 then else end
do local z = {[1] = 'x'; y = function(...) return ... end, f(1)} end
obj:method{1}.field[2] = f'str'
local function g() return end
";
        LuaModelBuilder builder = null;
        var root = LuaModelBuilder.Parse(ref builder, code.ToCharArray(), 0, code.Length);
        Assert.Empty(root.Errors);
        // Locals inside blocks such as r and z stay out of the root list, and number values keep
        // their source text.
        Assert.Equal(new[] { "s", "h", "e", "f", "g" }, root.Declarations.Select(d => d.Name));
        Assert.Equal(new[] { "0x1F", "1e-3", ".5" }, root.Declarations.Skip(1).Take(3).Select(d => ((Variable)d).Value));
        Assert.Equal(8, root.Blocks.Count);
        // The generic for's block holds its two loop variables.
        Assert.Equal(new[] { "k", "v" }, root.Blocks[2].Declarations.Select(d => d.Name));

        var text = "local q = 'a\\tb\\65\\n'";
        // The same builder parses a second text; the decimal escape \65 becomes A, and \t and \n
        // become tab and newline.
        var literal = LuaModelBuilder.Parse(ref builder, text.ToCharArray(), 0, text.Length);
        Assert.Equal("a\tbA\n", ((Variable)literal.Declarations[0]).Value);
    }

    /// <summary>
    /// Script and Include name files, Frame and Button are elements with virtual flags, and the
    /// inline Script and OnLoad carry Lua code.
    /// </summary>
    const string Form = @"<Ui xmlns=""http://www.blizzard.com/wow/ui/"">
  <Script file=""Main.lua""/>
  <Include file=""sub/Other.xml""/>
  <Frame name=""MainFrame"" virtual=""true"">
    <Frames><Button name=""OkButton"" virtual=""yes""/></Frames>
    <Scripts><OnLoad>local loaded = 1</OnLoad></Scripts>
  </Frame>
  <Script>function Helper(a) end</Script>
</Ui>";

    [Fact]
    public void UiParsersDeclareElementsResolveFilesAndMergeScripts()
    {
        using (var folder = new TestFolder("Form.xml", Form))
        {
            foreach (var parser in new ScriptHandlerBase[] { new UiXmlParser(), new UiFileParser() })
            {
                var found = new List<string>();
                // The callback gathers each referenced file, resolved against the form's folder,
                // in document order.
                parser.SetCallback((block, uri) => found.Add(uri));
                var chunk = parser.LoadDocument(Path.Combine(folder.Path, "Form.xml"), folder.Files);
                Assert.Equal(new[] { Path.Combine(folder.Path, "Main.lua"), Path.Combine(folder.Path, "sub/Other.xml") }, found);
                var tables = chunk.Declarations.Cast<Table>().ToList();
                Assert.Equal(new[] { "MainFrame", "OkButton" }, tables.Select(t => t.Name));
                Assert.Equal(new[] { "Frame", "Button" }, tables.Select(t => t.Prototype));
                // Only virtual="true" counts; yes gives false.
                Assert.Equal(new[] { true, false }, tables.Select(t => t.Virtual));
                // The location is the Frame's start line, 4.
                Assert.Equal(4, tables[0].Location.StartLine());
                Assert.All(tables, t => Assert.Equal(Path.Combine(folder.Path, "Form.xml"), t.SourceUri));
                var root = (BlockNode)chunk.GetRoot();
                // Inline scripts merge into the chunk root, Helper from the last Script ahead of
                // loaded from OnLoad.
                Assert.Equal(new[] { "Helper", "loaded" }, root.Declarations.Select(d => d.Name));
                // A file absent from the folder gives null.
                Assert.Null(parser.LoadDocument("Missing.xml", folder.Files));
            }
        }
    }

    [Fact]
    public void TocScannerMergesTheScriptsItNames()
    {
        var toc = @"<Addon Name=""Demo"">
  <Script Name=""One.lua""/>
  <Script Name=""Gone.lua""/>
  <Script Name=""Bad.lua""/>
  <Form Name=""Form.xml""/>
  <Script Name=""Two.lua"" />
</Addon>";
        // TestFolder takes names and contents in pairs; Gone.lua is not among them.
        using (var folder = new TestFolder("toc.xml", toc, "One.lua", "One = {}", "Bad.lua", "local ok = 1\nlocal x = = 2", "Two.lua", "function Two() end", "Form.xml", Form))
        {
            var block = new TocScanner(folder.Files).FindScripts();
            // Gone.lua is skipped, Bad.lua keeps ok from before its error and adds the one error,
            // and the Form entry adds no declarations.
            Assert.Equal(new[] { "One", "ok", "Two" }, block.Declarations.Select(d => d.Name));
            Assert.Single(block.Errors);
        }
    }
}
