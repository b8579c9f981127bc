using System.Collections.Generic;
using System.Linq;
using FendeZo.Lua.Model;

namespace Lua.LanguageService
{
    /// <summary>
    /// A node whose children, in source order, are also what AddChildren hands to the flusher.
    /// </summary>
    abstract class LuaNode : SyntaxNode
    {
        protected LuaNode(SourceSpan span) : base(span)
        {
        }

        internal override bool AddChildren(List<SyntaxNode> children)
        {
            int count = children.Count;
            children.AddRange(GetChildren());
            return children.Count > count;
        }

        protected static IEnumerable<SyntaxNode> Present(params IEnumerable<SyntaxNode>[] parts)
        {
            return parts.Where(p => p != null).SelectMany(p => p).Where(n => n != null);
        }

        /// <summary>
        /// A declaration without a location of its own is placed at the name that declares it.
        /// </summary>
        protected static Declaration Locate(Declaration declaration, SyntaxNode name)
        {
            if (declaration.Location == null) declaration.Location = name.GetSpan();
            return declaration;
        }
    }

    /// <summary>
    /// The operand of a unary operator.
    /// </summary>
    sealed class Operand : LuaNode
    {
        internal readonly SyntaxNode Expression;

        internal Operand(SyntaxNode expression) : base(expression.GetSpan())
        {
            Expression = expression;
        }

        internal override IEnumerable<SyntaxNode> GetChildren()
        {
            yield return Expression;
        }
    }

    sealed class NameNode : LuaNode
    {
        internal readonly string Text;

        internal NameNode(SourceSpan span, string text) : base(span)
        {
            Text = text;
        }

        public override string ToString()
        {
            return Text;
        }
    }

    /// <summary>
    /// Names joined by dots, the last one by a colon for a method: a.b.c or t:Go.
    /// </summary>
    sealed class QualifiedNameNode : LuaNode
    {
        internal readonly List<NameNode> Parts;
        internal readonly bool IsMethod;

        internal QualifiedNameNode(List<NameNode> parts, bool isMethod)
            : base(SourceSpan.SpanFromTo(parts[0].GetSpan(), parts[parts.Count - 1].GetSpan()))
        {
            Parts = parts;
            IsMethod = isMethod;
        }

        internal NameNode GetTail()
        {
            return Parts[Parts.Count - 1];
        }

        internal override IEnumerable<SyntaxNode> GetChildren()
        {
            return Parts;
        }

        public override string ToString()
        {
            var text = string.Join(".", Parts.Take(Parts.Count - 1).Select(p => p.Text));
            return Parts.Count == 1 ? GetTail().Text : text + (IsMethod ? ":" : ".") + GetTail().Text;
        }
    }

    sealed class LiteralNode : LuaNode
    {
        private readonly LuaType type;
        private readonly string text;

        internal LiteralNode(SourceSpan span, LuaType type, string text) : base(span)
        {
            this.type = type;
            this.text = text;
        }

        internal LuaType GetValueType()
        {
            return type;
        }

        /// <summary>
        /// A number as written, a string's value without its quotes.
        /// </summary>
        internal string GetText()
        {
            return text;
        }
    }

    /// <summary>
    /// A unary operator expression: "-", "not" or the length operator "#".
    /// </summary>
    sealed class TypeAnnotation : UnaryExpression
    {
        private readonly string operatorText;

        internal TypeAnnotation(SourceSpan span, string operatorText, SyntaxNode operand) : base(span)
        {
            this.operatorText = operatorText;
            SetOperand(new Operand(operand) { Owner = operand.Owner });
        }

        internal string GetOperator()
        {
            return operatorText;
        }
    }

    sealed class TableConstructor : LuaNode
    {
        /// <summary>
        /// One key a field; null for a positional field.
        /// </summary>
        internal readonly List<SyntaxNode> Keys = new List<SyntaxNode>();
        internal readonly List<SyntaxNode> Values = new List<SyntaxNode>();

        internal TableConstructor(SourceSpan span) : base(span)
        {
        }

        internal override IEnumerable<SyntaxNode> GetChildren()
        {
            for (int i = 0; i < Values.Count; i++)
            {
                if (Keys[i] != null) yield return Keys[i];
                yield return Values[i];
            }
        }

