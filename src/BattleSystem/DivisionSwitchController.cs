/*
 * Assigns sprites to the icon images by matching index, so the sprite list needs at least as many
 * entries as icons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BattleSystem
{
	public class DivisionSwitchController : MonoBehaviour
	{
		public List<Image> icons;

		void Start()
		{

		}

		void Update()
		{

		}

		public void SetIconImage(List<Sprite> ic)
		{
			for (int i = 0; i < icons.Count; i++) icons[i].sprite = ic[i];
		}
	}
}
