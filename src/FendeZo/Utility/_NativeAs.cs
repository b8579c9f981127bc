/*
 * Holds Win32 message, style, key and notification constants, P/Invoke declarations for three
 * user32 calls, and helpers that split a message parameter into signed 16-bit words or pack two
 * words back into one. GetPoint and MakeLParam undo each other for coordinates that fit in a
 * short.
 */
using System;
using System.Drawing;
using System.Runtime;
using System.Runtime.InteropServices;

namespace FendeZo.Utility
{
	public static class _NativeAs
	{
		internal const int ZeroFlag = 0;

		internal const int NoneValue = -1;

		public const int NM_CLICK = -2;

		public const int NM_DBLCLK = -3;

		public const int NM_RETURN = -4;

		public const int NM_RCLICK = -5;

		public const int NM_RDBLCLK = -6;

		public const int WM_ERASEBKGND = 20;

		internal const int WmNotify = 78;

		internal const int WmMouseMove = 512;

		public const int WM_LBUTTONDOWN = 513;

		internal const int WmLButtonUp = 514;

		internal const int WmLButtonUpRaw = 514;

		internal const int WmLButtonDblClk = 515;

		public const int WM_MOUSEWHEEL = 522;

		internal const int WmMouseHover = 673;

		public const int WM_USER = 1024;

		internal const int WsClipChildren = 33554432;

		internal const int WsClipSiblings = 67108864;

		internal const int VkLButton = 1;

		public const int VK_LMENU = 164;

		internal const int VkRMenu = 165;

		internal const int Code0 = 0;

		internal const int Code1 = 1;

		internal const int Code2 = 2;

		internal const int Code3 = 3;

		internal const int Code4 = 4;

		internal const int Code5 = 5;

		internal const int Code6A = 6;

		internal const int Code6B = 6;

		internal const string User32Library = "user32.dll";

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		/// <summary>
		/// A negative result, meaning the high bit is set, reports the key as down.
		/// </summary>
		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern short GetKeyState(int virtualKeyCode);

		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern IntPtr GetWindow(IntPtr hWnd, uint uCmd);

		[TargetedPatchingOptOut("Performance critical to inline across NGen image boundaries")]
		public static Point GetPoint(IntPtr value)
		{
			return new Point(LowWord(value), HighWord(value));
		}

		internal static int GetIntValue(IntPtr value)
		{
			// In a 64-bit process only the low 32 bits survive the cast to int.
			return (int)(long)value;
		}

		internal static int LowWord(IntPtr value)
		{
			// The short cast sign-extends the low word, so 0x0004FFFE gives -2, which keeps
			// negative screen coordinates intact.
			return (int)(short)(int)(long)value;
		}

		internal static int HighWord(IntPtr value)
		{
			// The word is masked and then cast to short to restore its sign, so 0xFFFE0003 gives
			// -2.
			return (int)(short)(((int)(long)value >> 16) & 0xFFFF);
		}

		[TargetedPatchingOptOut("Performance critical to inline across NGen image boundaries")]
		public static IntPtr MakeLParam(Point point)
		{
			// Masking X stops its sign bits from overwriting Y, so X -1 with Y 2 gives 0x0002FFFF.
			return (IntPtr)((point.Y << 16) | (point.X & 0xFFFF));
		}

		internal static IntPtr MakeLParamFromInts(int low, int high)
		{
			// low becomes the low word and high the high word, e.g. (3, 4) gives 0x00040003.
			return (IntPtr)((high << 16) | (low & 0xFFFF));
		}
	}
}
