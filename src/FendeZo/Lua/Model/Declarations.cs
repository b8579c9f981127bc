using Lua.LanguageService;

namespace FendeZo.Lua.Model
{
    internal enum LuaType
    {
        Unknown,
        Nil,
        Boolean,
        Number,
        String,
        Table,
        Function
    }

    /// <summary>
    /// A name that a Lua script or UI form declares.
    /// </summary>
    internal class Declaration
    {
        internal string Name;

        internal string Summary;

        internal SourceSpan Location;

        /// <summary>
        /// The dotted or method name when the declaration was made through one, e.g. t:Go.
        /// </summary>
        internal QualifiedNameNode QualifiedName;

        public override string ToString()
        {
            return GetType().Name + " " + (QualifiedName == null ? Name : QualifiedName.ToString());
        }
    }

    internal class Parameter : Declaration
    {
    }

    internal class Variable : Declaration
    {
        internal LuaType Type;

        internal string Value;
    }

    internal class Function : Declaration
    {
        internal Parameter[] Parameters;
    }

    /// <summary>
    /// A table: fields from its constructor, or a UI element with its element name as Prototype.
    /// </summary>
    internal class Table : Declaration
    {
        internal readonly System.Collections.Generic.List<Declaration> Fields = new System.Collections.Generic.List<Declaration>();

        internal string Prototype;

        internal bool Virtual;

        internal string SourceUri;

        internal void AddRange(System.Collections.Generic.List<Declaration> fields)
        {
            Fields.AddRange(fields);
        }
    }
}
