/*
 * Drives the battle screen's main status panel, which switches between a per-unit view (statusMode
 * 0) and a per-division view (statusMode 1); the mode is stored in the shared BattleView. Units
 * are addressed by a global number from 0 to 35, in blocks of six per division (0 to 2 player, 3
 * to 5 enemy), and GetLegion and GetStatusLocation split that number into a division and a slot.
 * The create methods build unit panels, division panels and name plates from the data handed in,
 * and lock each panel until StatusAllUnLock runs. Target markers on unit panels and the six
 * division cursors are rebuilt from BattleCalc's two target lists. Hover tooltips run as a
 * coroutine that DeleteToolTip can cancel.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq; //LINQ
using System.Text; //テキストエンコード
using System.Text.RegularExpressions; //割り出した文字列を変更
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using CoreSystem;
using DG.Tweening;

using DataSet;

// バトルスクリーン：メインパネル処理
namespace BattleSystem {
	public class MainPanelControl : MonoBehaviour {
		/// <summary>
		/// One flag per division cursor (0 to 2 for enemy-to-player targets, 3 to 5 for
		/// player-to-enemy), set whenever a cursor is placed so statusViewSelect can show or hide
		/// the placed ones when the view mode changes.
		/// </summary>
		[HideInInspector] public List<bool> activeTargetCursor = DataSetDef.SetInitialize<bool>(6, false);

		// ステータス表示位置
        [HideInInspector] public List<Vector2> statusUnitPlayerPos = new List<Vector2>(){
            new Vector2( -100, 58),
            new Vector2( -100, 0),
            new Vector2( -100, -58),
            new Vector2( 100, 58),
            new Vector2( 100, 0),
            new Vector2( 100, -58),
        };

        /// <summary>
        /// Slot positions for unit panels, indexed by GetStatusLocation: the player list puts slots
        /// 0 to 2 at x -100 and slots 3 to 5 at x 100, and this enemy list mirrors that
        /// horizontally.
        /// </summary>
        [HideInInspector] public List<Vector2> statusUnitEnemyPos = new List<Vector2>(){
            new Vector2( 100, 58),
            new Vector2( 100, 0),
            new Vector2( 100, -58),
            new Vector2( -100, 58),
            new Vector2( -100, 0),
            new Vector2( -100, -58),
        };
        
        /// <summary>
        /// Division panel positions indexed by the division's index within its side (0 to 2);
        /// player and enemy division panels reuse the same three positions.
        /// </summary>
        [HideInInspector] public List<Vector2> statusDiviPos = new List<Vector2>(){
            new Vector2( 0, 0),
            new Vector2( 0, -58),
            new Vector2( 0, 58),
        };

        [SerializeField] private BattleView _views;
        [SerializeField] private BattleCalc _calc;

		public GameObject toolTipPrefab;
		public GameObject versusPanelparent;
		public bool tipView = false;
		public Coroutine tipCoroutine;

		[SerializeField] FieldPanelControl ctrlField;
		[SerializeField] TacticsEffectControl ctrlTactics;
		[SerializeField] UnitInformationCardControl ctrlUnitInfo;

		/// 師団プレート =========================
		public GameObject diviNamePrefab;

		// 現在ステータス表示師団
		public List<int> currentDivi = new List<int>(){0, 3};

		// 層数
		List<int> legions = new List<int>(){1, 1};
		/// =======================================

		/// ステータス画面 =======================
		public List<GameObject> statusDiviPrefab;
		public List<GameObject> statusUnitPrefab;
		public List<GameObject> fieldDivisionIconPanel;

		public List<GameObject> divisionStatusTarget;
		public List<GameObject> unitStatusParent;
		public List<GameObject> divisionStatusParent;
		
		/// <summary>
		/// These three lists are indexed by division number 0 to 5, and an empty entry means
		/// nothing was created for that division.
		/// </summary>
		public List<GameObject> divisionNamePanels;
		public List<GameObject> statusDiviPanels;
		/// <summary>
		/// Indexed by global unit number, so it needs 36 entries: the target loops read 0 to 17 for
		/// the player and 18 to 35 for the enemy, and an empty slot means that unit has no panel.
		/// </summary>
		public List<GameObject> statusUnitPanels;

		public List<Material> materials;

		GameObject tipObject = null;

		public List<GameObject> targetCursor;
		/// <summary>
		/// A division cursor takes Y from diviTargetPosY by the target division within its side,
		/// and X from diviTargetPosX by the target unit slot, negated for enemy-side targets.
		/// </summary>
		public List<int> diviTargetPosY;
		public List<int> diviTargetPosX;

		public bool CreateStatus = true;

		/// <summary>
		/// Shows only the unit groups of divisions 0 and 3, matching the defaults in currentDivi,
		/// and moves them last among their siblings so they draw on top in the UI.
		/// </summary>
		void Start()
		{
			CreateStatus = true;

			for(int i = 0 ; i < unitStatusParent.Count; i++)
			{
				unitStatusParent[i].SetActive(false);
			}

			unitStatusParent[0].SetActive(true);
			unitStatusParent[3].SetActive(true);

			unitStatusParent[0].transform.SetAsLastSibling();
			unitStatusParent[3].transform.SetAsLastSibling();
		}

		/// <summary>
		/// Calls SkipCompleted on every unit panel that exists and skips empty slots.
		/// </summary>
		public void SkipCompleteAll() {
			foreach(GameObject status in statusUnitPanels) {
				if(status != null) {
					status.GetComponent<UnitStatusControl>().SkipCompleted();
				}
			}
		}

		/// <summary>
		/// ターゲットカーソル表示
		/// </summary>
		public void TargetSetter() {

			//【重要】先にターゲットをセットしてからじゃないとエラーになるからね
			HideEnemyFullTarget();
			SetEnemyFullTarget();
		}

		/// <summary>
		/// ターゲットカーソル表示
		/// </summary>
		public void TargetFullSetter() {
			//【重要】先にターゲットをセットしてからじゃないとエラーになるからね
			HidePlayerFullTarget();
			SetPlayerFullTarget();
			
			HideEnemyFullTarget();
			SetEnemyFullTarget();
		}

		/// <summary>
		/// プレイヤー側target全消し
		/// </summary>
		public void HidePlayerFullTarget() {
			// Turns off every target marker image on player panels 0 to 17, so statusUnitPanels
			// must hold at least 18 entries.
			for(int n = 0; n < 18; n++) {
				// パネル表示されてる？
				if(!statusUnitPanels[n].IsNull()) {
					for(int target = 0; target < statusUnitPanels[n].GetComponent<UnitStatusControl>().target.Count; target++) {
						statusUnitPanels[n].GetComponent<UnitStatusControl>().target[target].enabled = false;
					}
				}
			}
		}

		/// <summary>
		/// 敵側target全消し
		/// </summary>
		void HideEnemyFullTarget() {
			// Same as HidePlayerFullTarget for enemy panels 18 to 35, so the list needs all 36
			// entries.
			for(int n = 18; n < 36; n++) {
				// パネル表示されてる？
				if(!statusUnitPanels[n].IsNull()) {
					for(int target = 0; target < statusUnitPanels[n].GetComponent<UnitStatusControl>().target.Count; target++) {
						statusUnitPanels[n].GetComponent<UnitStatusControl>().target[target].enabled = false;
					}
				}
			}
		}

		/// <summary>
		/// Marker k on a player panel lights when entry k of Enemy2PlayerTargetList equals that
		/// panel's number, and division cursor k moves to the same target. Nothing is turned off
		/// here, so the hide pass must run first or markers from earlier targets stay lit.
		/// </summary>
		void SetPlayerFullTarget() {
			for(int n = 0; n < 18; n++) {
				// パネル表示されてる？
				if(!statusUnitPanels[n].IsNull()) {
					for(int target = 0; target < _calc.Enemy2PlayerTargetList.Count; target++) {
						if(n == _calc.Enemy2PlayerTargetList[target]) {
							statusUnitPanels[n].GetComponent<UnitStatusControl>().target[target].enabled = true;
							// ConvertLocalLocation yields the target's division in [0] and its
							// slot in [1], the pair ViewTarget turns back into a panel number as
							// [0] * 6 + [1].
							var tar = _calc.ConvertLocalLocation(_calc.Enemy2PlayerTargetList[target], false);

							// 師団カーソル
							ChangeDivisionTarget(target, tar[0], tar[1]);

						}
					}
				}
			}
		}

		/// <summary>
		/// 敵側ターゲット表示
		/// </summary>
		void SetEnemyFullTarget() {
			// Mirrors SetPlayerFullTarget with Player2EnemyTargetList and a cursor index offset by
			// 3; e.g. entry 1 pointing at unit 26 lights marker 1 on panel 26 and moves cursor 4.
			for(int n = 18; n < 36; n++) {
				// パネル表示されてる？
				if(!statusUnitPanels[n].IsNull()) {
					for(int target = 0; target < _calc.Player2EnemyTargetList.Count; target++) {
						if(n == _calc.Player2EnemyTargetList[target]) {
							statusUnitPanels[n].GetComponent<UnitStatusControl>().target[target].enabled = true;
							var tar = _calc.ConvertLocalLocation(_calc.Player2EnemyTargetList[target], false);

							// 師団カーソル
							ChangeDivisionTarget(target + 3, tar[0], tar[1]);
						}
					}
				}
			}
		}

		/// <summary>
		/// Releases the lock that the create methods set with OnLock, on every existing unit and
		/// division panel.
		/// </summary>
		public void StatusAllUnLock() {
			// ユニットステータス
			for(int i = 0; i < statusUnitPanels.Count; i++) {
				if(!statusUnitPanels[i].IsNull()) {
					statusUnitPanels[i].GetComponent<UnitStatusControl>().OnUnLock();
				}
			}
			// 師団ステータス
			for(int i = 0; i < statusDiviPanels.Count; i++) {
				if(!statusDiviPanels[i].IsNull()) {
					statusDiviPanels[i].GetComponent<DivisionStatusController>().OnUnLock();
				}
			}
		}

		/// <summary>
		/// Splits a global unit number into its division by blocks of six; e.g. 27 gives 4, and any
		/// number from 30 up falls into 5.
		/// </summary>
		int GetLegion(int num) {

			if(num < 6) {
				return 0;
			} else if(num < 12) {
				return 1;
			} else if(num < 18) {
				return 2;
			} else if(num < 24) {
				return 3;
			} else if(num < 30) {
				return 4;
			} else {
				return 5;
			}

		}

		/// <summary>
		/// Gives the slot within the division, the remainder from the same blocks of six; e.g. 27
		/// gives 3, which picks both the panel position and the icon slot.
		/// </summary>
		int GetStatusLocation(int num) {
			if(num < 6) {
				return num;
			} else if(num < 12) {
				return num - 6;
			} else if(num < 18) {
				return num - 12;
			} else if(num < 24) {
				return num - 18;
			} else if(num < 30) {
				return num - 24;
			} else {
				return num - 30;
			}

		}

		/// <summary>
		/// 師団キャラプレート
		/// </summary>
		public void CreateDivisionPanel(DiviPlateCode _d) {
			// Any old plate for this division is destroyed first, so each division keeps a single
			// plate.
			if(!divisionNamePanels[_d.legion].IsNull()) {
				Destroy(divisionNamePanels[_d.legion]);
				divisionNamePanels[_d.legion] = null;
				
			}
			var d = Instantiate(diviNamePrefab, unitStatusParent[_d.legion].transform);
			var ctrlPanel = d.GetComponent<DivisionPlateControl>();
			ctrlPanel.SetDiviData(_calc.battleDivision[_d.legion], _calc);

			d.GetComponent<RectTransform>().localPosition = new Vector2(0,102);
			d.name = "DP" + _d.legion;

			// The skill line is null when no tactic is set; otherwise level 3 gives "Lv.3 "
			// followed by the tactic name. The same string is copied to the division status panel
			// below.
			string skillName = string.IsNullOrEmpty(_d.tactical) ?
							   null : string.Format("Lv.{0} {1}", _d.level, _d.tactical);

			ctrlPanel.SetName(new List<string>(){_d.name, skillName});

			// テキストが消える不具合
			if(_views.statusMode == 1) {
				// In division view the plate starts hidden, and statusViewSelect shows it again
				// when the view switches back to units.
				d.SetActive(false);
			}

			divisionNamePanels[_d.legion] = d;

			UpdateDiviStatus(_d.legion, skillName);

		}

		/// <summary>
		/// Replaces both text lines of the plate at division p; there is no null check, so the
		/// plate must already exist.
		/// </summary>
		public void UpdataDivisionPanel(int p, string unique, string name) {
			divisionNamePanels[p].GetComponent<DivisionPlateControl>().SetName(new List<string>(){unique, name});
		}

		/// <summary>
		/// Removes the skill line from the plate through DelSkill.
		/// </summary>
		public void UpdataDivisionPanel(int p) {
			divisionNamePanels[p].GetComponent<DivisionPlateControl>().DelSkill();
		}

		// ダミー
		public void CreateDiviStatus(int dominion, int division) {
			// Placeholder for an empty division: prefab 2 is put first among its siblings so it
			// draws beneath them, it is placed by the division's index within its side, and that
			// division's cursor is hidden.
			var d = Instantiate(statusDiviPrefab[2], divisionStatusParent[dominion].transform);
			d.transform.SetSiblingIndex(0);
			d.name = "DiviNull:" + division;
			d.GetComponent<RectTransform>().localPosition = statusDiviPos[dominion == 0 ? division : division - 3];
			targetCursor[division].GetComponent<Image>().enabled = false;
		}

		// 師団ステータス画面
		public IEnumerator CreateDiviStatus(List<UnitSpriteCode> us, DiviPlateCode _d, DivisionData dd) {
			// Builds the division summary panel from the division's units, and locks it until
			// StatusAllUnLock runs.
			var d = Instantiate(statusDiviPrefab[_d.dominion], divisionStatusParent[_d.dominion].transform);
			d.transform.SetSiblingIndex(0);

			var ctrlDiviStatus = d.GetComponent<DivisionStatusController>();
			ctrlDiviStatus.SetProperty(dd, _calc, _views, this, ctrlUnitInfo, _d.legion);
			ctrlDiviStatus.OnLock();

			// Index within the side, e.g. legion 4 gives 1; player and enemy panels share
			// statusDiviPos and differ only by the SDP or SDE name prefix.
			var setnum = _d.dominion == 0 ? _d.legion : _d.legion - 3;

			Debug.Log("ステータス作成師団番号：" + _d.legion);

			// 自
			if(_d.dominion == 0) {
				d.GetComponent<RectTransform>().localPosition = statusDiviPos[setnum];
				d.name = "SDP" + setnum;
			} else { // 敵
				d.GetComponent<RectTransform>().localPosition = statusDiviPos[setnum];
				d.name = "SDE" + setnum;
			}

			/// unit設定
			for(int i = 0 ; i < ctrlDiviStatus.units.Count; i++) {
				// Every unit slot starts hidden, and only the slots that have a unit in us are
				// shown again below.
				ctrlDiviStatus.units[i].SetActive(false);
			}

			var status = DataSetDef.SetInitialize<int>(4, 0);
			var hp = DataSetDef.SetInitialize<int>(2, 0);

			// Adds up the four stats and the HP over all units; e.g. units at 30/40 and 10/20 HP
			// give a total gauge of 40/60, while each personal gauge shows its own ratio.
			for(int i = 0 ; i < us.Count; i++) {
				for(int n = 0 ; n < 4; n++) {
					status[n] = status[n] + us[i].status[n];
				}

				ctrlDiviStatus.units[GetStatusLocation(us[i].num)].SetActive(true);
				ctrlDiviStatus.units[GetStatusLocation(us[i].num)].GetComponent<Image>().sprite = AssetLoad.Load<Sprite>(us[i].icon.IsEmpty() ? "" : us[i].icon);

				ctrlDiviStatus.hpGaugePersonal[GetStatusLocation(us[i].num)].fillAmount = (float)us[i].hp[0] / (float)us[i].hp[1];
				hp[0] += us[i].hp[0];
				hp[1] += us[i].hp[1];

				// Leader marks stay as the prefab has them for leaders and are turned off for
				// every other unit.
				if(!us[i].leader) {
					ctrlDiviStatus.leader[GetStatusLocation(us[i].num)].enabled = false;
				}
			}

			ctrlDiviStatus.diviName.text = _d.name;
			ctrlDiviStatus.tacticsText.text = _d.tactical.IsEmpty() ? "" : string.Format("Lv.{0} {1}", _d.level, _d.tactical);
			ctrlDiviStatus.hpGaugeTotal.fillAmount = (float)hp[0] / (float)hp[1];
			// Only the current HP total is written, since the format has just a {0} placeholder.
			ctrlDiviStatus.hpTextTotal.text = string.Format("{0}", hp[0], hp[1]);

			for(int i = 0 ; i < 4; i++) {
				ctrlDiviStatus.status[i].text = status[i].ToString();
			}

			// Stored by division number so UpdateDiviStatus and StatusAllUnLock can find it.
			statusDiviPanels[_d.legion] = d;
			// The iterator body runs only when it is enumerated, e.g. through StartCoroutine, and
			// it then finishes in one step because nothing waits.
			yield break;
		}

		/// <summary>
		/// Hides all cursors first. In unit view it stops there and leaves activeTargetCursor
		/// unchanged; in division view it shows one cursor per target list entry.
		/// </summary>
		public void CreateTargetCursor() {
			Debug.Log("//ターゲットカーソルの表示(師団表示用)　statusMode：" + _views.statusMode);
			for(int i = 0 ; i < targetCursor.Count; i++) {
				targetCursor[i].GetComponent<Image>().enabled = false;
			}

			if(_views.statusMode == 0) {
				return;
			}

			///表示
			Debug.Log("P2Eターゲットリスト＝" + string.Join("/", _calc.Player2EnemyTargetList.ConvertAll(a => a.ToString()).ToArray()));
			for(int i = 0 ; i < _calc.Player2EnemyTargetList.Count; i++) {
				var local = _calc.ConvertLocalLocation(_calc.Player2EnemyTargetList[i], false);
				Debug.Log("x=" + local[1] + " y=" + local[0]);

				// Player-to-enemy targets lie in divisions 3 to 5, so the row subtracts 3 and X is
				// negated; e.g. a target converting to [4, 2] goes to (-diviTargetPosX[2],
				// diviTargetPosY[1]).
				targetCursor[i + 3].GetComponent<RectTransform>().localPosition = new Vector3(-diviTargetPosX[local[1]], diviTargetPosY[local[0] - 3], 0);
				targetCursor[i + 3].GetComponent<Image>().enabled = activeTargetCursor[i + 3] = true;
			}

			Debug.Log("E2Pターゲットリスト＝" + string.Join("/", _calc.Enemy2PlayerTargetList.ConvertAll(a => a.ToString()).ToArray()));
			for(int i = 0 ; i < _calc.Enemy2PlayerTargetList.Count; i++) {
				var local = _calc.ConvertLocalLocation(_calc.Enemy2PlayerTargetList[i], false);
				// Enemy-to-player targets use cursors 0 to 2, with positive X and the division
				// number as the row.
				targetCursor[i].GetComponent<RectTransform>().localPosition = new Vector3(diviTargetPosX[local[1]], diviTargetPosY[local[0]], 0);
				targetCursor[i].GetComponent<Image>().enabled = activeTargetCursor[i] = true;
			}
		}

		/// <summary>
		/// 師団ステータス　師団戦術名
		/// </summary>
		public void UpdateDiviStatus(int p, string name) {
			// Skipped when no division panel exists for p yet.
			if(statusDiviPanels[p].IsNull()) {
				return;
			}
			statusDiviPanels[p].GetComponent<DivisionStatusController>().tacticsText.text = name;
		}

		/// <summary>
		/// 師団ステータス　師団戦術名
		/// </summary>
		public void UpdateDiviStatus(int p) {
			// Clears the tactic line, with the same guard.
			if(statusDiviPanels[p].IsNull()) {
				return;
			}
			statusDiviPanels[p].GetComponent<DivisionStatusController>().tacticsText.text = "";
		}

		/// <summary>
		/// 個人ステータス画面
		/// </summary>
		public IEnumerator CreateUnitStatus(UnitSpriteCode us, UnitData ud) {
			GameObject d;

			// With remake set, the existing panel at us.num is reused; otherwise a new panel comes
			// from the dominion's prefab, under the group of the unit's division.
			if(us.remake) {
				d = statusUnitPanels[us.num];
			} else {
				d = Instantiate(statusUnitPrefab[us.dominion], unitStatusParent[GetLegion(us.num)].transform);
			}

			var ctrlUnitStatus = d.GetComponent<UnitStatusControl>();
			// The selection cursor starts hidden, and the panel stays locked until StatusAllUnLock
			// runs.
			ctrlUnitStatus.cursor.enabled = false;

			ctrlUnitStatus.SetProperty(ud, _calc, _views, this, ctrlUnitInfo);
			ctrlUnitStatus.OnLock();

			ctrlUnitStatus.unitImage.sprite = AssetLoad.Load<Sprite>(us.scenery ?? "");
			ctrlUnitStatus.UpdataHpText(us.hp);

			ctrlUnitStatus.unique.text = us.name;
			ctrlUnitStatus.job.sprite = ctrlUnitStatus.jobImage[us.job];
			
			for(int i = 0 ; i < 2; i++) {
				// Each of the two divine slots shows the sprite at that index, or is hidden for
				// -1.
				if(us.divine[i] > -1) {
					ctrlUnitStatus.divine[i].sprite = ctrlUnitStatus.divineImage[us.divine[i]];
					ctrlUnitStatus.divine[i].enabled = true;
				} else {
					ctrlUnitStatus.divine[i].enabled = false;
				}
			}

			ctrlUnitStatus.UpdataStatus(us.status);

			ctrlUnitStatus.leader.enabled = us.leader;
			
			// Target markers are cleared only on new panels, so a remade panel keeps the markers
			// it already showed.
			if(!us.remake) {
				for(int i = 0; i < ctrlUnitStatus.target.Count; i++) {
					ctrlUnitStatus.SetTargetCursor(i, false);
				}
			}

			d.SetActive(true);

			statusUnitPanels[us.num] = d;

			// 自
			if(us.dominion == 0) {
				// Placed by dominion and slot, and named with a prefix plus a two-digit number;
				// e.g. enemy unit 26 gets slot 2 of statusUnitEnemyPos and the name STE26.
				statusUnitPanels[us.num].GetComponent<RectTransform>().localPosition = statusUnitPlayerPos[GetStatusLocation(us.num)];
				statusUnitPanels[us.num].name = "STP" + us.num.ToString("00");
			} else { // 敵
				statusUnitPanels[us.num].GetComponent<RectTransform>().localPosition = statusUnitEnemyPos[GetStatusLocation(us.num)];
				statusUnitPanels[us.num].name = "STE" + us.num.ToString("00");
			}

			yield break;
		}


		public void CreateDivisionStatus(UnitSpriteCode us) {
		}

		public void CreateDivisionName(UnitSpriteCode us) {
		}

		// 常時表示
		void ViewTarget(int d, List<int> list) {
			// Clears the markers on the side of division d, then lights marker i on the panel that
			// list entry i points to; e.g. an entry converting to [4, 2] lights panel 4 * 6 + 2 =
			// 26. Panels that were never created are skipped.
			string s;
			if(d < 3) {
				HidePlayerFullTarget();
				s = "敵⇨自";
			} else {
				HideEnemyFullTarget();
				s = "自⇨敵";
			}

			Debug.Log(s  + "=" + string.Join("/", list.ConvertAll(a => a.ToString()).ToArray()));

			for(int i = 0; i < list.Count; i++) {
				var d2 = _calc.ConvertLocalLocation(list[i], false);

				Debug.Log(s + "<" + list[i] + ">  [" + d2[0] + "組" + d2[1] + "番]");
				Debug.Log("番号：" + (d2[0] * 6 + d2[1]) + " i=" + i);
				Debug.Log("statusUnitPanels[" + (d2[0] * 6 + d2[1]) + "]：" + statusUnitPanels[d2[0] * 6 + d2[1]]);

				// パネル表示されてる？
				if(!statusUnitPanels[d2[0] * 6 + d2[1]].IsNull()) {
					statusUnitPanels[d2[0] * 6 + d2[1]].GetComponent<UnitStatusControl>().target[i].enabled = true;
				}
			}
		}

		/// <summary>
		/// X is negated for enemy divisions 3 to 5, and the row is taken within the side. It only
		/// moves the cursor and sets its flag; the Image is enabled by CreateTargetCursor or
		/// statusViewSelect.
		/// </summary>
		public void ChangeDivisionTarget(int attackDivision, int targetDivision, int targetUnit) {
			int x = targetDivision < 3 ? diviTargetPosX[targetUnit] : -diviTargetPosX[targetUnit] ;
			int y = targetDivision < 3 ? diviTargetPosY[targetDivision] : diviTargetPosY[targetDivision - 3];

			targetCursor[attackDivision].GetComponent<RectTransform>().localPosition = new Vector3( x , y , 0);
			activeTargetCursor[attackDivision] = true;

			Debug.Log("師団カーソル配置(" + attackDivision + ")：目標ユニット=" + targetUnit + " 目標師団=" + targetDivision + " 表示位置：" + targetCursor[attackDivision].GetComponent<RectTransform>().localPosition);
		}

		/// <summary>
		/// In collective mode every player division with ENABLE set gets the same target; otherwise
		/// only playerCurrent does.
		/// </summary>
		public void SetDivisionTarget(int playerCurrent, int targetCurrent, int unit) {
			// 全師団一括
			if(_views.collective == true) {
				for(int i = 0 ; i < 3; i++) {
					
					// 師団が戦闘可能の場合
					if(_calc.battleDivision[i].ENABLE) {
						SelectTarget(i, targetCurrent, unit);
					}
				}
			} else {
				// カレント師団
				SelectTarget(playerCurrent, targetCurrent, unit);
			}
		}

		void SelectTarget(int playerCurrent, int targetCurrent, int unit) {
			Debug.Log("現在師団：" + playerCurrent +" 選択師団：" + targetCurrent + " ユニット：" + unit);

			// BattleCalc records the choice first, and the cursor is then placed from
			// Player2EnemyTargetList, which holds the global number of the chosen unit.
			_calc.SetEnemyTarget(playerCurrent, targetCurrent, unit);

			// 表示
			int x = -diviTargetPosX[_calc.Player2EnemyTargetList[playerCurrent] - (targetCurrent * 6)];
			int target = _calc.Player2EnemyTargetList[playerCurrent];
			int y = target < 24 ?  0 : target < 30 ? 1 : 2;

			targetCursor[3 + playerCurrent].GetComponent<RectTransform>().localPosition = new Vector3(x , diviTargetPosY[y] , 0);

			Debug.Log("_calc.Player2EnemyTargetList["+ playerCurrent + "]=" + _calc.Player2EnemyTargetList[playerCurrent] + "  x=" + x + " y=" + y);
		}

		/// <summary>
		/// Ignored for a division whose unique name is empty, and in division view.
		/// </summary>
		public void DivisionSelect(int n) {
			if(_calc.battleDivision[n].unique == "") {
				return;
			}

			if(_views.statusMode == 1) {
				return;
			}

			// np is the index within the side, stored as BattleCalc's current division for side 0
			// (player) or side 1 (enemy).
			int np = (n < 3) ? n : n - 3;


			_calc.currentDivision[n < 3 ? 0 : 1] = np;

			// Choosing a player division shows the markers of the enemy's targets on player units;
			// choosing an enemy division shows the player's targets.
			if(n < 3) {
				ViewTarget(n, _calc.Enemy2PlayerTargetList);
			} else {
				ViewTarget(n, _calc.Player2EnemyTargetList);
			}

			// Hides this side's previously shown group before showing the new one, so this path
			// keeps one group per side visible.
			unitStatusParent[currentDivi[n < 3 ? 0 : 1]].SetActive(false);
			unitStatusParent[n].SetActive(true);

			// A plate whose skill font size is not 16 is resized with SetSize before its group is
			// brought to the top.
			if(divisionNamePanels[n].GetComponent<DivisionPlateControl>().skillname.fontSize != 16) {
				Debug.Log("5.師団番号[" + n + "].fontsize=" + divisionNamePanels[n].GetComponent<DivisionPlateControl>().skillname.fontSize);
				divisionNamePanels[n].GetComponent<DivisionPlateControl>().SetSize();
			}

			unitStatusParent[n].transform.SetAsLastSibling();


			currentDivi[n < 3 ? 0 : 1] = n;

			Debug.Log("n=" + n + " カレント師団(自軍)：" + currentDivi[0] + "カレント師団(敵軍)：" + currentDivi[1]);

		}

		public void statusView() {
			// Resets the panel to its anchor, then refreshes the current view and the tactics
			// effect position.
			GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;

			if(_views.statusMode == 0) {
				statusUnit();
			} else {
				statusDivi();
			}

			ctrlTactics.SetPosition();

		}

		public void statusViewSelect() {
			Debug.Log("師団プレート数：" + divisionNamePanels.Count);
			//ステータス表示
			if(_views.statusMode == 0) {
				// Switching to division view shows both division groups on top, hides the name
				// plates and rebuilds the cursors from the target lists.
				_views.statusMode = 1;
				divisionStatusParent[0].SetActive(true);
				divisionStatusParent[1].SetActive(true);
				statusDivi();

				for(int i = 0; i < targetCursor.Count; i++) {
					if(activeTargetCursor[i]) {
						targetCursor[i].GetComponent<Image>().enabled = true;
					}
				}

				for(int i = 0; i < divisionNamePanels.Count; i++) {
					if(!divisionNamePanels[i].IsNull()) {
						divisionNamePanels[i].SetActive(false);
					}
				}

				CreateTargetCursor();

			} else {
				// statusMode must be 0 before statusUnit runs, because DivisionSelect returns
				// early while in division view.
				_views.statusMode = 0;
				divisionStatusParent[0].SetActive(false);
				divisionStatusParent[1].SetActive(false);
				statusUnit();

				// Active cursors are hidden here but keep their flags, so the next switch can show
				// them again.
				for(int i = 0; i < targetCursor.Count; i++) {
					if(activeTargetCursor[i]) {
						targetCursor[i].GetComponent<Image>().enabled = false;
					}
				}

				for(int i = 0; i < divisionNamePanels.Count; i++) {
					if(!divisionNamePanels[i].IsNull()) {
						divisionNamePanels[i].SetActive(true);
					}
				}
			}


			ctrlTactics.SetPosition();
		}

		/// <summary>
		/// Shows or hides every division status group at once, without changing statusMode.
		/// </summary>
		public void SetActiveDivisonParent(bool sw) {
			for(int i = 0 ; i < divisionStatusParent.Count; i++) {
				divisionStatusParent[i].SetActive(sw);
			}
		}

		private void statusUnit() {
			DivisionSelect(currentDivi[0]);
			DivisionSelect(currentDivi[1]);
		}

		/// <summary>
		/// Moving both groups last among their siblings makes them draw on top in the UI.
		/// </summary>
		private void statusDivi() {
			divisionStatusParent[0].transform.SetAsLastSibling();
			divisionStatusParent[1].transform.SetAsLastSibling();
		}

		/// <summary>
		/// ツールチップ表示
		/// </summary>
		public IEnumerator CreateToolTip(UnitData ud) {
			// A tipWait of 0 turns tooltips off.
			if(_views.tipWait == 0) {
				yield break;
			}

			// tipView blocks a second tooltip while one is pending or shown.
			if(tipView == false) {
				tipView = true;
				// The mouse position is taken before the wait, so the tooltip opens where the
				// hover started.
				var pos = Input.mousePosition;

				//行動速度計算
				var speed = ud.SPD + ud.SPD + 5 + ud.SPD + 5;


				string tipText = "Lv." + ud.levelData.level + "　" + ud.unique + "\n";
				tipText += "HP:" + ud.HP + "/" + ud.MAXHPBATTLE;

				// The upper end of the speed range is 3 * SPD + 10; e.g. SPD 20 gives 20 to 70.
				tipText += string.Format("(行動速度値：{0}～{1})\n", ud.SPD, speed);

				tipText += string.Format("攻:{0}  防:{1}  速:{2}  知:{3}", ud.POW, ud.DEF, ud.SPD, ud.WIS);

				// A realtime wait, so it still runs out when Time.timeScale is 0.
				yield return new WaitForSecondsRealtime(_views.tipWait);

				// DeleteToolTip clears tipView during the wait, which cancels the tooltip here
				// even if the coroutine was not stopped.
				if(tipView == false) { yield break; }

				tipObject = Instantiate(toolTipPrefab, versusPanelparent.transform);
				tipObject.name = ud.unique;

				tipObject.GetComponent<TooltipControl>().text.text = tipText;
				tipObject.GetComponent<TooltipControl>().SetPosition(pos);
				tipObject.SetActive(true);
			}
		}

		/// <summary>
		/// ツールチップ消去
		/// </summary>
		public void DeleteToolTip() {
			// The flag is cleared first so a pending CreateToolTip gives up after its wait; then
			// the stored coroutine is stopped and any shown tooltip is destroyed.
			tipView = false;

			if(!tipCoroutine.IsNull()) {
				StopCoroutine(tipCoroutine);
			}

			if(!tipObject.IsNull()) {
				Destroy(tipObject);
				tipObject = null;

				Debug.Log("ツールチップ消去");
			}


		}
	}
}
