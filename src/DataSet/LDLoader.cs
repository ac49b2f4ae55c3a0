/*
 * Builds a master table of the caller's list type from a Resources text asset, since JsonUtility
 * needs the rows wrapped in an object's list field.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DataSet
{
	/// <summary>Reads a master table from Resources/&lt;path&gt;.json, which holds {"list":[...]}.</summary>
	public static class LDLoader
	{
		[Serializable]
		class Table<T> { public List<T> list = new List<T>(); }

		public static L Load<L, T>( string path ) where L : List<T>, new()
		{
			var table = new L();
			table.AddRange( JsonUtility.FromJson<Table<T>>( Resources.Load<TextAsset>( path ).text ).list );
			return table;
		}
	}
}
