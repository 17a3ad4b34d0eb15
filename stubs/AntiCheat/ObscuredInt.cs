// Stand-in for CodeStage Anti-Cheat's ObscuredInt: an int kept XOR-ed with a random key beside a plain copy; a read that finds the two apart reports cheating.
using System;
using CodeStage.AntiCheat.Detectors;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	/// <summary>
	/// Unlike ACTk's ObscuredInt, this stub has no GetEncrypted/SetEncrypted and no static
	/// Encrypt/Decrypt, so values go in and out only through the implicit conversions.
	/// </summary>
	[Serializable]
	public struct ObscuredInt : IEquatable<ObscuredInt>, IComparable<ObscuredInt>, IFormattable
	{
		int currentCryptoKey;
		int hiddenValue;
		int fakeValue;

		ObscuredInt(int value)
		{
			currentCryptoKey = ObscuredCheatingDetector.NewCryptoKey();
			hiddenValue = value ^ currentCryptoKey;
			fakeValue = value;
		}

		int InternalDecrypt()
		{
			int value = hiddenValue ^ currentCryptoKey;
			if (value != fakeValue)
				ObscuredCheatingDetector.ReportCheating();
			return value;
		}

		public static implicit operator ObscuredInt(int value)
		{
			return new ObscuredInt(value);
		}

		public static implicit operator int(ObscuredInt value)
		{
			return value.InternalDecrypt();
		}

		public static ObscuredInt operator ++(ObscuredInt input)
		{
			return new ObscuredInt(input.InternalDecrypt() + 1);
		}

		public static ObscuredInt operator --(ObscuredInt input)
		{
			return new ObscuredInt(input.InternalDecrypt() - 1);
		}

		public override bool Equals(object obj)
		{
			if (!(obj is ObscuredInt))
				return false;
			return Equals((ObscuredInt)obj);
		}

		public bool Equals(ObscuredInt obj)
		{
			return InternalDecrypt() == obj.InternalDecrypt();
		}

		public int CompareTo(ObscuredInt other)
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
