// Stand-in for CodeStage Anti-Cheat's ObscuredFloat: a float kept as its bits XOR-ed with a random key beside a plain copy; a read that finds the two apart reports cheating.
using System;
using CodeStage.AntiCheat.Detectors;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	/// <summary>
	/// Unlike ACTk's ObscuredFloat, this stub has no GetEncrypted/SetEncrypted and no static
	/// Encrypt/Decrypt, so values go in and out only through the implicit conversions.
	/// </summary>
	[Serializable]
	public struct ObscuredFloat : IEquatable<ObscuredFloat>, IComparable<ObscuredFloat>, IFormattable
	{
		int currentCryptoKey;
		int hiddenValue;
		float fakeValue;

		ObscuredFloat(float value)
		{
			currentCryptoKey = ObscuredCheatingDetector.NewCryptoKey();
			hiddenValue = BitConverter.SingleToInt32Bits(value) ^ currentCryptoKey;
			fakeValue = value;
		}

		float InternalDecrypt()
		{
			int bits = hiddenValue ^ currentCryptoKey;
			if (bits != BitConverter.SingleToInt32Bits(fakeValue))
				ObscuredCheatingDetector.ReportCheating();
			return BitConverter.Int32BitsToSingle(bits);
		}

		public static implicit operator ObscuredFloat(float value)
		{
			return new ObscuredFloat(value);
		}

		public static implicit operator float(ObscuredFloat value)
		{
			return value.InternalDecrypt();
		}

		public static ObscuredFloat operator ++(ObscuredFloat input)
		{
			return new ObscuredFloat(input.InternalDecrypt() + 1f);
		}

		public static ObscuredFloat operator --(ObscuredFloat input)
		{
			return new ObscuredFloat(input.InternalDecrypt() - 1f);
		}

		public override bool Equals(object obj)
		{
			if (!(obj is ObscuredFloat))
				return false;
			return Equals((ObscuredFloat)obj);
		}

		public bool Equals(ObscuredFloat obj)
		{
			return InternalDecrypt().Equals(obj.InternalDecrypt());
		}

		public int CompareTo(ObscuredFloat other)
		{
			return InternalDecrypt().CompareTo(other.InternalDecrypt());
		}

		public override int GetHashCode()
		{
			return InternalDecrypt().GetHashCode();
		}

		public override string ToString()
		{
			return InternalDecrypt().ToString();
		}

		public string ToString(string format)
		{
			return InternalDecrypt().ToString(format);
		}

		public string ToString(string format, IFormatProvider provider)
		{
			return InternalDecrypt().ToString(format, provider);
		}
	}
}
