/*
 * Loads particle effect prefabs through a static, name-keyed cache shared by every instance, and
 * stamps one renderer sorting order on an effect and all its descendants. When the battle particle
 * option is off, CheckEffectCache returns the EmptyEffect resource and leaves the cache alone.
 * GetAllChildren gathers descendants recursively for the sorting pass.
 */
using System.Collections.Generic;
using UnityEngine;
using CoreSystem;

namespace BattleSystem
{
	public class EffectData : MonoBehaviour
	{
		public List<Transform> unit;
		public List<GameObject> effects;
		public List<int> level = new List<int>() { 2, 7, 12, 2, 7, 12, 2, 7, 12, 2, 7, 12 };

		public static List<GameObject> effectCache = new List<GameObject>();

		public static GameObject CheckEffectCache(string fn)
		{
			if (!OptionSaveSet.Save.battleOption.particle)
			{
				return AssetLoad.Resource<GameObject>("EmptyEffect");
			}

			// Unity's object-to-bool conversion treats a null Find result as false, so a miss
			// loads from the Particle folder and caches what was loaded.
			bool ret = (effectCache.Find(a => a.name == fn)) ? true : false;
			Debug.Log("エフェクトキャッシュチェック：" + ret);
			GameObject r;
			if (ret)
			{
				r = effectCache.Find(a => a.name == fn);
			}
			else
			{
				r = AssetLoad.Resource<GameObject>("Particle/" + fn);
				SetEffectCache(r);

			}
			return r;
		}

		private static void SetEffectCache(GameObject obj)
		{
			// Matching by reference keeps the same asset from being added twice.
			bool find = (effectCache.Find(a => a == obj)) ? true : false;
			if (!find) effectCache.Add(obj);
		}

		public static int LevelOrder(int u)
		{
			// Only indices 0 to 5 are valid; any other value throws.
			return new List<int>() { -55, -35, -15, -45, -25, -5 }[u];
		}

		public static int SetSortingOrder(int num, GameObject eff, int standby = -1)
		{
			// A standby of 0 or less falls back to the level order plus one, so num 2 gives -15 +
			// 1 = -14.
			int ord = (standby > 0) ? standby : LevelOrder(num) + 1;

			//systemparの中のrendererを見る事も出来る
			if (eff.GetComponent<ParticleSystem>())
			{
				if (eff.GetComponent<ParticleSystem>().transform.GetComponent<Renderer>())
				{
					//エフェクトは1層下に配置されているが結構上層の位置に設定してるので逆にアップする
					eff.GetComponent<ParticleSystem>().transform.GetComponent<Renderer>().sortingOrder = ord;
				}
			}

			// Descendants get the same order as the root.
			foreach (var e in GetAllChildren.GetAll(eff))
			{
				if (e.GetComponent<ParticleSystem>())
				{
					if (e.GetComponent<ParticleSystem>().transform.GetComponent<Renderer>())
					{
						//エフェクトは1層下に配置されているが結構上層の位置に設定してるので逆にアップする
						e.GetComponent<ParticleSystem>().transform.GetComponent<Renderer>().sortingOrder = ord;

					}
				}
			}

			return ord;
		}
	}

	public static class GetAllChildren
	{
		/// <summary>
		/// 全ての子オブジェクトを取得
		/// </summary>
		/// <param name="obj">親オブジェクト</param>
		/// <returns>親を含む全ての子要素</returns>
		public static List<GameObject> GetAll(this GameObject obj)
		{
			// The list is filled depth-first in hierarchy order, and the object itself is never
			// added.
			List<GameObject> allChildren = new List<GameObject>();

			GetChildren(obj, ref allChildren);

			return allChildren;
		}

		/// <summary>
		/// 子オブジェクトを引数のlistに追加する再帰関数
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="allChildren"></param>
		public static void GetChildren(GameObject obj, ref List<GameObject> allChildren)
		{
			//子要素にTransform持ってない、なら子要素はないので終わり。
			Transform children = obj.GetComponentInChildren<Transform>();
			// GetComponentInChildren checks the object itself first, so children is obj's own
			// Transform and the recursion stops at leaves.
			if (children.childCount == 0)
			{
				return;
			}

			//子要素を引数のlistに追加して、再帰的に追加
			foreach (Transform childTransform in children)
			{
				allChildren.Add(childTransform.gameObject);
				GetChildren(childTransform.gameObject, ref allChildren);
			}

			return;
		}
	}
}
