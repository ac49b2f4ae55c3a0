namespace CoreSystem {
	public static class ObjectExtensions {
		/// <summary>
		/// True for null, and for a Unity object that has been destroyed (as the engine's == null).
		/// </summary>
		public static bool IsNull(this object obj) {
			return obj is UnityEngine.Object o ? !o : obj == null;
		}
	}

	public static class StringExtensions {
		/// <summary>True for null or "".</summary>
		public static bool IsEmpty(this string s) {
			return string.IsNullOrEmpty(s);
		}
	}
}
