using System.Collections;
using UnityEngine;

namespace CoreSystem {
	/// <summary>
	/// Loads the game's assets. Every asset comes from Resources here; there are no asset bundles,
	/// so the bundle calls mount and unmount nothing.
	/// </summary>
	public static class AssetLoad {
		/// <summary>An asset by its address (e.g. "unitresource@bfs0001:ic0001").</summary>
		public static T Load<T>(string path) where T : Object {
			return Resources.Load<T>(path);
		}

		/// <summary>An asset of the Resources folder (e.g. "Particle/" + name).</summary>
		public static T Resource<T>(string path) where T : Object {
			return Resources.Load<T>(path);
		}

		public static IEnumerator AssetBundleMount(string name) {
			yield break;
		}

		public static void AssetBundleUnMount(string name, bool unloadAll) {
		}

		public static void AssetBundleUnMountContains(string name) {
		}
	}
}
