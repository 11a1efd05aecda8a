using System;
using System.Numerics;

namespace LicenseValidation
{
	internal partial class ActivationLicenseProvider
	{
		internal enum SignValue
		{
			Negative = -1,
			Zero = 0,
			Positive = 1
		}

		/// <summary>
		/// BigNumber keeps an unsigned value as little-endian 32-bit words (Words[0] is the lowest);
		/// the arithmetic itself is handed on to System.Numerics.BigInteger.
		/// </summary>
		internal partial class BigNumber
		{
			internal static BigInteger ToInteger(uint[] words, uint offset, uint count)
			{
				// One extra zero byte keeps the value positive.
				byte[] bytes = new byte[count * 4 + 1];
				for (uint index = 0; index < count; index++)
				{
					uint word = words[offset + index];
					bytes[index * 4] = (byte)word;
					bytes[index * 4 + 1] = (byte)(word >> 8);
					bytes[index * 4 + 2] = (byte)(word >> 16);
					bytes[index * 4 + 3] = (byte)(word >> 24);
				}
				return new BigInteger(bytes);
			}

			/// <summary>
			/// Writes a non-negative value into words from offset on, lowest word first; the words
			/// above the value up to the end of the array are cleared.
			/// </summary>
			internal static void ToWords(BigInteger value, uint[] words, uint offset)
			{
				byte[] bytes = value.ToByteArray();
				for (uint index = offset; index < words.Length; index++)
				{
					words[index] = 0;
				}
				for (int index = 0; index < bytes.Length; index++)
				{
					if (bytes[index] != 0)
					{
						words[offset + index / 4] |= (uint)bytes[index] << (8 * (index % 4));
					}
				}
			}

			internal BigInteger ToInteger()
			{
				return ToInteger(Words, 0, WordCount);
			}

			internal static BigNumber FromInteger(BigInteger value)
			{
				if (value.Sign < 0)
				{
					throw new ArithmeticException();
				}
				BigNumber result = new BigNumber(SignValue.Positive, (uint)(value.ToByteArray().Length + 3) / 4);
				ToWords(value, result.Words, 0);
				result.Normalize();
				return result;
			}

			/// <summary>
			/// Drops leading zero words; a zero value keeps one word.
			/// </summary>
			internal void Normalize()
			{
				while (WordCount > 1 && Words[WordCount - 1] == 0)
				{
					WordCount--;
				}
			}

			/// <summary>
			/// The value as big-endian bytes without leading zeros; zero gives one zero byte.
			/// </summary>
			public byte[] GetBytes()
			{
				byte[] bytes = ToInteger().ToByteArray();
				int length = bytes.Length;
				while (length > 1 && bytes[length - 1] == 0)
				{
					length--;
				}
				byte[] result = new byte[length];
				for (int index = 0; index < length; index++)
				{
					result[index] = bytes[length - 1 - index];
				}
				return result;
			}

			public BigNumber ModPow(BigNumber exponent, BigNumber modulus)
			{
				return FromInteger(BigInteger.ModPow(ToInteger(), exponent.ToInteger(), modulus.ToInteger()));
			}

			public static bool operator ==(BigNumber e, uint i)
			{
				return e.ToInteger() == i;
			}

			public static bool operator !=(BigNumber e, uint i)
			{
				return e.ToInteger() != i;
			}

			public static bool operator >=(BigNumber e, BigNumber i)
			{
				return BigNumberMath.Compare(e, i) != SignValue.Negative;
			}

			public static bool operator <=(BigNumber e, BigNumber i)
			{
				return BigNumberMath.Compare(e, i) != SignValue.Positive;
			}

			public override bool Equals(object obj)
			{
				BigNumber other = obj as BigNumber;
				return !object.ReferenceEquals(other, null) && BigNumberMath.Compare(this, other) == SignValue.Zero;
			}

			public override int GetHashCode()
			{
				return ToInteger().GetHashCode();
			}
		}

		internal static class BigNumberMath
		{
			internal static BigNumber Add(BigNumber e, BigNumber i)
			{
				return BigNumber.FromInteger(e.ToInteger() + i.ToInteger());
			}

			/// <summary>
			/// e - i; callers make sure that e is the larger.
			/// </summary>
			internal static BigNumber Subtract(BigNumber e, BigNumber i)
			{
				return BigNumber.FromInteger(e.ToInteger() - i.ToInteger());
			}

			internal static SignValue Compare(BigNumber e, BigNumber i)
			{
				return (SignValue)Math.Sign(e.ToInteger().CompareTo(i.ToInteger()));
			}

			internal static uint ModWord(BigNumber e, uint i)
			{
				return (uint)(e.ToInteger() % i);
			}

			internal static BigNumber DivideWord(BigNumber e, uint i)
			{
				return BigNumber.FromInteger(e.ToInteger() / i);
			}

			/// <summary>
			/// Returns the quotient and the remainder, in that order.
			/// </summary>
			internal static BigNumber[] DivMod(BigNumber e, BigNumber i)
			{
				BigInteger remainder;
				BigInteger quotient = BigInteger.DivRem(e.ToInteger(), i.ToInteger(), out remainder);
				return new BigNumber[] { BigNumber.FromInteger(quotient), BigNumber.FromInteger(remainder) };
			}

			/// <summary>
			/// Multiplies xCount words of x (from xOffset) by yCount words of y (from yOffset) and
			/// writes the xCount + yCount product words into destination from destinationOffset.
			/// </summary>
			internal static void Multiply(uint[] x, uint xOffset, uint xCount, uint[] y, uint yOffset, uint yCount, uint[] destination, uint destinationOffset)
			{
				BigInteger product = BigNumber.ToInteger(x, xOffset, xCount) * BigNumber.ToInteger(y, yOffset, yCount);
				BigNumber.ToWords(product, destination, destinationOffset);
			}
		}
	}
}
