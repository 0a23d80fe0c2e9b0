// Replacement for CodeStage.AntiCheat.ObscuredTypes (Anti-Cheat Toolkit): plain holders that behave as the wrapped type.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredInt : IComparable, IComparable<ObscuredInt>, IEquatable<ObscuredInt>, IFormattable
	{
		/// <summary>
		/// Only the plain value is stored. The Anti-Cheat Toolkit keeps it encrypted in memory
		/// under a crypto key and can report tampering. Here the value lies in memory as given and
		/// nothing is ever detected. The same holds for ObscuredFloat and ObscuredBool.
		/// </summary>
		private int value;
		public ObscuredInt(int value) { this.value = value; }
		public static implicit operator ObscuredInt(int v) => new ObscuredInt(v);
		public static implicit operator int(ObscuredInt o) => o.value;
		public static ObscuredInt operator ++(ObscuredInt o) => new ObscuredInt(o.value + 1);
		public static ObscuredInt operator --(ObscuredInt o) => new ObscuredInt(o.value - 1);
		public override string ToString() => value.ToString();
		public string ToString(string format) => value.ToString(format);
		public string ToString(string format, IFormatProvider provider) => value.ToString(format, provider);
		public override bool Equals(object obj) => obj is ObscuredInt o ? o.value == value : obj is int i && i == value;
		public bool Equals(ObscuredInt other) => other.value == value;
		public override int GetHashCode() => value.GetHashCode();
		public int CompareTo(ObscuredInt other) => value.CompareTo(other.value);
		public int CompareTo(object obj) => obj is ObscuredInt o ? value.CompareTo(o.value) : value.CompareTo(obj);
	}

	[Serializable]
	public struct ObscuredFloat : IComparable, IComparable<ObscuredFloat>, IEquatable<ObscuredFloat>, IFormattable
	{
		private float value;
		public ObscuredFloat(float value) { this.value = value; }
		public static implicit operator ObscuredFloat(float v) => new ObscuredFloat(v);
		public static implicit operator float(ObscuredFloat o) => o.value;
		public static ObscuredFloat operator ++(ObscuredFloat o) => new ObscuredFloat(o.value + 1);
		public static ObscuredFloat operator --(ObscuredFloat o) => new ObscuredFloat(o.value - 1);
		public override string ToString() => value.ToString();
		public string ToString(string format) => value.ToString(format);
		public string ToString(string format, IFormatProvider provider) => value.ToString(format, provider);
		public override bool Equals(object obj) => obj is ObscuredFloat o ? o.value.Equals(value) : obj is float f && f.Equals(value);
		public bool Equals(ObscuredFloat other) => other.value.Equals(value);
		public override int GetHashCode() => value.GetHashCode();
		public int CompareTo(ObscuredFloat other) => value.CompareTo(other.value);
		public int CompareTo(object obj) => obj is ObscuredFloat o ? value.CompareTo(o.value) : value.CompareTo(obj);
	}

	[Serializable]
	public struct ObscuredBool : IEquatable<ObscuredBool>, IComparable<ObscuredBool>
	{
		private bool value;
		public ObscuredBool(bool value) { this.value = value; }
		public static implicit operator ObscuredBool(bool v) => new ObscuredBool(v);
		public static implicit operator bool(ObscuredBool o) => o.value;
		public override string ToString() => value.ToString();
		public override bool Equals(object obj) => obj is ObscuredBool o ? o.value == value : obj is bool b && b == value;
		public bool Equals(ObscuredBool other) => other.value == value;
		public override int GetHashCode() => value.GetHashCode();
		public int CompareTo(ObscuredBool other) => value.CompareTo(other.value);
	}

	[Serializable]
	public sealed class ObscuredString : IEquatable<ObscuredString>, IComparable<ObscuredString>
	{
		private readonly string value;
		private ObscuredString(string value) { this.value = value; }
		public static implicit operator ObscuredString(string v) => v == null ? null : new ObscuredString(v);
		public static implicit operator string(ObscuredString o) => o?.value;
		public static bool operator ==(ObscuredString a, ObscuredString b) => a?.value == b?.value;
		public static bool operator !=(ObscuredString a, ObscuredString b) => a?.value != b?.value;
		public int Length => value.Length;
		public override string ToString() => value;
		public override bool Equals(object obj) => obj is ObscuredString o ? o.value == value : obj is string s && s == value;
		public bool Equals(ObscuredString other) => other?.value == value;
		public override int GetHashCode() => value.GetHashCode();
		public int CompareTo(ObscuredString other) => string.CompareOrdinal(value, other?.value);
	}
}
