using System;

/// <summary>
/// The number types of the battle formulas (aliased per file: using DOUBLE = CalcConvert.DOUBLE;).
/// Plain wrappers: a value goes in implicitly, comes out by an explicit cast, and the arithmetic
/// is that of double and float.
/// </summary>
public static class CalcConvert {
	public struct DOUBLE {
		readonly double v;
		public DOUBLE(double v) { this.v = v; }

		public static implicit operator DOUBLE(double v) => new DOUBLE(v);
		public static explicit operator double(DOUBLE d) => d.v;
		// Truncated toward zero, as a cast of the double is.
		public static explicit operator int(DOUBLE d) => (int)d.v;

		public static DOUBLE operator *(DOUBLE a, DOUBLE b) => a.v * b.v;
		public static DOUBLE operator /(DOUBLE a, DOUBLE b) => a.v / b.v;
		public static bool operator <(DOUBLE a, DOUBLE b) => a.v < b.v;
		public static bool operator >(DOUBLE a, DOUBLE b) => a.v > b.v;

		/// <summary>The square root of the value.</summary>
		public double Sqrt => Math.Sqrt(v);
	}

	public struct FLOAT {
		readonly float v;
		public FLOAT(float v) { this.v = v; }

		public static implicit operator FLOAT(float v) => new FLOAT(v);
		public static implicit operator float(FLOAT f) => f.v;

		public static FLOAT operator /(FLOAT a, FLOAT b) => a.v / b.v;
	}
}
