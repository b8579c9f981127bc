using System;
using System.Collections.Generic;
using System.Linq;

namespace Lua.LanguageService
{
    /// <summary>
    /// Node is element of Lua AST
    /// </summary>
    class SyntaxNode: IEnumerable<SyntaxNode>
    {
        #region Fields

        /// <summary>
        /// Span is fixed at construction and may be null; the lookups that read it check for null
        /// before testing containment.
        /// </summary>
        internal readonly SourceSpan Span;
        internal IBlockOwner Owner;
        internal SyntaxNode NextSibling;
        private SyntaxNode lastAppended;

        #endregion

        #region Constructor

        internal SyntaxNode(SourceSpan span)
        {
            Span = span;
        }

        internal SyntaxNode(SourceSpan start, SourceSpan end)
        {
            Span = SourceSpan.SpanFromTo(start, end);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the source span of the node
        /// </summary>
        internal SourceSpan GetSpan()
        {
            return Span;
        }

        /// <summary>
        /// Returns the owning block of the node
        /// </summary>
        internal virtual IBlockOwner GetOwner()
        {
            return Owner;
        }

        /// <summary>
        /// Returns the span of the owning block
        /// </summary>
        internal virtual SourceSpan GetOwnerSpan()
        {
            // Goes through the virtual GetOwner, so subclasses such as UnaryExpression that take
            // the owner from their operand are honoured here.
            var parent = GetOwner();
            // No owning block means no block span; callers must handle null.
            if (parent == null)
                return null;

            return SourceSpan.Normalize(parent.GetSpan());
        }

        #endregion

        #region Functions

        /// <summary>
        /// Adds the children nodes to the list
        /// </summary>
        /// <returns></returns>
        internal virtual bool AddChildren(List<SyntaxNode> children)
        {
            return false;
        }

        /// <summary>
        /// Returns childen nodes
        /// </summary>
        /// <returns></returns>
        internal virtual IEnumerable<SyntaxNode> GetChildren()
        {
            return Enumerable.Empty<SyntaxNode>();
        }

        /// <summary>
        /// Finds a child node which contains the source code position
        /// </summary>
        /// <param name="line">Line of the position</param>
        /// <param name="col">Column of the position</param>
        /// <returns></returns>
        /// <remarks>If no child contains the position the current node is returned when it contains it, otherwise null</remarks>
        internal SyntaxNode FindNodeAt(int line, int col)
        {
            // Children are tried in order and the first whose span contains the position wins, so
            // with overlapping spans an earlier child takes precedence.
            foreach (var node in GetChildren())
            {
                var span = node.Span;
                // Recurses into the matching child, which may itself return null if its own span
                // rejects the position; a null from that child is returned without trying later
                // children or this node.
                if (span != null && span.Contains(line, col) == true)
                    return node.FindNodeAt(line, col);
            }

            // Reached only when no child contains the position, so the result is the innermost
            // node containing it, or null when this node does not either.
            if (Span != null && Span.Contains(line, col) == true)
                return this;

            return null;
        }

        /// <summary>
        /// Concatunates two node lists
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        internal static SyntaxNode Append(SyntaxNode left, SyntaxNode right)
        {
            // Null on either side yields the other argument unchanged, so an empty list is
            // represented by null and Append(null, null) returns null.
            if (left == null)
                return right;
            if (right == null)
                return left;

            // lastAppended caches the tail of the most recent append, so repeated appends onto the
            // same head resume the walk there instead of rescanning the whole chain from the head.
            var lastOfLeft = left.lastAppended ?? left;
            // Still walk forward because the cached node may have gained siblings of its own, for
            // example when a chain rather than a single node was appended last.
            while (lastOfLeft.NextSibling != null)
                lastOfLeft = lastOfLeft.NextSibling;

            // Only the head's cache is updated; appending onto a node in the middle of a chain
            // caches on that node and leaves the real head's cache pointing at an earlier tail.
            lastOfLeft.NextSibling = left.lastAppended = right;

            // The head is returned so callers can chain appends; right keeps its own siblings, so
            // the whole right chain is spliced in.
            return left;
        }

        #endregion

        #region IEnumerable<Node> Members

        /// <summary>
        /// Enumerates this node followed by its sibling chain, not its children; children come from
        /// GetChildren.
        /// </summary>
        public IEnumerator<SyntaxNode> GetEnumerator()
        {
            var next = this;

            while (next != null)
            {
                yield return next;
                next = next.NextSibling;
            }
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override string ToString()
        {
            return GetType().Name;
        }

        #endregion
    }

    /// <summary>
    /// The expression with a single operand
    /// </summary>
    class UnaryExpression: SyntaxNode
    {
        #region Fields

        protected Operand Operand;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="UnaryExpression"/> class.
        /// </summary>
        /// <param name="span">The node's span</param>
        public UnaryExpression(SourceSpan span)
            : base(span)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the operand of the node.
        /// </summary>
        internal Operand GetOperand()
        {
            return Operand;
        }

        /// <summary>
        /// Sets the operand of the node.
        /// </summary>
        internal void SetOperand(Operand value)
        {
            Operand = value;
        }

        /// <summary>
        /// See base.
        /// </summary>
        internal override IBlockOwner GetOwner()
        {
            // The owning block comes from the operand, not from this node's own Owner field, so a
            // unary expression without an operand has no owner.
            if (Operand == null)
                return null;

            return Operand.Owner;
        }

        #endregion

        #region Functions

        /// <summary>
        /// See base.
        /// </summary>
        internal override bool AddChildren(List<SyntaxNode> children)
        {
            if (Operand == null)
                return false;
            // Returns true only when something was added, letting callers tell whether the list
            // changed.
            children.Add(Operand);
            return true;
        }

        /// <summary>
        /// See base.
        /// </summary>
        internal override IEnumerable<SyntaxNode> GetChildren()
        {
            if (Operand != null)
                yield return Operand;
        }

        #endregion
    }

    sealed class BinaryExpression : SyntaxNode
    {
        #region Fields

        string operatorText;
        SyntaxNode left;
        SyntaxNode right;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BinaryExpression"/> class.
        /// </summary>
        /// <param name="span">The node's span</param>
        public BinaryExpression(SourceSpan span)
            : base (span)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the operator.
        /// </summary>
        public string GetOperator()
        {
            return operatorText;
        }

        /// <summary>
        /// Sets the operator.
        /// </summary>
        public void SetOperator(string value)
        {
            operatorText = value;
        }

        /// <summary>
        /// Gets the left expression.
        /// </summary>
        public SyntaxNode GetLeft()
        {
            return left;
        }

        /// <summary>
        /// Sets the left expression.
        /// </summary>
        public void SetLeft(SyntaxNode value)
        {
            left = value;
        }

        /// <summary>
        /// Gets the right expression.
        /// </summary>
        public SyntaxNode GetRight()
        {
            return right;
        }

        /// <summary>
        /// Sets the right expression.
        /// </summary>
        public void SetRight(SyntaxNode value)
        {
            right = value;
        }

        #endregion

        #region Functions

        /// <summary>
        /// See base.
        /// </summary>
        internal override IEnumerable<SyntaxNode> GetChildren()
        {
            // Left is yielded before right, keeping source order for FindNodeAt so the left side
            // wins when spans overlap.
            if (GetLeft() != null)
                yield return GetLeft();
            if (GetRight() != null)
                yield return GetRight();
        }

        public override string ToString()
        {
            return String.Format("BinaryExpression [Operator = '{0}']", GetOperator());
        }

        #endregion

    }
}
