/*
 * Turns a range of characters into Lua syntax nodes in one pass. A hand-written lexer feeds a
 * recursive-descent parser that keeps one token of lookahead and uses precedence climbing for
 * binary operators. A caller sets the root block with SetRootNode and the text with SetSource,
 * then calls CollectDeclarations; Cleanup drops those references afterwards. Each node gets the
 * block that is current when it is built, and ParseBody swaps that block in and out around nested
 * bodies. Every lexical or syntax error is first recorded in the errors list, then a SyntaxError
 * unwinds the parse; the loop in ParseChunk catches it, resynchronises with Recover and keeps
 * going.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using FendeZo.Lua.Model;
using Lua.LanguageService;

/// <summary>
/// Parses one Lua 5.1 chunk into syntax nodes owned by blocks, collecting syntax errors as
/// ParseError. After an error the statement is dropped and parsing goes on at the next line that
/// starts a statement, so the declarations before it are kept.
/// </summary>
internal abstract class ModelBuilderBase
{
    // Token kinds: a single-character token is its own character, the others start at 256.
    const int TkEof = 256, TkName = 257, TkNumber = 258, TkString = 259, TkEq = 260, TkNe = 261,
        TkLe = 262, TkGe = 263, TkConcat = 264, TkDots = 265, TkKeyword = 300;

    /// <summary>
    /// A keyword's token kind is TkKeyword plus its index here, so the order fixes the kinds: "and"
    /// is 300 and "while" is 320. Kw and Keyword convert between the two.
    /// </summary>
    static readonly string[] Keywords = { "and", "break", "do", "else", "elseif", "end", "false", "for",
        "function", "if", "in", "local", "nil", "not", "or", "repeat", "return", "then", "true", "until", "while" };

    /// <summary>
    /// Maps the Hash of each keyword to its kind. The lexer still compares the text after a hit,
    /// because different names can share a hash.
    /// </summary>
    static readonly IntHashTable KeywordTable = CreateKeywordTable();

    /// <summary>
    /// Binary operator priorities, left * 16 + right, as Lua 5.1 gives them.
    /// </summary>
    static readonly OffsetShortMap Priorities = new OffsetShortMap(new[] {
        '+', 6 * 16 + 6, '-', 6 * 16 + 6, '*', 7 * 16 + 7, '/', 7 * 16 + 7, '%', 7 * 16 + 7,
        '^', 10 * 16 + 9, TkConcat, 5 * 16 + 4, TkEq, 3 * 16 + 3, TkNe, 3 * 16 + 3, '<', 3 * 16 + 3,
        TkLe, 3 * 16 + 3, '>', 3 * 16 + 3, TkGe, 3 * 16 + 3, Kw("and"), 2 * 16 + 2, Kw("or"), 1 * 16 + 1 });

    /// <summary>
    /// Only '^' has a left priority above 8, so a unary operand takes in '^' but nothing else.
    /// "-x^2" parses as -(x^2), while "-x*y" parses as (-x)*y.
    /// </summary>
    const int UnaryPriority = 8;

    /// <summary>
    /// The lexer first takes a greedy run of number-like characters and only checks it here
    /// afterwards. "1..2" is read as one run and fails, giving "malformed number", while "0x1F",
    /// "3.", ".5" and "2e-3" pass.
    /// </summary>
    static readonly Regex NumberPattern = new Regex(@"^(0[xX][0-9a-fA-F]+|([0-9]+\.?[0-9]*|\.[0-9]+)([eE][+-]?[0-9]+)?)$");

    /// <summary>
    /// Kind is either a character code for one-character tokens or one of the Tk constants. Line
    /// and Column give the first character and EndLine and EndColumn the last. Text is the source
    /// text, except for strings, where it holds the decoded contents.
    /// </summary>
    struct Token
    {
        internal int Kind, Line, Column, EndLine, EndColumn;
        internal string Text;

        internal SourceSpan Span
        {
            get { return new SourceSpan(Line, Column, EndLine, EndColumn); }
        }
    }

    /// <summary>
    /// Used only to unwind out of deeply nested parse calls. The matching ParseError is already in
    /// the errors list when this is created.
    /// </summary>
    sealed class SyntaxError : Exception
    {
        internal SyntaxError(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// position is the index of the next unread character and end is exclusive. line and column
    /// track position as Skip moves it.
    /// </summary>
    private char[] source;
    private int position, end, line, column;
    /// <summary>
    /// current is the token being parsed. next holds a token lexed early by PeekKind, and hasNext
    /// says whether it is filled.
    /// </summary>
    private Token current, next;
    private bool hasNext;
    private BlockNode rootNode;
    /// <summary>
    /// The block that Node assigns as owner to each new node. ParseBody replaces it for the length
    /// of a body, and ParseChunk resets it after an error.
    /// </summary>
    private BlockNode block;
    private SyntaxNode syntaxRoot;
    /// <summary>
    /// Keeps every parse's errors until Cleanup clears the list.
    /// </summary>
    private readonly List<ParseError> errors = new List<ParseError>();

    /// <summary>
    /// Whatever this returns is handed to the root block's ConcatenateScript after each parse.
    /// </summary>
    internal abstract IBlockOwner CreateResult();

    /// <summary>
    /// Parses the source given to SetSource into the root block and adds the result with its
    /// errors; false when there is no source.
    /// </summary>
    internal virtual bool CollectDeclarations()
    {
        // Without a root block or a source nothing is parsed, and the errors and syntax root stay
        // as they were.
        if (source == null || rootNode == null)
            return false;
        syntaxRoot = ParseChunk();
        errors.Sort();
        rootNode.ConcatenateScript(CreateResult());
        return true;
    }

    /// <summary>
    /// The syntax errors of the last parse, by line and column.
    /// </summary>
    internal List<ParseError> GetAstErrors()
    {
        // Returns the live list rather than a copy, so a later Cleanup or parse changes what
        // callers hold.
        return errors;
    }

    internal SyntaxNode GetSyntaxRoot()
    {
        return syntaxRoot;
    }

    /// <summary>
    /// Lexer position and the current block are not reset here. Both SetRootNode and SetSource must
    /// be called again before CollectDeclarations will parse.
    /// </summary>
    internal void Cleanup()
    {
        source = null;
        syntaxRoot = null;
        rootNode = null;
        errors.Clear();
    }

    internal void SetRootNode(BlockNode root)
    {
        rootNode = root;
    }

    internal BlockNode GetRootNode()
    {
        return rootNode;
    }

    /// <summary>
    /// Sets the code to parse: count chars of buffer from index.
    /// </summary>
    internal void SetSource(char[] buffer, int index, int count)
    {
        source = buffer;
        position = index;
        // end is exclusive. SetSource(buf, 10, 5) lexes buf[10] up to buf[14].
        end = index + count;
        line = 1;
        column = 1;
        // Drops any lookahead token left from an earlier source, so the first Advance lexes from
        // the new start.
        hasNext = false;
    }

    #region Statements

    private SyntaxNode ParseChunk()
    {
        // Top-level statements belong to the root block.
        block = rootNode;
        // Loads the first token into current; each parse routine expects current to be the next
        // unconsumed token.
        Advance();
        var start = current.Span;
        SyntaxNode statements = null;
        // ParseStatements stops at any block terminator. At top level a stray 'end', 'else' or
        // 'until' is an error here, and the statements parsed before it stay in the chain.
        while (current.Kind != TkEof)
        {
            try
            {
                ParseStatements(ref statements);
                if (current.Kind != TkEof)
                    throw Error("'<eof>' expected");
            }
            catch (SyntaxError error)
            {
                // An error inside a nested body skips the restore at the end of ParseBody, so
                // block may still point at an inner block.
                block = rootNode;
                Recover(error);
            }
        }
        // The span runs from the first token to the end-of-file token.
        var body = new BodyNode(SourceSpan.SpanFromTo(start, current.Span), statements, rootNode);
        return body;
    }

    /// <summary>
    /// Statements up to the end of the block, appended to the given chain as each is parsed, so
    /// that an error keeps the ones before it.
    /// </summary>
    private void ParseStatements(ref SyntaxNode statements)
    {
        while (!BlockFollows())
        {
            // In Lua 5.1, return and break must close a block, so the loop stops after them and an
            // optional ';'. Any statement after them then fails the enclosing 'end' or end-of-file
            // check.
            bool last = current.Kind == Kw("return") || current.Kind == Kw("break");
            statements = SyntaxNode.Append(statements, ParseStatement());
            Accept(';');
            if (last) break;
        }
    }

    /// <summary>
    /// The span starts at the given position and ends at the current token, which is the terminator
    /// that has not yet been consumed.
    /// </summary>
    private BodyNode ParseBody(SourceSpan start, ParameterListNode names = null)
    {
        var outer = block;
        var own = block = new BlockNode(outer);
        // Parameters and loop variables are owned by the body's block, so they are in scope only
        // inside it.
        if (names != null) names.Owner = own;
        SyntaxNode statements = null;
        ParseStatements(ref statements);
        // Not reached when an exception escapes. ParseChunk puts block back to the root in that
        // case.
        block = outer;
        return new BodyNode(SourceSpan.SpanFromTo(start, current.Span), statements, own);
    }

    private SyntaxNode ParseStatement()
    {
        // The opening token supplies the start of the span and the line that Match cites for an
        // unclosed construct.
        var start = current;
        switch (Keyword(current.Kind))
        {
            case "if":
                {
                    var parts = new List<SyntaxNode>();
                    // Each pass consumes 'if' or 'elseif', so parts alternate condition and body,
                    // with an odd trailing body for else. "if a then x() elseif b then y() else
                    // z() end" gives a, body, b, body, body.
                    do
                    {
                        Advance();
                        parts.Add(ParseExpression());
                        Expect(Kw("then"), "'then'");
                        parts.Add(ParseBody(current.Span));
                    } while (current.Kind == Kw("elseif"));
                    if (Accept(Kw("else")))
                        parts.Add(ParseBody(current.Span));
                    return Control(start, "if", parts, "end");
                }
            case "while":
                {
                    Advance();
                    var condition = ParseExpression();
                    Expect(Kw("do"), "'do'");
                    return Control(start, "while", new List<SyntaxNode> { condition, ParseBody(current.Span) }, "end");
                }
            case "do":
                Advance();
                return Control(start, "do", new List<SyntaxNode> { ParseBody(current.Span) }, "end");
            case "repeat":
                {
                    Advance();
                    // The condition is inside the loop's block, so it sees the loop's locals.
                    var outer = block;
                    var body = ParseBody(current.Span);
                    Match(Kw("until"), "repeat", start);
                    // ParseBody has already restored the outer block. The body's own block is put
                    // back so that names in the condition belong to it.
                    block = (BlockNode)body.Owner;
                    var condition = ParseExpression();
                    block = outer;
                    // The span ends at the condition, because repeat has no closing keyword.
                    return Node(new ControlStatement(SourceSpan.SpanFromTo(start.Span, condition.GetSpan()), "repeat", new List<SyntaxNode> { body, condition }));
                }
            case "for":
                return ParseFor(start);
            case "function":
                {
                    Advance();
                    // Collects "a.b.c" or "a.b:c". "function t.a:m()" gives parts t, a, m with
                    // method set to true.
                    var parts = new List<NameNode> { ParseName() };
                    bool method = false;
                    while (current.Kind == '.' || current.Kind == ':')
                    {
                        method = current.Kind == ':';
                        Advance();
                        parts.Add(ParseName());
                        // Only one method part is allowed. In "function a:b.c()" the name stops at
                        // b, and Expect for '(' then fails on the '.'.
                        if (method) break;
                    }
                    return ParseFunction(start, Node(new QualifiedNameNode(parts, method)));
                }
            case "local":
                {
                    Advance();
                    if (Accept(Kw("function")))
                    {
                        var name = ParseName();
                        // The start token is 'local', so the function's span, and with it the
                        // statement's span, begins at that keyword.
                        var function = ParseFunction(start, null);
                        return Node(new LocalStatement(function.GetSpan(), new List<NameNode> { name }, new List<SyntaxNode> { function }));
                    }
                    var names = new List<NameNode> { ParseName() };
                    while (Accept(','))
                        names.Add(ParseName());
                    var values = Accept('=') ? ParseExpressionList() : new List<SyntaxNode>();
                    // The span ends at the last value, or at the last name when no '=' follows.
                    // "local a, b" ends at b.
                    var last = values.Count > 0 ? values[values.Count - 1] : names[names.Count - 1];
                    return Node(new LocalStatement(SourceSpan.SpanFromTo(start.Span, last.GetSpan()), names, values));
                }
            case "return":
                {
                    Advance();
                    // A bare return has no values when the next token ends a block or is ';'. Its
                    // span is then just the keyword.
                    var values = BlockFollows() || current.Kind == ';' ? new List<SyntaxNode>() : ParseExpressionList();
                    var span = values.Count > 0 ? SourceSpan.SpanFromTo(start.Span, values[values.Count - 1].GetSpan()) : start.Span;
                    return Node(new ControlStatement(span, "return", values));
                }
            case "break":
                Advance();
                return Node(new ControlStatement(start.Span, "break", new List<SyntaxNode>()));
        }
        // Any other statement starts with a primary expression and must turn out to be either an
        // assignment or a call.
        var expression = ParsePrimary();
        if (current.Kind == '=' || current.Kind == ',')
        {
            // Only names, dotted names and index expressions can be assigned to. "f() = 1" reports
            // a syntax error here.
            var targets = new List<SyntaxNode> { CheckTarget(expression) };
            while (Accept(','))
                targets.Add(CheckTarget(ParsePrimary()));
            Expect('=', "'='");
            var values = ParseExpressionList();
            return Node(new AssignmentStatement(SourceSpan.SpanFromTo(expression.GetSpan(), values[values.Count - 1].GetSpan()), targets, values));
        }
        // An expression that is not a call, such as "x" or "a.b", cannot stand as a statement.
        if (!(expression is CallExpression))
            throw Error("syntax error");
        return Node(new ExpressionStatement(expression));
    }

    private SyntaxNode ParseFor(Token start)
    {
        Advance();
        var first = ParseName();
        var parts = new List<SyntaxNode>();
        string keyword;
        ParameterListNode names;
        // A single name followed by '=' is the numeric form. "for i = 1, 10, 2 do" gives parts
        // names, 1, 10, 2, body with the keyword "for".
        if (current.Kind == '=')
        {
            keyword = "for";
            names = new ParameterListNode(first.GetSpan(), new List<NameNode> { first }, false);
            Advance();
            parts.Add(ParseExpression());
            Expect(',', "','");
            parts.Add(ParseExpression());
            if (Accept(','))
                parts.Add(ParseExpression());
        }
        else
        {
            // The generic form. "for k, v in pairs(t) do" gives parts names, pairs(t), body with
            // the keyword "for in".
            keyword = "for in";
            var list = new List<NameNode> { first };
            while (Accept(','))
                list.Add(ParseName());
            names = new ParameterListNode(SourceSpan.SpanFromTo(first.GetSpan(), list[list.Count - 1].GetSpan()), list, false);
            // After a lone name either '=' or 'in' could have followed, so the message names both.
            Expect(Kw("in"), "'=' or 'in'");
            parts.AddRange(ParseExpressionList());
        }
        Expect(Kw("do"), "'do'");
        // The loop variables always come first in parts and the body always comes last.
        parts.Insert(0, names);
        parts.Add(ParseBody(current.Span, names));
        return Control(start, keyword, parts, "end");
    }

    private FunctionExpression ParseFunction(Token start, QualifiedNameNode name)
    {
        // The parameter span runs from '(' to ')'. start may be a 'function' or 'local' token, and
        // it starts the function's span.
        var open = current;
        Expect('(', "'('");
        var names = new List<NameNode>();
        bool vararg = false;
        if (current.Kind != ')')
        {
            do
            {
                // '...' must be the last parameter. After it, Expect for ')' rejects anything
                // else.
                if (Accept(TkDots)) { vararg = true; break; }
                names.Add(ParseName());
            } while (Accept(','));
        }
        var parameters = new ParameterListNode(SourceSpan.SpanFromTo(open.Span, current.Span), names, vararg);
        Expect(')', "')'");
        var body = ParseBody(current.Span, parameters);
        // Captured before Match consumes 'end', so the span ends at the 'end' keyword.
        var close = current;
        Match(Kw("end"), "function", start);
        return Node(new FunctionExpression(SourceSpan.SpanFromTo(start.Span, close.Span), name, parameters, body));
    }

    private SyntaxNode Control(Token start, string keyword, List<SyntaxNode> parts, string closing)
    {
        // The closing token is captured before it is consumed, so that it ends the span. The
        // message names the opening keyword; for the generic loop that is still "for".
        var close = current;
        Match(Kw(closing), Keyword(start.Kind), start);
        return Node(new ControlStatement(SourceSpan.SpanFromTo(start.Span, close.Span), keyword, parts));
    }

    private SyntaxNode CheckTarget(SyntaxNode target)
    {
        if (target is NameNode || target is QualifiedNameNode || target is IndexExpression)
            return target;
        throw Error("syntax error");
    }

    #endregion

    #region Expressions

    private List<SyntaxNode> ParseExpressionList()
    {
        var list = new List<SyntaxNode> { ParseExpression() };
        while (Accept(','))
            list.Add(ParseExpression());
        return list;
    }

    /// <summary>
    /// Precedence climbing: this call consumes only binary operators whose left priority is above
    /// limit, and each right operand is parsed with the operator's right priority as its limit.
    /// </summary>
    private SyntaxNode ParseExpression(int limit = 0)
    {
        SyntaxNode left;
        var start = current;
        if (current.Kind == Kw("not") || current.Kind == '-' || current.Kind == '#')
        {
            Advance();
            var operand = ParseExpression(UnaryPriority);
            // A unary operator is stored as a TypeAnnotation holding the operator text and its
            // operand.
            left = Node(new TypeAnnotation(SourceSpan.SpanFromTo(start.Span, operand.GetSpan()), start.Text, operand));
        }
        else
            left = ParseSimple();
        int priority;
        // For "1 + 2 * 3", after 1 the '+' (6 > 0) parses its right side with limit 6, where '*'
        // (7 > 6) is taken, giving 1 + (2 * 3). For "a ^ b ^ c" the right limit 9 is below '^''s
        // 10, so it groups as a ^ (b ^ c).
        while (Priorities.TryGet(current.Kind, out priority) && priority / 16 > limit)
        {
            var op = current.Text;
            Advance();
            var right = ParseExpression(priority % 16);
            // Owner is set directly here instead of through Node, again to the current block.
            var binary = new BinaryExpression(SourceSpan.SpanFromTo(left.GetSpan(), right.GetSpan())) { Owner = block };
            binary.SetOperator(op);
            binary.SetLeft(left);
            binary.SetRight(right);
            left = binary;
        }
        return left;
    }

    private SyntaxNode ParseSimple()
    {
        var token = current;
        switch (token.Kind)
        {
            case TkNumber:
                Advance();
                // Number and string literals keep the token's Text. For strings that is the
                // decoded contents, without quotes or brackets.
                return Node(new LiteralNode(token.Span, LuaType.Number, token.Text));
            case TkString:
                Advance();
                return Node(new LiteralNode(token.Span, LuaType.String, token.Text));
            case TkDots:
                Advance();
                // A vararg expression becomes a literal of unknown type.
                return Node(new LiteralNode(token.Span, LuaType.Unknown, token.Text));
            case '{':
                return ParseTable();
        }
        switch (Keyword(token.Kind))
        {
            case "nil":
                Advance();
                return Node(new LiteralNode(token.Span, LuaType.Nil, token.Text));
            case "true":
            case "false":
                Advance();
                return Node(new LiteralNode(token.Span, LuaType.Boolean, token.Text));
            case "function":
                Advance();
                // An anonymous function's span starts at its 'function' keyword.
                return ParseFunction(token, null);
        }
        return ParsePrimary();
    }

    /// <summary>
    /// A name, dotted names or a parenthesised expression, then any index, field, call or method
    /// call on it.
    /// </summary>
    private SyntaxNode ParsePrimary()
    {
        SyntaxNode expression;
        // A parenthesised expression yields the inner node itself, so the parentheses do not
        // appear in any span.
        if (current.Kind == '(')
        {
            Advance();
            expression = ParseExpression();
            Expect(')', "')'");
        }
        else if (current.Kind == TkName)
        {
            var parts = new List<NameNode> { ParseName() };
            // A dotted chain of names becomes one QualifiedNameNode. "a.b.c" gives parts a, b, c,
            // while "a.b().c" gives an index of c on a call of a.b.
            while (current.Kind == '.' && PeekKind() == TkName)
            {
                Advance();
                parts.Add(ParseName());
            }
            expression = parts.Count == 1 ? (SyntaxNode)parts[0] : Node(new QualifiedNameNode(parts, false));
        }
        else
            throw Error("unexpected symbol");
        while (true)
        {
            // Each suffix's span starts where the whole primary expression starts.
            var start = expression.GetSpan();
            switch (current.Kind)
            {
                case '.':
                    Advance();
                    var field = ParseName();
                    expression = Node(new IndexExpression(SourceSpan.SpanFromTo(start, field.GetSpan()), expression, field));
                    break;
                case '[':
                    Advance();
                    var key = ParseExpression();
                    var close = current;
                    Expect(']', "']'");
                    expression = Node(new IndexExpression(SourceSpan.SpanFromTo(start, close.Span), expression, key));
                    break;
                case ':':
                    Advance();
                    var method = ParseName();
                    expression = ParseCall(expression, method);
                    break;
                // Lua allows f(...), f{...} and f"..." as calls. The last two take exactly one
                // table or string argument.
                case '(':
                case '{':
                case TkString:
                    expression = ParseCall(expression, null);
                    break;
                default:
                    return expression;
            }
        }
    }

    private SyntaxNode ParseCall(SyntaxNode target, NameNode method)
    {
        var arguments = new List<SyntaxNode>();
        SourceSpan last;
        if (current.Kind == TkString)
        {
            // Captured before ParseSimple moves past the string, so the call's span ends at that
            // argument.
            last = current.Span;
            arguments.Add(ParseSimple());
        }
        else if (current.Kind == '{')
        {
            var table = ParseTable();
            arguments.Add(table);
            last = table.GetSpan();
        }
        else
        {
            Expect('(', "function arguments");
            // Calling with "()" leaves the argument list empty.
            if (current.Kind != ')')
                arguments = ParseExpressionList();
            last = current.Span;
            Expect(')', "')'");
        }
        return Node(new CallExpression(SourceSpan.SpanFromTo(target.GetSpan(), last), target, method, arguments));
    }

    private SyntaxNode ParseTable()
    {
        var open = current;
        Expect('{', "'{'");
        var keys = new List<SyntaxNode>();
        var values = new List<SyntaxNode>();
        // keys and values are parallel lists, with a null key for a positional field. "{1, x = 2,
        // [3] = 4}" gives keys null, x, 3 and values 1, 2, 4.
        while (current.Kind != '}')
        {
            if (current.Kind == '[')
            {
                Advance();
                keys.Add(ParseExpression());
                Expect(']', "']'");
                Expect('=', "'='");
            }
            else if (current.Kind == TkName && PeekKind() == '=')
            {
                keys.Add(ParseName());
                Advance();
            }
            else
                keys.Add(null);
            values.Add(ParseExpression());
            // Fields are separated by ',' or ';' and a trailing separator is allowed. A missing
            // separator ends the loop, so Match then reports the missing '}'.
            if (!Accept(',') && !Accept(';'))
                break;
        }
        var close = current;
        Match('}', "{", open);
        var table = Node(new TableConstructor(SourceSpan.SpanFromTo(open.Span, close.Span)));
        table.Keys.AddRange(keys);
        table.Values.AddRange(values);
        return table;
    }

    private NameNode ParseName()
    {
        var token = current;
        Expect(TkName, "<name>");
        return Node(new NameNode(token.Span, token.Text));
    }

    #endregion

    #region Parser helpers

    private T Node<T>(T node) where T : SyntaxNode
    {
        // A node that already has an owner keeps it, as with the BlockNode given to a body.
        if (node.Owner == null) node.Owner = block;
        return node;
    }

    /// <summary>
    /// True at 'else', 'elseif', 'end', 'until' or end of file. Any other token starts another
    /// statement of the block.
    /// </summary>
    private bool BlockFollows()
    {
        switch (Keyword(current.Kind))
        {
            case "else":
            case "elseif":
            case "end":
            case "until":
                return true;
        }
        return current.Kind == TkEof;
    }

    private bool Accept(int kind)
    {
        if (current.Kind != kind) return false;
        Advance();
        return true;
    }

    private void Expect(int kind, string what)
    {
        if (!Accept(kind))
            throw Error(what + " expected");
    }

    /// <summary>
    /// The closing token of a construct; on another line than its opening, the message says which.
    /// </summary>
    private void Match(int kind, string opening, Token start)
    {
        if (Accept(kind)) return;
        string what = "'" + (kind < 256 ? ((char)kind).ToString() : Keyword(kind)) + "' expected";
        if (start.Line != current.Line)
            what += " (to close '" + opening + "' at line " + start.Line + ")";
        throw Error(what);
    }

    private SyntaxError Error(string message)
    {
        // The reported length is the current token's text length, at least 1. The end-of-file
        // token has no text and gets length 1.
        return LexError(message + " near '" + (current.Kind == TkEof ? "<eof>" : current.Text) + "'", current.Line, current.Column, current.Text == null ? 1 : Math.Max(1, current.Text.Length));
    }

    private SyntaxError LexError(string message, int errorLine, int errorColumn, int length)
    {
        // The error is recorded before anything is thrown, so it stays in the list even though the
        // exception is caught.
        errors.Add(new ParseError(message, errorLine, errorColumn, length, false));
        return new SyntaxError(message);
    }

    /// <summary>
    /// Skips to the first token on a later line that starts a statement.
    /// </summary>
    private void Recover(SyntaxError error)
    {
        int errorLine = errors[errors.Count - 1].GetLine();
        while (true)
        {
            try
            {
                if (current.Kind == TkEof) return;
                // At least one token is always consumed, so the token that caused the error is
                // never parsed again.
                Advance();
                if (current.Line > errorLine && current.Kind == TkEof) return;
                if (current.Line > errorLine && IsStatementStart(current.Kind)) return;
            }
            catch (SyntaxError)
            {
                // A lexical error met while skipping moves the resume point past its own line as
                // well.
                errorLine = errors[errors.Count - 1].GetLine();
            }
        }
    }

    private static bool IsStatementStart(int kind)
    {
        // Only statements that begin with a keyword, other than break, count. A later line
        // starting with a name, such as "x = 1", is skipped as well.
        switch (Keyword(kind))
        {
            case "local":
            case "function":
            case "if":
            case "while":
            case "for":
            case "do":
            case "repeat":
            case "return":
                return true;
        }
        return false;
    }

    static int Kw(string keyword)
    {
        // "do" gives 300 + 2 = 302.
        return TkKeyword + Array.IndexOf(Keywords, keyword);
    }

    static string Keyword(int kind)
    {
        // Any kind outside the keyword range gives null, which matches none of the cases in the
        // keyword switches.
        return kind >= TkKeyword && kind < TkKeyword + Keywords.Length ? Keywords[kind - TkKeyword] : null;
    }

    static IntHashTable CreateKeywordTable()
    {
        var table = new IntHashTable(Keywords.Length);
        for (int i = 0; i < Keywords.Length; i++)
            table.Add(Hash(Keywords[i].ToCharArray(), 0, Keywords[i].Length), TkKeyword + i);
        return table;
    }

    /// <summary>
    /// A non-zero hash of a name, the key of the keyword table.
    /// </summary>
    static int Hash(char[] chars, int start, int length)
    {
        // Starts at 5381 and multiplies by 33 before adding each character; overflow wraps in the
        // default unchecked context. For "do": 5381 * 33 + 100 = 177673, then 177673 * 33 + 111 =
        // 5863320.
        int hash = 5381;
        for (int i = 0; i < length; i++)
            hash = hash * 33 + chars[start + i];
        return hash == 0 ? 1 : hash;
    }

    #endregion

    #region Lexer

    /// <summary>
    /// Lexes the following token at most once and caches it in next, so that Advance can take it
    /// without lexing again. A lexical error in that token is raised here.
    /// </summary>
    private int PeekKind()
    {
        if (!hasNext)
        {
            next = Lex();
            hasNext = true;
        }
        return next.Kind;
    }

    private void Advance()
    {
        if (hasNext)
        {
            current = next;
            hasNext = false;
        }
        else
            current = Lex();
    }

    private char Char(int offset = 0)
    {
        int i = position + offset;
        // Past the end it returns '\0', so lookahead near the end needs no bounds checks of its
        // own.
        return i < end ? source[i] : '\0';
    }

    /// <summary>
    /// Moves past one char, or one line break ("\r\n" and "\n\r" count as one).
    /// </summary>
    private void Skip()
    {
        char c = source[position++];
        if (c == '\n' || c == '\r')
        {
            // A second break character counts as part of the same break only when it differs from
            // the first. "\r\n" is one line, while "\n\n" is two.
            if (position < end && (source[position] == '\n' || source[position] == '\r') && source[position] != c)
                position++;
            line++;
            column = 1;
        }
        else
            column++;
    }

    private Token Lex()
    {
        while (true)
        {
            while (position < end && char.IsWhiteSpace(source[position]))
                Skip();
            if (position >= end)
                return new Token { Kind = TkEof, Line = line, Column = column, EndLine = line, EndColumn = column };
            // A comment is "--" followed by a long bracket, read to its matching close, or
            // otherwise the rest of the line. "--[x" is a line comment because no long bracket
            // follows.
            if (Char() == '-' && Char(1) == '-')
            {
                int commentLine = line, commentColumn = column;
                Skip();
                Skip();
                int level = LongBracketLevel();
                if (level >= 0)
                    ReadLong(level, "comment", commentLine, commentColumn);
                else
                    while (position < end && Char() != '\n' && Char() != '\r')
                        Skip();
                continue;
            }
            break;
        }
        var token = new Token { Line = line, Column = column };
        int start = position;
        char c = Char();
        if (char.IsLetter(c) || c == '_')
        {
            while (position < end && (char.IsLetterOrDigit(Char()) || Char() == '_'))
                Skip();
            int kind;
            token.Text = new string(source, start, position - start);
            // A hash hit alone is not enough, because the text must also equal the keyword. Names
            // may contain any Unicode letter.
            token.Kind = KeywordTable.TryGetValue(Hash(source, start, position - start), out kind) && Keywords[kind - TkKeyword] == token.Text ? kind : TkName;
        }
        else if (char.IsDigit(c) || (c == '.' && char.IsDigit(Char(1))))
        {
            // Takes letters, digits, '.', '_' and a sign right after 'e' or 'E', unless the second
            // character is 'x' or 'X', since in hex 'e' is a digit. "1e-5" is one run, while
            // "0x1e-5" stops before the '-'.
            while (position < end && (char.IsLetterOrDigit(Char()) || Char() == '.' || Char() == '_'
                || ((Char() == '+' || Char() == '-') && (Char(-1) == 'e' || Char(-1) == 'E') && !source[start + 1].Equals('x') && !source[start + 1].Equals('X'))))
                Skip();
            token.Kind = TkNumber;
            token.Text = new string(source, start, position - start);
            // Rejects runs such as "1.2.3" or "12abc" after they are fully consumed, so lexing
            // goes on after them.
            if (!NumberPattern.IsMatch(token.Text))
                throw LexError("malformed number near '" + token.Text + "'", token.Line, token.Column, token.Text.Length);
        }
        else if (c == '"' || c == '\'')
        {
            token.Kind = TkString;
            token.Text = ReadString(c, token);
        }
        else if (c == '[' && LongBracketLevelAhead() >= 0)
        {
            token.Kind = TkString;
            token.Text = ReadLong(LongBracketLevel(), "string", token.Line, token.Column);
        }
        else
        {
            // Longer operators are tried first, so "..." is never read as ".." followed by ".".
            // Math.Min keeps the comparison inside the source near the end.
            string[] operators = { "...", "..", "==", "~=", "<=", ">=" };
            int[] kinds = { TkDots, TkConcat, TkEq, TkNe, TkLe, TkGe };
            token.Kind = c;
            for (int i = 0; i < operators.Length; i++)
            {
                if (string.CompareOrdinal(new string(source, start, Math.Min(operators[i].Length, end - start)), operators[i]) == 0)
                {
                    token.Kind = kinds[i];
                    break;
                }
            }
            // Three characters for "...", one for a plain single character, and two for the other
            // operators.
            int length = token.Kind == TkDots ? 3 : token.Kind == c ? 1 : 2;
            for (int i = 0; i < length; i++)
                Skip();
            token.Text = new string(source, start, length);
            // The character is already consumed when this is raised. A lone '~' fails here, since
            // only "~=" is an operator.
            if (token.Kind == c && "+-*/%^#<>=(){}[];:,.".IndexOf(c) < 0)
                throw LexError("unexpected symbol near '" + c + "'", token.Line, token.Column, 1);
        }
        token.EndLine = line;
        // column already points past the token, so subtracting one gives the column of its last
        // character.
        token.EndColumn = Math.Max(column - 1, 1);
        return token;
    }

    /// <summary>
    /// At "[" followed by "="s and "[", moves past them and gives the count of "="; otherwise
    /// stays and gives -1.
    /// </summary>
    private int LongBracketLevel()
    {
        // "[==[" gives 2 and "[[" gives 0. "[=x" gives -1 and leaves position unchanged.
        int level = LongBracketLevelAhead();
        if (level >= 0)
            for (int i = 0; i < level + 2; i++)
                Skip();
        return level;
    }

    private int LongBracketLevelAhead()
    {
        if (Char() != '[') return -1;
        int level = 0;
        while (Char(1 + level) == '=') level++;
        return Char(1 + level) == '[' ? level : -1;
    }

    /// <summary>
    /// The long string or comment ends only at a closing bracket with the same number of '='. For
    /// "[==[ a ]] b ]==]" the text is " a ]] b ".
    /// </summary>
    private string ReadLong(int level, string what, int startLine, int startColumn)
    {
        // A line break right after the opening bracket is not part of the text.
        if (Char() == '\r' || Char() == '\n') Skip();
        var text = new StringBuilder();
        while (true)
        {
            if (position >= end)
                throw LexError("unfinished long " + what + " near '<eof>'", startLine, startColumn, 1);
            if (Char() == ']')
            {
                int closing = 0;
                while (Char(1 + closing) == '=') closing++;
                if (closing == level && Char(1 + level) == ']')
                {
                    for (int i = 0; i < level + 2; i++) Skip();
                    return text.ToString();
                }
            }
            // Each line break is stored as a single '\n', whichever characters make it up in the
            // source.
            if (Char() == '\r' || Char() == '\n')
                text.Append('\n');
            else
                text.Append(Char());
            Skip();
        }
    }

    private string ReadString(char quote, Token token)
    {
        Skip();
        var text = new StringBuilder();
        // Char() returns '\0' at the end, so the position check keeps the loop running into the
        // unfinished-string error.
        while (Char() != quote || position >= end)
        {
            // An unescaped line break also ends the string as unfinished, as Lua does for quoted
            // strings.
            if (position >= end || Char() == '\n' || Char() == '\r')
                throw LexError("unfinished string near '" + quote + text + "'", token.Line, token.Column, text.Length + 1);
            if (Char() != '\\')
            {
                text.Append(Char());
                Skip();
                continue;
            }
            Skip();
            char c = Char();
            // The index of c here picks the character at the same index in the string of
            // replacements below, so "\n" maps to a line feed and "\\" to a backslash.
            int escape = "abfnrtv\\\"'".IndexOf(c);
            if (escape >= 0)
            {
                text.Append("\a\b\f\n\r\t\v\\\"'"[escape]);
                Skip();
            }
            else if (c == '\n' || c == '\r')
            {
                text.Append('\n');
                Skip();
            }
            else if (char.IsDigit(c))
            {
                // Reads at most three decimal digits. For "\0659" the value is 65, and the '9'
                // stays as an ordinary character.
                int value = 0;
                for (int i = 0; i < 3 && char.IsDigit(Char()); i++)
                {
                    value = value * 10 + (Char() - '0');
                    Skip();
                }
                // "\300" is rejected because a decimal escape must fit in one byte.
                if (value > 255)
                    throw LexError("escape sequence too large near '" + quote + text + "'", token.Line, token.Column, text.Length + 1);
                text.Append((char)value);
            }
            else if (position < end)
            {
                // Lua 5.1 keeps any other escaped character as it is.
                text.Append(c);
                Skip();
            }
        }
        // Consumes the closing quote, so the token ends on it.
        Skip();
        return text.ToString();
    }

    #endregion
}
