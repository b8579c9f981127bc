/*
 * Turns a name and the syntax node assigned to it into a model Declaration, picking Variable,
 * Table or Function from the node's runtime type. CreateNode first unwraps the Lua default-value
 * idiom so the real right-hand side is classified, and falls back to a plain Variable for anything
 * it does not recognise. ToParameters and the generic Create helpers give other code parameter
 * arrays and named instances without repeating this setup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FendeZo.Lua.Model;
using Lua.LanguageService;

static class DeclarationFactory
{
	private static Parameter[] EmptyParameters = new Parameter[0];

	internal static Parameter[] ToParameters(List<Declaration> list)
	{
		int count;
		// Null and empty input both return the one shared empty array, so callers must not write
		// into the result.
		if (list == null || (count = list.Count) == 0)
			return EmptyParameters;
		else
		{
			Parameter[] array = new Parameter[count];
			list.CopyTo(array, 0);
			return array;
		}
	}

	internal static Declaration CreateQualified(QualifiedNameNode name, SyntaxNode value)
	{
		// The declaration takes the text of the tail node as its Name, and the full qualified node
		// is kept on QualifiedName.
		Declaration decl = CreateNode(name.GetTail().Text, value);
		decl.QualifiedName = name;
		return decl;
	}

	internal static Declaration CreateNode(string name, SyntaxNode value)
	{
		Declaration decl = null;

		var or = value as BinaryExpression;
		if (or != null)
		{
			var left = or.GetLeft() as NameNode;
			string op = or.GetOperator();
			// Unwraps "x = x or default": for "count = count or 0" the left side names the
			// declared "count", so value becomes the literal 0 and a number Variable results. For
			// "a = b or 0" the names differ, the binary expression stays, and a plain Variable
			// results.
			if (left != null && op != null && (op.Length == 2) && string.Equals(op, "or", StringComparison.Ordinal))
			{
				if (string.Equals(left.Text, name, StringComparison.Ordinal))
					value = or.GetRight();
			}
		}

		if (value is LiteralNode)
			decl = CreateVariable(value as LiteralNode);
		else if (value is TableConstructor)
			decl = CreateTable(value as TableConstructor);
		else if (value is FunctionExpression)
			decl = CreateFunction(value as FunctionExpression);
		else if (value is TypeAnnotation)
			decl = CreateVariable(value as TypeAnnotation);

		if (decl == null)
			decl = new Variable();

		decl.Name = name;

		return decl;
	}

	private static Variable CreateVariable(LiteralNode value)
	{
		Variable variable = new Variable() { Location = value.GetSpan(), Type = value.GetValueType() };
		LuaType type = value.GetValueType();
		// Only string and number literals keep their text as Value; other literal types get a Type
		// but no Value.
		if (type == LuaType.String || type == LuaType.Number)
			variable.Value = value.GetText();

		return variable;
	}

	private static Table CreateTable(TableConstructor value)
	{
		Table table = new Table();
		List<Declaration> fields = new List<Declaration>();
		// Fields are added only when GetFields reports success; otherwise the table stays empty.
		if (value.GetFields(fields, false))
			table.AddRange(fields);

		return table;
	}

	private static Function CreateFunction(FunctionExpression value)
	{
		List<Declaration> pars = new List<Declaration>();
		value.GetDeclarations(pars, false);

		Function function = new Function()
		{
			Location = value.GetSpan(),
			Parameters = ToParameters(pars),
		};

		return function;
	}

	private static Variable CreateVariable(TypeAnnotation value)
	{
		Variable variable = new Variable() { Location = value.GetSpan() };

		// A "#" annotation is typed Number, matching Lua's length operator; any other operator
		// leaves Type unset.
		if (value.GetOperator() == "#")
			variable.Type = LuaType.Number;

		return variable;
	}

	internal static T Create<T>(string name, string summary) where T : Declaration, new()
	{
		T decl = new T();
		decl.Name = name;
		decl.Summary = summary;

		return decl;
	}

	internal static T Create<T>(string name) where T : Declaration, new()
	{
		T decl = new T();
		decl.Name = name;

		return decl;
	}
}
