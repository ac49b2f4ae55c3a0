using System.Linq;

/// <summary>
/// Tag-string tests of the battle. A unit's tribe (and special) is a string of one-character tags,
/// e.g. "男人"; DataSetDef.STR_TRIBE_ALL holds every tag in one string.
/// </summary>
public static class StringNTExtensions {
	/// <summary>True if s contains any of strs ("" entries never match; no entries, false).</summary>
	public static bool NTCompareStr(this string s, params string[] strs) {
		return s != null && strs.Any(t => !string.IsNullOrEmpty(t) && s.Contains(t));
	}

	/// <summary>How many of the characters of s are tags listed in strs, e.g. "男人" in "男女" gives 1.</summary>
	public static int NTCountStr(this string s, params string[] strs) {
		return s == null ? 0 : s.Count(c => strs.Any(t => t != null && t.IndexOf(c) >= 0));
	}
}
