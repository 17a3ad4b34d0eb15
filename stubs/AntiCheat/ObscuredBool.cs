// Stand-in for CodeStage Anti-Cheat's ObscuredBool: a bool kept XOR-ed with a random key beside a plain copy; a read that finds the two apart reports cheating.
using System;
using CodeStage.AntiCheat.Detectors;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredBool : IEquatable<ObscuredBool>
	{
		int currentCryptoKey;
		int hiddenValue;
		bool fakeValue;

		ObscuredBool(bool value)
		{
			currentCryptoKey = ObscuredCheatingDetector.NewCryptoKey();
			hiddenValue = (value ? 1 : 0) ^ currentCryptoKey;
			fakeValue = value;
		}

		bool InternalDecrypt()
		{
			int plain = hiddenValue ^ currentCryptoKey;
			bool value = plain != 0;
			if (plain != 0 && plain != 1 || value != fakeValue)
				ObscuredCheatingDetector.ReportCheating();
			return value;
		}

		public static implicit operator ObscuredBool(bool value)
		{
			return new ObscuredBool(value);
		}

		public static implicit operator bool(ObscuredBool value)
		{
			return value.InternalDecrypt();
		}

		public override bool Equals(object obj)
		{
			if (!(obj is ObscuredBool))
				return false;
			return Equals((ObscuredBool)obj);
		}

		public bool Equals(ObscuredBool obj)
		{
			return InternalDecrypt() == obj.InternalDecrypt();
		}

		public override int GetHashCode()
		{
			return InternalDecrypt().GetHashCode();
		}

		public override string ToString()
		{
			return InternalDecrypt().ToString();
		}
	}
}