        /// <summary>
        /// A declaration for each field keyed by a name or a string.
        /// </summary>
        internal bool GetFields(List<Declaration> list, bool located)
        {
            int count = list.Count;
            for (int i = 0; i < Values.Count; i++)
            {
                var name = Keys[i] as NameNode;
                var literal = Keys[i] as LiteralNode;
                if (name != null)
                    list.Add(Locate(DeclarationFactory.CreateNode(name.Text, Values[i]), name));
                else if (literal != null && literal.GetValueType() == LuaType.String)
                    list.Add(Locate(DeclarationFactory.CreateNode(literal.GetText(), Values[i]), literal));
            }
            return list.Count > count;
        }
    }

    /// <summary>
    /// The names a function or a for loop declares in its own block.
    /// </summary>
    sealed class ParameterListNode : LuaNode
    {
        internal readonly List<NameNode> Names;
        internal readonly bool IsVararg;

        internal ParameterListNode(SourceSpan span, List<NameNode> names, bool isVararg) : base(span)
        {
            Names = names;
            IsVararg = isVararg;
        }

        internal override IEnumerable<SyntaxNode> GetChildren()
        {
            return Names;
        }

        internal bool GetDeclarations(List<Declaration> list, bool located)
        {
            foreach (var name in Names)
                list.Add(Locate(DeclarationFactory.Create<Parameter>(name.Text), name));
            if (IsVararg)
                list.Add(Locate(DeclarationFactory.Create<Parameter>("..."), this));
            return Names.Count > 0 || IsVararg;
        }
    }

    /// <summary>
    /// The statements of a nested block; its Owner is that block.
    /// </summary>
    sealed class BodyNode : LuaNode
    {
        internal readonly SyntaxNode Statements;

        internal BodyNode(SourceSpan span, SyntaxNode statements, BlockNode block) : base(span)
        {
            Statements = statements;
            Owner = block;
            block.SetLocation(span);
        }

        internal override IEnumerable<SyntaxNode> GetChildren()
        {
            return Statements ?? Enumerable.Empty<SyntaxNode>();
        }
    }

    /// <summary>
    /// A function body; with a name it is a function statement, "function a.b:c() end".
    /// </summary>
    sealed class FunctionExpression : LuaNode
    {
        internal readonly QualifiedNameNode Name;
        internal readonly ParameterListNode Parameters;
        internal readonly BodyNode Body;

        internal FunctionExpression(SourceSpan span, QualifiedNameNode name, ParameterListNode parameters, BodyNode body) : base(span)
        {
            Name = name;
            Parameters = parameters;
            Body = body;
        }

        internal override IEnumerable<SyntaxNode> GetChildren()
        {
            return Present(new SyntaxNode[] { Name, Parameters, Body });
        }

        /// <summary>
        /// For the owning block, the function statement's own declaration; otherwise the
        /// parameters.
        /// </summary>
        internal bool GetDeclarations(List<Declaration> list, bool forBlock)
        {
            if (!forBlock)
                return Parameters.GetDeclarations(list, false);
            if (Name == null)
                return false;
            list.Add(DeclarationFactory.CreateQualified(Name, this));
            return true;
        }
    }

    /// <summary>
    /// prefix[key], or prefix.name where the prefix is not a plain name.
    /// </summary>
    sealed class IndexExpression : LuaNode
    {
        internal readonly SyntaxNode Target;
        internal readonly SyntaxNode Key;

        internal IndexExpression(SourceSpan span, SyntaxNode target, SyntaxNode key) : base(span)
        {
            Target = target;
            Key = key;
        }

        internal override IEnumerable<SyntaxNode> GetChildren()
        {
            return Present(new[] { Target, Key });
        }
    }

    /// <summary>
    /// f(args), or obj:name(args) with Method set.
    /// </summary>
    sealed class CallExpression : LuaNode
    {
        internal readonly SyntaxNode Target;
        internal readonly NameNode Method;
        internal readonly List<SyntaxNode> Arguments;

        internal CallExpression(SourceSpan span, SyntaxNode target, NameNode method, List<SyntaxNode> arguments) : base(span)
        {
            Target = target;
            Method = method;
            Arguments = arguments;
        }

