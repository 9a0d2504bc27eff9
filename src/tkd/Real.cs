/*
 * Stores a number as an int equal to its value times 65536, so all arithmetic stays in integers
 * and gives the same bits everywhere. protobuf-net serialises only the raw int. Addition and
 * subtraction work on raw directly, multiplication and division go through a long with a shift,
 * and comparisons compare raw values.
 */
using System;
using ProtoBuf;

namespace tkd {
    /// <summary>
    /// Fixed-point number (16.16 in an int), so both sides of a match compute the same world.
    /// </summary>
    [ProtoContract]
    public struct Real : IEquatable<Real>, IComparable<Real> {
        public const int Shift = 16;
        /// <summary>
        /// 65536, the raw value of 1.
        /// </summary>
        public const int OneRaw = 1 << Shift;

        [ProtoMember(1)]
        public int raw;

        public static readonly Real Zero = new Real();
        public static readonly Real One = FromInt(1);

        public static Real FromRaw(int raw) { return new Real { raw = raw }; }
        /// <summary>
        /// Example: FromInt(3) has raw 196608. Values above 32767 overflow the shift.
        /// </summary>
        public static Real FromInt(int value) { return new Real { raw = value << Shift }; }
        /// <summary>numerator / denominator, e.g. Ratio(3, 100) is 0.03.</summary>
        public static Real Ratio(int numerator, int denominator) { return new Real { raw = (int)(((long)numerator << Shift) / denominator) }; }
        /// <summary>For data and tools only; the simulation itself never starts from a float.</summary>
        public static Real FromFloat(float value) { return new Real { raw = (int)Math.Round(value * OneRaw) }; }

        public float ToFloat() { return raw / (float)OneRaw; }

        public static Real operator +(Real a, Real b) { return FromRaw(a.raw + b.raw); }
        public static Real operator -(Real a, Real b) { return FromRaw(a.raw - b.raw); }
        public static Real operator -(Real a) { return FromRaw(-a.raw); }
        /// <summary>
        /// Multiplies in 64 bits, then shifts back. Example: 1.5 * 2 is 98304 * 131072 &gt;&gt; 16
        /// = 196608, which is 3.
        /// </summary>
        public static Real operator *(Real a, Real b) { return FromRaw((int)(((long)a.raw * b.raw) >> Shift)); }
        public static Real operator *(Real a, int b) { return FromRaw(a.raw * b); }
        /// <summary>
        /// The dividend is shifted up first to keep fraction bits. Example: 1 / 2 is (65536
        /// &lt;&lt; 16) / 131072 = 32768, which is 0.5. A zero divisor throws
        /// DivideByZeroException.
        /// </summary>
        public static Real operator /(Real a, Real b) { return FromRaw((int)(((long)a.raw << Shift) / b.raw)); }
        /// <summary>
        /// Divides raw directly, truncating toward zero. Example: FromInt(3) / 2 is raw 98304,
        /// which is 1.5.
        /// </summary>
        public static Real operator /(Real a, int b) { return FromRaw(a.raw / b); }
        public static bool operator <(Real a, Real b) { return a.raw < b.raw; }
        public static bool operator >(Real a, Real b) { return a.raw > b.raw; }
        public static bool operator <=(Real a, Real b) { return a.raw <= b.raw; }
        public static bool operator >=(Real a, Real b) { return a.raw >= b.raw; }
        public static bool operator ==(Real a, Real b) { return a.raw == b.raw; }
        public static bool operator !=(Real a, Real b) { return a.raw != b.raw; }

        public static Real Abs(Real a) { return a.raw < 0 ? -a : a; }
        public static Real Min(Real a, Real b) { return a.raw < b.raw ? a : b; }
        public static Real Max(Real a, Real b) { return a.raw > b.raw ? a : b; }

        public bool Equals(Real other) { return raw == other.raw; }
        public override bool Equals(object obj) { return obj is Real && ((Real)obj).raw == raw; }
        /// <summary>
        /// The raw value is its own hash, which agrees with Equals.
        /// </summary>
        public override int GetHashCode() { return raw; }
        public int CompareTo(Real other) { return raw.CompareTo(other.raw); }
        /// <summary>
        /// Up to three decimals in the invariant culture. Example: Ratio(80, 100) prints "0.8".
        /// </summary>
        public override string ToString() { return ToFloat().ToString("0.###", System.Globalization.CultureInfo.InvariantCulture); }
    }
}
