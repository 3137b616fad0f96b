// Stand-in for Anti-Cheat Toolkit's obscured types: plain values (hiding values in memory is no job here)
// with implicit conversions to and from their plain type, so the plain type's operators apply to them.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt : IComparable<ObscuredInt>
    {
        /// <summary>
        /// No tampering is ever noticed. In Anti-Cheat Toolkit, a running ObscuredCheatingDetector
        /// reports an obscured value that was changed in memory, but nothing here watches the
        /// value.
        /// </summary>
        private int value;
        private ObscuredInt(int v) { value = v; }
        public static implicit operator ObscuredInt(int v) => new ObscuredInt(v);
        public static implicit operator int(ObscuredInt v) => v.value;
        public int CompareTo(ObscuredInt o) => value.CompareTo(o.value);
        public override bool Equals(object o) => o is ObscuredInt x && x.value == value;
        public override int GetHashCode() => value.GetHashCode();
        public override string ToString() => value.ToString();
        public string ToString(string format) => value.ToString(format);
    }

    [Serializable]
    public struct ObscuredLong
    {
        private long value;
        private ObscuredLong(long v) { value = v; }
        public static implicit operator ObscuredLong(long v) => new ObscuredLong(v);
        public static implicit operator long(ObscuredLong v) => v.value;
        public override bool Equals(object o) => o is ObscuredLong x && x.value == value;
        public override int GetHashCode() => value.GetHashCode();
        public override string ToString() => value.ToString();
    }

    [Serializable]
    public struct ObscuredFloat
    {
        private float value;
        private ObscuredFloat(float v) { value = v; }
        public static implicit operator ObscuredFloat(float v) => new ObscuredFloat(v);
        public static implicit operator float(ObscuredFloat v) => v.value;
        public override bool Equals(object o) => o is ObscuredFloat x && x.value.Equals(value);
        public override int GetHashCode() => value.GetHashCode();
        public override string ToString() => value.ToString();
    }

    [Serializable]
    public struct ObscuredBool
    {
        private bool value;
        private ObscuredBool(bool v) { value = v; }
        public static implicit operator ObscuredBool(bool v) => new ObscuredBool(v);
        public static implicit operator bool(ObscuredBool v) => v.value;
        public override bool Equals(object o) => o is ObscuredBool x && x.value == value;
        public override int GetHashCode() => value.GetHashCode();
        public override string ToString() => value.ToString();
    }

    // A class, as in the toolkit: an unset field is null, and null converts to and from a null string.
    [Serializable]
    public sealed class ObscuredString
    {
        private string value;
        private ObscuredString(string v) { value = v; }
        public static implicit operator ObscuredString(string v) => v == null ? null : new ObscuredString(v);
        public static implicit operator string(ObscuredString v) => v?.value;
        public static bool operator ==(ObscuredString a, ObscuredString b) => (string)a == (string)b;
        public static bool operator !=(ObscuredString a, ObscuredString b) => (string)a != (string)b;
        public override bool Equals(object o) => o is ObscuredString x ? x.value == value : o is string s && s == value;
        public override int GetHashCode() => value.GetHashCode();
        public override string ToString() => value;
    }
}
