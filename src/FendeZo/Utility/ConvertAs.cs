/*
 * Reads little-endian integers and zero-terminated byte strings from arrays or raw pointers, packs
 * bytes into a uint, and parses enum names with a fallback. The array readers build values by
 * shifting bytes, so they do not depend on host byte order, while the pointer readers read memory
 * in machine order.
 */
using System;
using System.Runtime;

namespace FendeZo.Utility
{
	public static class ConvertAs
	{
		public const bool IsLittleEndian = true;

		/// <summary>
		/// Packs the low byte of each argument, b0 lowest, e.g. (0x12,0x34,0x56,0x78) gives
		/// 0x78563412.
		/// </summary>
		internal static uint MakeUInt32(uint b0, uint b1, uint b2, uint b3)
		{
			return (b0 & 0xFF) | ((b1 & 0xFF) << 8) | ((b2 & 0xFF) << 16) | ((b3 & 0xFF) << 24);
		}

		public static int Int32(byte[] b, int i)
		{
			// Byte i is the lowest byte, so bytes 00 00 00 80 give int.MinValue because the top
			// shift sets the sign bit.
			return b[i] | (b[i + 1] << 8) | (b[i + 2] << 16) | (b[i + 3] << 24);
		}

		internal static uint ReadUInt32(byte[] b, int i)
		{
			return (uint)(b[i] | (b[i + 1] << 8) | (b[i + 2] << 16) | (b[i + 3] << 24));
		}

		internal static ushort ReadUInt16(byte[] b, int i)
		{
			return (ushort)(b[i] | (b[i + 1] << 8));
		}

		[TargetedPatchingOptOut("Performance critical to inline across NGen image boundaries")]
		internal static unsafe int ReadInt32Ptr(byte* b)
		{
			return *(int*)b;
		}

		[TargetedPatchingOptOut("Performance critical to inline across NGen image boundaries")]
		internal static unsafe uint ReadUInt32Ptr(byte* b)
		{
			return *(uint*)b;
		}

		[TargetedPatchingOptOut("Performance critical to inline across NGen image boundaries")]
		public static unsafe string String(byte[] b, int i)
		{
			fixed (byte* ptr = &b[0])
			{
				int end = i;
				int length = b.Length;
				while (end < length && ptr[end] != 0)
				{
					end++;
				}
				// Reaching the array's end without a zero byte gives null; an empty array already
				// throws when b[0] is pinned.
				if (end >= length)
				{
					return null;
				}
				return new string((sbyte*)ptr, i, end - i);
			}
		}

		[TargetedPatchingOptOut("Performance critical to inline across NGen image boundaries")]
		internal static unsafe string ReadStringPtr(byte* b, int i, int e)
		{
			int end = i;
			// Each byte is read before the bound check, so a zero at e still ends the string,
			// while a nonzero byte there gives null.
			while (b[end] != 0)
			{
				if (end >= e)
				{
					return null;
				}
				end++;
			}
			return new string((sbyte*)b, i, end - i);
		}

		[TargetedPatchingOptOut("Performance critical to inline across NGen image boundaries")]
		public static T AsEnum<T>(string s, T defValue) where T : struct
		{
			T result;
			if (!Enum.TryParse<T>(s, ignoreCase: true, out result))
			{
				return defValue;
			}
			return result;
		}
	}
}
