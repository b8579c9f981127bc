using System;
using System.Collections.Generic;
using Declaration = FendeZo.Lua.Model.Declaration;
using Lua.LanguageService;

#pragma warning disable 1591

internal sealed class DiagnosticReporter : ReporterBase
{
  /// <summary>
  /// Increased once for each call to WriteDiagnostic with isInformation false, and never reset
  /// here.
  /// </summary>
  private int error_count;
  private int info_count;

  public int ErrorCount
  {
    get
    {
      return this.error_count;
    }
  }

  public int InfoCount
  {
    get
    {
      return this.info_count;
    }
  }

  public void WriteDiagnostic(string message, int line, int column, int span, bool isInformation)
  {
    if (isInformation)
    {
      // The format is line:column-line:endColumn, where endColumn is column plus span. Information
      // goes to standard output and errors go to standard error.
      Console.WriteLine("{0}:{1}-{0}:{2}: {3}", line, column, column + span, message);
      this.info_count++;
    }
    else
    {
      Console.Error.WriteLine("{0}:{1}-{0}:{2}: {3}", line, column, column + span, message);
      this.error_count++;
    }
  }
}

/// <remarks>Builds the block model of a chunk and collects its declarations</remarks>
internal sealed class LuaModelBuilder : ModelBuilderBase
{
  private List<SyntaxNode> node_pool;
  private List<Declaration> declaration_pool;

  private LuaModelBuilder()
  {
  }

  /// <summary>Create the block node that holds the result</summary>
  internal sealed override IBlockOwner CreateResult()
  {
    return new BlockNode(this.GetAstErrors());
  }

  /// <summary>Parses a chunk/module and collects its declarations</summary>
  internal override bool CollectDeclarations()
  {
    // If the base collection fails, the lists are not touched and the method returns false.
    if (!base.CollectDeclarations())
      return false;
    // The lists are created once and reused across parses. Prepare clears only node_pool, so
    // declaration_pool keeps growing from one parse to the next.
    if (this.node_pool == null)
    {
      this.node_pool = new List<SyntaxNode>(200);
      this.declaration_pool = new List<Declaration>();
    }
    DeclarationFlusher.CollectDeclarations(this.GetSyntaxRoot(), this.node_pool, this.declaration_pool);
    return true;
  }

  /// <summary>Parse a chunk/module and return it</summary>
  internal static BlockNode Parse(ref LuaModelBuilder parser, char[] chars, int index, int size)
  {
    // The ref parameter lets a caller reuse one builder. If null is passed, a new builder is
    // created and returned through the same parameter.
    LuaModelBuilder.Prepare(ref parser, chars, index, size);
    parser.CollectDeclarations();
    // The return value of CollectDeclarations is ignored, so a failed parse still returns the root
    // node.
    return parser.GetRootNode();
  }

  internal static void Prepare(ref LuaModelBuilder parser, char[] chars, int index, int size)
  {
    if (parser == null)
    {
      parser = new LuaModelBuilder();
    }
    else
    {
      // The builder is reset before a new root is set, so nodes from the previous parse are not
      // kept.
      parser.Cleanup();
      if (parser.node_pool != null)
        parser.node_pool.Clear();
    }
    parser.SetRootNode(new BlockNode());
    parser.SetSource(chars, index, size);
  }
}
