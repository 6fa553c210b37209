// Stand-in for the Oyster.IntX library's big integer (the library is not served by any registry
// here), over System.Numerics.BigInteger. Parse reads digits as an unsigned number, with an
// optional leading '-'; ToString writes hexadecimal, so Parse(x.ToString(), 16) gives x back, as
// the EDB key tables rely on.
using System;
using System.Numerics;

namespace Oyster.Math
{
	[Serializable]
	public sealed class IntX : IComparable
	{
		#region MemberVariables
		const string DIGITS = "0123456789ABCDEF";
		readonly BigInteger m_biValue;
		#endregion MemberVariables

		#region Constructors
		private IntX(BigInteger p_biValue)
		{
			m_biValue = p_biValue;
		}
		#endregion Constructors

		#region Operators
		public static implicit operator IntX(int value)
		{
			return new IntX(value);
		}

		public static bool operator >(IntX int1, IntX int2)
		{
			return int1.m_biValue > int2.m_biValue;
		}

		public static bool operator <(IntX int1, IntX int2)
		{
			return int1.m_biValue < int2.m_biValue;
		}

		public static bool operator >=(IntX int1, IntX int2)
		{
			return int1.m_biValue >= int2.m_biValue;
		}

		public static bool operator <=(IntX int1, IntX int2)
		{
			return int1.m_biValue <= int2.m_biValue;
		}
		#endregion Operators

		#region Public_Methods
		/// <summary>
		/// Reads value in the given base (2 to 16), digits either case. A leading digit of 8 or
		/// more does not make a hexadecimal number negative. FormatException on an empty string
		/// or a digit outside the base.
		/// </summary>
		public static IntX Parse(string value, int numberBase)
		{
			bool l_bNegative = value.StartsWith("-");
			string l_strDigits = l_bNegative ? value.Substring(1) : value;
			if (l_strDigits.Length == 0)
				throw new FormatException("IntX: no digits in \"" + value + "\"");
			BigInteger l_biResult = BigInteger.Zero;
			foreach (char l_chDigit in l_strDigits)
			{
				int l_iDigit = DIGITS.IndexOf(char.ToUpperInvariant(l_chDigit));
				if (l_iDigit < 0 || l_iDigit >= numberBase)
					throw new FormatException("IntX: \"" + value + "\" is not a number in base " + numberBase);
				l_biResult = l_biResult * numberBase + l_iDigit;
			}
			return new IntX(l_bNegative ? -l_biResult : l_biResult);
		}

		public int CompareTo(object obj)
		{
			return m_biValue.CompareTo(((IntX)obj).m_biValue);
		}

		public override bool Equals(object obj)
		{
			IntX l_ixOther = obj as IntX;
			return l_ixOther != null && m_biValue == l_ixOther.m_biValue;
		}

		public override int GetHashCode()
		{
			return m_biValue.GetHashCode();
		}

		/// <summary>
		/// Upper-case hexadecimal without leading zeros, '-' before a negative number.
		/// </summary>
		public override string ToString()
		{
			BigInteger l_biMagnitude = BigInteger.Abs(m_biValue);
			string l_strHex = l_biMagnitude.ToString("X").TrimStart('0');
			if (l_strHex.Length == 0)
				l_strHex = "0";
			return m_biValue.Sign < 0 ? "-" + l_strHex : l_strHex;
		}
		#endregion Public_Methods
	}
}
