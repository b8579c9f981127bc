using System.Linq;
using FendeZo.Lua.Model;
using Xunit;

public class LuaModelTests
{
    [Fact]
    public void ParseCollectsDeclarations()
    {
        var code = "local t = {}\nt.x = 1\nfunction t:Go(a, b) local n = #a end\ncount = count or 0\nlocal s = \"hi\"\nlocal cfg = { size = 2, ['name'] = 'x', 3 }\n";
        LuaModelBuilder builder = null;
        LuaModelBuilder.Parse(ref builder, "x = 1".ToCharArray(), 0, 5);
        var root = LuaModelBuilder.Parse(ref builder, code.ToCharArray(), 0, code.Length);
        Assert.Empty(root.Errors);
        Assert.Equal(new[] { "t", "x", "Go", "count", "s", "cfg" }, root.Declarations.Select(d => d.Name));
        Assert.IsType<Table>(root.Declarations[0]);
        var go = Assert.IsType<Function>(root.Declarations[2]);
        Assert.Equal("t:Go", go.QualifiedName.ToString());
        Assert.Equal(new[] { "a", "b" }, go.Parameters.Select(p => p.Name));
        var count = Assert.IsType<Variable>(root.Declarations[3]);
        Assert.Equal(LuaType.Number, count.Type);
        Assert.Equal("0", count.Value);
        var s = Assert.IsType<Variable>(root.Declarations[4]);
        Assert.Equal(LuaType.String, s.Type);
        Assert.Equal("hi", s.Value);
        var cfg = Assert.IsType<Table>(root.Declarations[5]);
        Assert.Equal(new[] { "size", "name" }, cfg.Fields.Select(f => f.Name));
        var body = Assert.Single(root.Blocks);
        Assert.Equal(new[] { "a", "b", "n" }, body.Declarations.Select(d => d.Name));
        Assert.Equal(LuaType.Number, ((Variable)body.Declarations[2]).Type);
    }
}
