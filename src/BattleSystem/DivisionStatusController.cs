/*
 * Drives one division's status plate in the battle screen: SetProperty binds the division data and
 * battle objects, then StatusUpdata turns a DiviUpdateCode into tweened HP gauges, stat numbers,
 * unit cursors and death materials. The HP and stat property setters write their TextMeshPro
 * fields, so DOTween.To animates the shown numbers by calling those setters. When the update
 * carries recovery entries, a coroutine waits and then re-tweens the gauges with the recovered
 * values. In both cases the motion list is cleared at the end, and SetMotionControl rebuilds it
 * with empty slots the next time it runs. Pointer and button handlers show cursors, the unit card
 * and tooltips, pick targets, and lock or unlock the unit buttons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using System.Linq;
using CoreSystem;

namespace BattleSystem
{
	public class DivisionStatusController : MonoBehaviour
	{
		DataSet.DivisionData divisiondata;
		/// <summary>
		/// Division index set by SetProperty and passed to main.SetDivisionTarget when a unit panel
		/// is pushed.
		/// </summary>
		int divi;

		[SerializeField] BattleView view;
		[SerializeField] BattleCalc calc;
		[SerializeField] MainPanelControl main;
		public  List<UnitMotionControl> motion;	//ユニットモーションと紐付け

		public List<Sprite> divisionCursorList;
		public UnitInformationCardControl info;
		public TextMeshProUGUI diviName;
		public GameObject tactics;
		public TextMeshProUGUI tacticsText;
		/// <summary>
		/// StatusUpdata tints defending cursors with index 0 and the attacking unit's cursor with
		/// index 1, parsing both on every call.
		/// </summary>
		List<string> cursorColor = new List<string>() {
			"#EFF2007E",
			"#F200007E",
		};

		public List<GameObject> units;
		public List<Image> leader;
		public List<Image> hpGaugePersonal;
		public List<Image> cursor;
		public Image hpGaugeTotal;
		public TextMeshProUGUI hpTextTotal;
		public List<TextMeshProUGUI> status;
		public int _hp;
		/// <summary>
		/// Setting HP also writes hpTextTotal, which is what lets the tweens below animate the
		/// displayed total.
		/// </summary>
		public int HP
		{
			get { return _hp; }
			set
			{
				_hp = value;
				hpTextTotal.text = _hp.ToString();
			}
		}
		public int _pow;
		/// <summary>
		/// The four stat setters write status[0] to status[3] in the order pow, def, spd, wis, so
		/// that list needs at least four entries.
		/// </summary>
		public int pow
		{
			get { return _pow; }
			set
			{
				_pow = value;
				status[0].text = _pow.ToString();
			}
		}
		public int _def;
		public int def
		{
			get { return _def; }
			set
			{
				_def = value;
				status[1].text = _def.ToString();
			}
		}
		public int _spd;
		public int spd
		{
			get { return _spd; }
			set
			{
				_spd = value;
				status[2].text = _spd.ToString();
			}
		}
		public int _wis;
		public int wis
		{
			get { return _wis; }
			set
			{
				_wis = value;
				status[3].text = _wis.ToString();
			}
		}

		void Start()
		{
			InitMotionControl();
		}

		//モーション紐付け初期化
		public void InitMotionControl()
		{
			Debug.Log("紐付け初期化");
			motion = new List<UnitMotionControl>();
			// One null slot per unit position lets SetMotionControl assign by unit index without
			// growing the list.
			for (int i = 0; i < DataSetDef.DIVISIONDATASET_DIVS; i++) motion.Add(null);
		}

		/// <summary>
		/// ユニット毎のモーション制御を設定する
		/// </summary>
		/// <param name="_m">モーションコンポーネント</param>
		public void SetMotionControl(UnitMotionControl _m)
		{
			Debug.Log("★モーション紐付け(師団)" + _m.U + "：" + calc.battleDivision[_m.D].unit[_m.U].unique);
			// StatusUpdata and RecoveryUpdata clear the list after each update, so the first
			// registration after that rebuilds the null slots before indexing.
			if (motion.Count == 0) InitMotionControl();
			motion[_m.U] = _m;
		}

		/// <summary>
		/// Must run before StatusUpdata and the handlers, which read divisiondata, calc, view and
		/// main; it also hides every cursor.
		/// </summary>
		public void SetProperty(DataSet.DivisionData dd, BattleCalc bc, BattleView bv, MainPanelControl mp, UnitInformationCardControl info, int d)
		{
			divisiondata = dd;
			view = bv;
			calc = bc;
			main = mp;
			this.info = info;
			divi = d;

			foreach (Image c in cursor) c.enabled = false;
		}

		void Update()
		{

		}

		void CreatePlate()
		{

		}

		public void CursorHideAll()
		{
			for (int i = 0; i < cursor.Count; i++) cursor[i].enabled = false;
		}

		public void StatusUpdata(DiviUpdateCode up)
		{
			Debug.Log("DivisionStatusController:ステータスの更新 【" + divisiondata.unique + "】");

			DiviUpdateCode.HP total = new DiviUpdateCode.HP();
			//UnitのHPを算出し、Sliderに反映
			//ゲージ自体は合計のゲージに反映
			total.now = up.hp.Sum(a => (a.IsNull()) ? 0 : a.now);
			// Null HP entries count as zero in both sums, so empty unit slots leave the total
			// ratio unchanged.
			total.max = up.hp.Sum(a => (a.IsNull()) ? 0 : a.max);
			hpGaugeTotal.DOFillAmount(total.GetHpPer, 0.5f * view.xWait).SetEase(Ease.OutExpo);

			//ユニットのカーソル更新
			Color enemyColor;
			ColorUtility.TryParseHtmlString(cursorColor[0], out enemyColor);
			Color attackColor;
			ColorUtility.TryParseHtmlString(cursorColor[1], out attackColor);
			// Every cursor is reset to the defending colour and hidden before the loop below
			// re-enables the ones named in this update.
			for (int i = 0; i < cursor.Count; i++)
			{
				cursor[i].color = enemyColor;
				cursor[i].enabled = false;
			}
			// Example: def = [0, 2] and att = 1 shows cursors 0 and 2 in cursorColor[0] and cursor
			// 1 in cursorColor[1]; an attacker index also listed in def ends with the attack
			// colour.
			for (int i = 0; i < divisiondata.unit.Count; i++)
			{
				//防衛側
				for (int u = 0; u < up.def.Count; u++)
				{
					if (up.def[u] == i)
					{
						cursor[i].enabled = true;
					}
				}
				//攻撃側
				if (up.att == i)
				{
					cursor[i].color = attackColor;
					cursor[i].enabled = true;
					Debug.Log("(攻撃)カーソル表示：" + up.att);
				}
			}

			//unitの反映局所コード
			void UpdateUnitHP(int i)
			{
				// Entries with a negative loc have no personal gauge and are skipped; otherwise
				// loc, not the list index, picks the gauge.
				if (up.hp[i].loc >= 0) hpGaugePersonal[up.hp[i].loc].DOFillAmount(up.hp[i].GetHpPer, 0.5f * view.xWait).SetEase(Ease.OutExpo);
			}

			//HPゲージの反映
			for (int i = 0; i < up.hp.Count; i++) UpdateUnitHP(i);

			for (int i = 0; i < divisiondata.unit.Count; i++)
			{
				// Only slots holding a unit are touched; a Death state swaps in main.materials[0],
				// and any other state restores the default material by assigning null.
				if (divisiondata.CheckUnit(i)) units[i].GetComponent<Image>().material = (up.life[i] == "Death") ? main.materials[0] : null;
			}

			//DOTween.To()を用いてアニメーションを行う
			DOTween.To(() => HP, n => HP = n, up.hp.Sum(a => (a.IsNull()) ? 0 : a.now), 0.5f * view.xWait).SetEase(Ease.Linear);

			Debug.Log("status " + string.Join("/", up.status.ConvertAll<string>(a => a.ToString()).ToArray()));
			// Stat tweens last half as long as the HP tweens, and up.status must hold at least
			// four values.
			DOTween.To(() => pow, n => pow = n, up.status[0], 0.25f * view.xWait).SetEase(Ease.Linear);
			DOTween.To(() => def, n => def = n, up.status[1], 0.25f * view.xWait).SetEase(Ease.Linear);
			DOTween.To(() => spd, n => spd = n, up.status[2], 0.25f * view.xWait).SetEase(Ease.Linear);
			DOTween.To(() => wis, n => wis = n, up.status[3], 0.25f * view.xWait).SetEase(Ease.Linear);

			//ユニット状況の更新
			if (up.recovery.Count > 0)
			{
				// Clearing the motion list is left to the coroutine so it happens after the
				// recovery pass.
				StartCoroutine(RecoveryUpdata(up.hp, up.recovery));
			}
			else
			{
				motion.Clear();
			}
		}




		IEnumerator RecoveryUpdata(List<DiviUpdateCode.HP> hp, List<DiviUpdateCode.HP> rec)
		{
			Debug.Log("<b><color=blue>--再生演出終了待機(師団)--　" + divisiondata.unique + "</color></b>");

			// Scaled-time wait, like the tweens, so the recovery pass starts after the stat tweens
			// even if time scale changes.
			yield return new WaitForSeconds(0.25f * view.xWait);

			DiviUpdateCode.HP total = new DiviUpdateCode.HP();
			for (int i = 0; i < hp.Count; i++)
			{
				// Each position takes the recovery entry whose loc equals its index, otherwise its
				// plain HP entry; hp = [30/50, 10/40] with rec = [loc 1, 25/40] gives a total of
				// 55/90.
				var find = rec.Find(a => a.loc == i);
				if (find.IsNull())
				{
					total.now += hp[i].now;
					total.max += hp[i].max;
					Debug.Log($"[{i}]HP合計max：{total.max} / {hp[i].max}");
				}
				else
				{
					total.now += find.now;
					total.max += find.max;
					Debug.Log($"[{i}]re合計max：{total.max} / {find.max}");
				}
			}
			Debug.Log($"累計：{total.GetHpPer} now={total.now} / max={total.max}");

			hpGaugeTotal.DOFillAmount(total.GetHpPer, 0.5f * view.xWait).SetEase(Ease.OutExpo);

			for (int i = 0; i < rec.Count; i++)
			{
				// Unlike the first pass, recovery entries index the personal gauges directly, so
				// every loc here must be a valid gauge index.
				hpGaugePersonal[rec[i].loc].DOFillAmount(rec[i].GetHpPer, 0.5f * view.xWait).SetEase(Ease.OutExpo);
			}
			DOTween.To(() => HP, n => HP = n, total.now, 0.5f * view.xWait).SetEase(Ease.Linear);

			//ユニット状況の更新終了
			motion.Clear();
		}






		public void DelSkill()
		{
			tacticsText.text = null;
			Debug.Log("戦術スキル解除");
		}

		public void DivisionPlateDelete()
		{
			// A true result from TacticsSkillClear only clears the label; otherwise the tactical
			// panel opens for this division's location.
			if (calc.TacticsSkillClear(divisiondata))
			{
				DelSkill();
			}
			else
			{
				calc.HANDL.OpenTactical(calc.GetDivisionLocation(divisiondata));
			}
		}

		public void OnPushTacticsButton()
		{
			Debug.Log("----->師団：" + divisiondata.unique);
			// The button does nothing unless dominion is 0 and the save's atheist flag is off.
			if (divisiondata.dominion != 0) return;
			if (UserDataSet.Save.gameData.atheist) return;
			DivisionPlateDelete();
		}

		public void OnPushPanel(int n)
		{
			Debug.Log("----->師団：" + divi + "　位置：" + n);
			// Dead positions can't be targeted; the acting division is always
			// calc.currentDivision[0], and the target is applied to the player side.
			if (divisiondata.CheckDeath(n)) return;
			main.SetDivisionTarget(calc.currentDivision[0], divi, n);
			calc.Set2Target(DataSetDef.ENUM_BATTLE_SIDE.プレイヤー側, calc.currentDivision[0]);
		}

		public void OnEnterPanel(int n)
		{
			// The cursor shows even when the card is already visible; the card and tooltip refresh
			// only when it is not.
			cursor[n].enabled = true;
			if (info.isView) return;
			info.Init(divisiondata.unit[n]);
			info.Show();
			// A running tooltip coroutine is stopped first so only one is ever pending, and a new
			// one starts only while no tooltip is shown.
			if (!main.tipCoroutine.IsNull()) StopCoroutine(main.tipCoroutine);
			if (!main.tipView) main.tipCoroutine = StartCoroutine(main.CreateToolTip(divisiondata.unit[n]));
		}

		public void OnExitPanel(int n)
		{
			cursor[n].enabled = false;

			info.Hide();
			main.DeleteToolTip();
		}

		public void OnLock()
		{
			// Every entry in units needs a Button component, or GetComponent returns null and this
			// throws.
			foreach (var obj in units) obj.GetComponent<Button>().interactable = false;
		}

		public void OnUnLock()
		{
			foreach (var obj in units) obj.GetComponent<Button>().interactable = true;
		}
	}
}
