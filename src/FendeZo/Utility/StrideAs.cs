/*
 * Holds a string and a start/end span in it. The scan methods move an index and report whether it
 * landed inside [start, end), and the edit methods rewrite Text while shifting the bounds to
 * follow. CommentStride uses these to put "// " before each line of the span. As a mutable struct,
 * edits made through a copy don't reach the caller's value.
 */
using System;

namespace FendeZo.Utility
{
    public struct StrideAs
    {
        public string Text;
        public int start;
        public int end;

        public StrideAs(string s, int start, int end)
        {
            this.Text = s;
            this.start = start;
            this.end = end;
        }

        public bool ScanLeft(ref int i, string token)
        {
            // LastIndexOf searches backward from i, so a miss sets i to -1, which fails the span
            // test.
            i = Text.LastIndexOf(token, i);
            return i >= start && i < end;
        }

        public bool ScanRight(ref int i, string token)
        {
            i = Text.IndexOf(token, i);
            return i >= start && i < end;
        }

        public bool ScanLeftNL(ref int i)
        {
            // Moves i to the first character of its line, just after the nearest '\n' or '\r' at
            // or before i, or to 0 if there is none; for "ab\ncd" with i=4 the result is 3.
            var nl1 = Text.LastIndexOf('\n', i);
            var nl2 = Text.LastIndexOf('\r', i);
            var nl3 = nl1 > nl2 ? nl1 : nl2;
            i = nl3 < 0 ? 0 : nl3 + 1;
            return i >= start && i < end;
        }

        public bool ScanRightNL(ref int i)
        {
            var nl1 = Text.IndexOf('\n', i);
            var nl2 = Text.IndexOf('\r', i);
            // Takes the earlier of the two line breaks at or after i, and with neither, i becomes
            // -1.
            i = nl1 != -1 && (nl1 < nl2 || nl2 == -1) ? nl1 : nl2;
            return i >= start && i < end;
        }

        public bool IsWS(int i)
        {
            return i >= start && i < end && StringAs.IsWS(Text[i]);
        }

        public bool ScanRightWS(ref int i, char token = '\0')
        {
            while (i < end)
            {
                var c = Text[i];

                // The default token '\0' makes the scan stop only on whitespace unless the text
                // holds '\0'.
                if (StringAs.IsWS(c) || c == token)
                    break;

                ++i;
            }
            return i >= start && i < end;
        }

        public bool ScanRightNLS(ref int i)
        {
            while (i < end)
            {
                if (!StringAs.IsNL(Text[i]))
                    break;

                ++i;
            }
            return i >= start && i < end;
        }

        public bool ScanRightWSS(ref int i)
        {
            while (i < end)
            {
                if (!StringAs.IsWS(Text[i]))
                    break;

                ++i;
            }
            return i >= start && i < end;
        }

        public string GetStride()
        {
            return Text.Substring(start, end - start);
        }

        public void RemoveStride()
        {
            Text = Text.Remove(start, end - start);
            end = start;
        }

        public void Insert(int i, string text)
        {
            var length = text.Length;
            // With start=2 and end=5, Insert(5, "xy") leaves start and makes end 7, so text put in
            // at either bound joins the span, and Insert(1, "xy") moves both bounds by 2.
            if (i < start) start += length;
            if (i <= end) end += length;
            Text = Text.Insert(i, text);
        }

        public void CommentStride()
        {
            var i = 0;
            var n = end - start;
            // Works on the span as its own string so t's end tracks the growing text while
            // prefixes are added.
            var t = new StrideAs(GetStride(), 0, n);
            do
            {
                // Each pass prefixes the line at i, then ScanRightNL finds its break and
                // ScanRightNLS skips the run of breaks, so blank lines get no prefix; "a\nb"
                // becomes "// a\n// b", and a trailing break ends the loop without an empty
                // prefix.
                t.Insert(i, "// ");
            }
            while (t.ScanRightNL(ref i) && t.ScanRightNLS(ref i));

            RemoveStride();
            // Inserting at start grows end by the new length, so the span covers the commented
            // text.
            Insert(start, t.Text);
        }
    }
}
