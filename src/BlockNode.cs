using System.Collections.Generic;
using FendeZo.Lua.Model;
using Lua.LanguageService;

namespace Lua.LanguageService
{
    /// <summary>
    /// A block that owns syntax nodes and declarations.
    /// </summary>
    internal interface IBlockOwner
    {
        /// <summary>
        /// The block's span in its source.
        /// </summary>
        SourceSpan GetSpan();
    }
}

/// <summary>
/// A scope of a script: its declarations, the blocks nested in it (function bodies and the other
/// block statements) and, for a parsed chunk, its syntax errors.
/// </summary>
internal sealed class BlockNode : IBlockOwner
{
    internal readonly List<Declaration> Declarations = new List<Declaration>();
    internal readonly List<BlockNode> Blocks = new List<BlockNode>();
    internal readonly List<ParseError> Errors;
    internal IBlockOwner Parent;
    internal SourceSpan Location;
    internal string SourceUri;

    internal BlockNode()
    {
        Errors = new List<ParseError>();
    }

    internal BlockNode(IBlockOwner parent) : this()
    {
        AttachTo(parent);
    }

    internal BlockNode(List<ParseError> errors)
    {
        Errors = new List<ParseError>(errors);
    }

    public SourceSpan GetSpan()
    {
        return Location;
    }

    /// <summary>
    /// A null list adds nothing.
    /// </summary>
    internal void AddRange(List<Declaration> declarations)
    {
        if (declarations != null) Declarations.AddRange(declarations);
    }

    /// <summary>
    /// The outermost block above this one, or this one when it has no parent.
    /// </summary>
    internal IBlockOwner GetRoot()
    {
        IBlockOwner top = this;
        BlockNode block;
        while ((block = top as BlockNode) != null && block.Parent != null)
            top = block.Parent;
        return top;
    }

    /// <summary>
    /// Adds another script's declarations, nested blocks and errors to this block.
    /// </summary>
    internal void ConcatenateScript(IBlockOwner script)
    {
        var other = script as BlockNode;
        if (other == null || other == this) return;
        Declarations.AddRange(other.Declarations);
        foreach (var nested in other.Blocks)
        {
            nested.Parent = this;
            Blocks.Add(nested);
        }
        Errors.AddRange(other.Errors);
    }

    /// <summary>
    /// Makes this block a nested block of parent.
    /// </summary>
    internal void AttachTo(IBlockOwner parent)
    {
        Parent = parent;
        var block = parent as BlockNode;
        if (block != null) block.Blocks.Add(this);
    }

    internal void SetLocation(SourceSpan location)
    {
        Location = location;
    }

    internal void SetSourceUri(string uri)
    {
        SourceUri = uri;
    }
}
