/*
 * Walks a syntax tree depth-first and attaches the declarations that statements produce to block
 * nodes. nodePool is a shared work list of visited nodes. declPool is a scratch list: each
 * converter fills it through GetDeclarations, hands its contents to a block with AddRange, then
 * clears it. Work starts only when the root is owned by a BlockNode.
 */
using System.Collections.Generic;
using System.Xml.XPath;
using FendeZo.Lua.Model;
using FendeZo.Utility;
using Lua.LanguageService;

static class DeclarationFlusher
{
	internal static void CollectDeclarations(SyntaxNode ast, List<SyntaxNode> nodePool, List<Declaration> declPool)
	{
		if (ast == null || !(ast.Owner is BlockNode))
			return;

		ConvertNodes(ast, nodePool, declPool);
	}

	private static void ConvertNodes(SyntaxNode parent, List<SyntaxNode> nodePool, List<Declaration> declPool)
	{
		// i marks where this parent's children begin. Recursion appends grandchildren after j, so
		// the loop visits only indices i to j-1.
		int i = nodePool.Count;
		if (!parent.AddChildren(nodePool))
			return;

		for (int j = nodePool.Count; i < j; i++)
		{
			SyntaxNode node = nodePool[i];

			ConvertNodes(node, nodePool, declPool);
			// Entries the recursion left beyond j are dropped once there are more than 2000 of
			// them, which bounds pool growth. With j = 10 and 2011 extra entries, the range from
			// 10 to the end is removed. The loop never reads past j.
			if (nodePool.Count - j > 2000)
				nodePool.RemoveRange(j, nodePool.Count - j);

			// The comparison uses the exact type, so subclasses of these node types are not
			// dispatched.
			var t = node.GetType();
			var nested = node.Owner as BlockNode;
			if (t == typeof(ExpressionStatement))
				ConvertExpressionStatement(nested, node as ExpressionStatement, declPool);
			else if (t == typeof(FunctionExpression))
				ConvertFunctionExpression(nested, node as FunctionExpression, declPool);
			else if (t == typeof(AssignmentStatement))
				ConvertAssignmentStatement(nested, node as AssignmentStatement, declPool);
			else if (t == typeof(LocalStatement))
				ConvertLocalStatement(nested, node as LocalStatement, declPool);
			else if (t == typeof(ParameterListNode))
				ConvertParameterList(nested, node as ParameterListNode, declPool);
		}
	}

	private static void ConvertExpressionStatement(BlockNode nested, ExpressionStatement node, List<Declaration> declPool)
	{
		if (node.GetDeclarations(declPool))
		{
			nested.AddRange(declPool);
			declPool.Clear();
		}
	}

	private static void ConvertFunctionExpression(BlockNode nested, FunctionExpression node, List<Declaration> declPool)
	{
		// Function declarations go to the block returned by GetOwner and are skipped when that is
		// not a BlockNode. The other converters use Owner instead.
		BlockNode parent = node.GetOwner() as BlockNode;
		if (parent == null)
			return;

		if (node.GetDeclarations(declPool, true))
		{
			parent.AddRange(declPool);
			declPool.Clear();
		}
	}

	private static void ConvertAssignmentStatement(BlockNode nested, AssignmentStatement node, List<Declaration> declPool)
	{
		BlockNode parent = node.GetOwner() as BlockNode;

		if (parent != null)
			node.GetDeclarations(declPool, true);

		// The declaration for the right-hand side goes on its own to the nested block, while the
		// pooled declarations go to the owning block.
		Declaration decl = node.GetFirstDeclaration(declPool, node.GetRight());
		if (decl != null)
			nested.AddRange(new List<Declaration>(1) { decl });

		if (declPool.Count == 0)
			return;

		parent.AddRange(declPool);
		declPool.Clear();
	}

	private static void ConvertLocalStatement(BlockNode nested, LocalStatement node, List<Declaration> declPool)
	{
		BlockNode parent = node.GetOwner() as BlockNode;
		if (parent == null)
			return;

		if (node.GetDeclarations(declPool, true))
		{
			parent.AddRange(declPool);
			declPool.Clear();
		}
	}

	private static void ConvertParameterList(BlockNode nested, ParameterListNode node, List<Declaration> declPool)
	{
		if (!node.GetDeclarations(declPool, true))
			return;

		int count = declPool.Count;
		// Every parameter gets the span of the whole parameter list, not its own position.
		for (int i = 0; i < count; i++)
			declPool[i].Location = node.GetSpan();

		nested.AddRange(declPool);
		declPool.Clear();
	}
}
