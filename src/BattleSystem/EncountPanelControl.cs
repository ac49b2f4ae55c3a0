/*
 * Fills the encounter panel that compares the player and enemy sides: summed Atk/Def/Spd/Wis and
 * HP for each side, each enabled division's tactical skill with its check mark, and both sides'
 * flags and dominion names. Init resets the panel position and draws everything through View.
 * EncountUpdata redraws the status, field and tactics during a battle but leaves the flags as they
 * are.
 */
using System.Collections.Generic;
using FLOAT = CalcConvert.FLOAT;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using WizardTool;
using CoreSystem;

namespace BattleSystem
{
	public class EncountPanelControl : MonoBehaviour
	{
		public BattleView view;
		public BattleControl ctrl;
		public BattleCalc calc;
		public FieldPanelControl field;

		public List<Sprite> flagsImageList;
		public List<Image> flags;
		public List<TextMeshProUGUI> tacticalSkillNames;
		public List<Image> tacticalSkillCheckMarks;
		public List<TextMeshProUGUI> statusTexts;
		public List<Image> hp;
		public List<TextMeshProUGUI> hpText;
		public List<TextMeshProUGUI> dominion;


		public void EncountUpdata()
		{
			// Nothing is redrawn outside a battle or while the saved battleData.mode flag is set.
			if (ctrl.isBattling && !UserDataSet.Save.gameData.battleData.mode)
			{
				SetStatus();
				field.EncountFieldUpdate();
				SetTactics();
			}
		}

		public void Init()
		{
			GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
			View();
		}

		public void View()
		{
			SetStatus();
			SetTactics();
			SetFlags(calc.BTL_Player[0].DOMINIONS, calc.BTL_Enemy[0].enemyDivision.dominion);
		}

		void SetTactics()
		{

			for (int i = 0; i < calc.battleDivision.Count; i++)
			{
				// Disabled divisions keep whatever name and mark they last had.
				if (calc.battleDivision[i].ENABLE)
				{
					SetTacticalSkillName(i);
					// Any nonzero enableTacticsSkill shows the check mark.
					if (calc.battleDivision[i].work.enableTacticsSkill == 0)
					{
						SetTacticalCheckMark(i, false);
					}
					else
					{
						SetTacticalCheckMark(i, true);
					}
				}
			}
		}



		void SetTacticalSkillName(int d)
		{
			//戦術ID取得
			if (StringExtensions.IsEmpty(calc.battleDivision[d].tactics.id)) return;
			// If no tactics entry matches the id, the previous label text stays.
			var set = UserDataSet.tacticsDataSet.Find(a => a.id == calc.battleDivision[d].tactics.id);
			if (!set.IsNull())
			{
				tacticalSkillNames[d].text = string.Format("Lv.{0} {1}", set.USELEVEL, set.name);
				Debug.Log("戦術セット[" + d + "]" + tacticalSkillNames[d].text);
			}
		}

		void SetTacticalCheckMark(int d, bool b)
		{
			tacticalSkillCheckMarks[d].enabled = b;
		}

		/// <summary>
		/// p and e index both the flag sprites and the dominion names, so each must be in range for
		/// both.
		/// </summary>
		void SetFlags(int p, int e)
		{
			//プレイヤー側
			flags[0].sprite = flagsImageList[p];
			dominion[0].text = DataSetDef.STR_DOMINIONS_NAME[p];


			//敵対側
			flags[1].sprite = flagsImageList[e];
			dominion[1].text = DataSetDef.STR_DOMINIONS_NAME[e];
		}

		void SetStatus()
		{
			//Atk/Def/Spd/Wis/HPnow/HPmaxスロット分
			List<int> pl = DataSetDef.SetInitialize<int>(6, 0);
			List<int> el = DataSetDef.SetInitialize<int>(6, 0);
			// Divisions whose CheckUnit() returns 0 add nothing, and the rest add their STATUS
			// slot by slot; two divisions with current HP 30 and 50 give pl[4] = 80.
			foreach( DataSet.DivisionData d in calc.BTL_Player)if( d.CheckUnit()!=0)pl = DataSetDef.SetList2List(pl, d.STATUS, DataSetDef.ENUM_SETPOWVAL.加算);
			foreach (DataSet.DivisionData d in calc.BTL_Enemy) if (d.CheckUnit() != 0) el = DataSetDef.SetList2List(el, d.STATUS , DataSetDef.ENUM_SETPOWVAL.加算);


			statusTexts[0].text = $"<color=#FF0000FF>攻：{pl[0],6}</color>";
			statusTexts[1].text = $"<color=#FFAE00FF>防：{pl[1],6}</color>";
			statusTexts[2].text = $"<color=#33FF00FF>速：{pl[2],6}</color>";
			statusTexts[3].text = $"<color=#00C0FFFF>知：{pl[3],6}</color>";
			statusTexts[4].text = $"<color=#FF0000FF>攻：{el[0],6}</color>";
			statusTexts[5].text = $"<color=#FFAE00FF>防：{el[1],6}</color>";
			statusTexts[6].text = $"<color=#33FF00FF>速：{el[2],6}</color>";
			statusTexts[7].text = $"<color=#00C0FFFF>知：{el[3],6}</color>";

			hpText[0].text = pl[4] + "/" + pl[5];
			hpText[1].text = el[4] + "/" + el[5];
			// The FLOAT casts keep the ratio fractional, so 80/160 gives 0.5 instead of integer 0.
			hp[0].fillAmount = (FLOAT)pl[4] / (FLOAT)pl[5];
			hp[1].fillAmount = (FLOAT)el[4] / (FLOAT)el[5];
		}
	}
}