        internal override IEnumerable<SyntaxNode> GetChildren()
        {
            return Present(new SyntaxNode[] { Target, Method }, Arguments);
        }
    }

    sealed class LocalStatement : LuaNode
    {
        internal readonly List<NameNode> Names;
        internal readonly List<SyntaxNode> Values;

        internal LocalStatement(SourceSpan span, List<NameNode> names, List<SyntaxNode> values) : base(span)
        {
            Names = names;
            Values = values;
        }

        internal override IEnumerable<SyntaxNode> GetChildren()
        {
            return Present(Names, Values);
        }

        /// <summary>
        /// Each name with the value it is given, if any.
        /// </summary>
        internal bool GetDeclarations(List<Declaration> list, bool located)
        {
            for (int i = 0; i < Names.Count; i++)
                list.Add(Locate(DeclarationFactory.CreateNode(Names[i].Text, i < Values.Count ? Values[i] : null), Names[i]));
            return Names.Count > 0;
        }
    }

    sealed class AssignmentStatement : LuaNode
    {
        internal readonly List<SyntaxNode> Targets;
        internal readonly List<SyntaxNode> Values;

        internal AssignmentStatement(SourceSpan span, List<SyntaxNode> targets, List<SyntaxNode> values) : base(span)
        {
            Targets = targets;
            Values = values;
        }

        internal override IEnumerable<SyntaxNode> GetChildren()
        {
            return Present(Targets, Values);
        }

        /// <summary>
        /// The first value.
        /// </summary>
        internal SyntaxNode GetRight()
        {
            return Values.Count > 0 ? Values[0] : null;
        }

        /// <summary>
        /// A declaration for each target that is a name or a dotted name, with its value.
        /// </summary>
        internal bool GetDeclarations(List<Declaration> list, bool located)
        {
            int count = list.Count;
            for (int i = 0; i < Targets.Count; i++)
            {
                var value = i < Values.Count ? Values[i] : null;
                var name = Targets[i] as NameNode;
                var qualified = Targets[i] as QualifiedNameNode;
                if (name != null)
                    list.Add(Locate(DeclarationFactory.CreateNode(name.Text, value), name));
                else if (qualified != null)
                    list.Add(Locate(DeclarationFactory.CreateQualified(qualified, value), qualified));
            }
            return list.Count > count;
        }

        /// <summary>
        /// Takes out of list the declaration of the first target when right is the value it is
        /// given; null otherwise.
        /// </summary>
        internal Declaration GetFirstDeclaration(List<Declaration> list, SyntaxNode right)
        {
            if (list.Count == 0 || right == null || Values.IndexOf(right) != 0 || !(Targets[0] is NameNode || Targets[0] is QualifiedNameNode))
                return null;
            var first = list[0];
            list.RemoveAt(0);
            return first;
        }
    }

    /// <summary>
    /// A function call made as a statement.
    /// </summary>
    sealed class ExpressionStatement : LuaNode
    {
        internal readonly SyntaxNode Expression;

        internal ExpressionStatement(SyntaxNode expression) : base(expression.GetSpan())
        {
            Expression = expression;
        }

        internal override IEnumerable<SyntaxNode> GetChildren()
        {
            yield return Expression;
        }

        /// <summary>
        /// A call declares no name; functions passed to it are flushed as nodes of their own.
        /// </summary>
        internal bool GetDeclarations(List<Declaration> list)
        {
            return false;
        }
    }

    /// <summary>
    /// do, while, repeat, if, for, return and break: its keyword, then its expressions, loop names
    /// and bodies in source order.
    /// </summary>
    sealed class ControlStatement : LuaNode
    {
        internal readonly string Keyword;
        internal readonly List<SyntaxNode> Parts;

        internal ControlStatement(SourceSpan span, string keyword, List<SyntaxNode> parts) : base(span)
        {
            Keyword = keyword;
            Parts = parts;
        }

        internal override IEnumerable<SyntaxNode> GetChildren()
        {
            return Parts;
        }

        public override string ToString()
        {
            return "ControlStatement [" + Keyword + "]";
        }
    }
}
