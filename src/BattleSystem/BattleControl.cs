/*
 * Runs one battle as a coroutine state machine on a Unity component, then runs post-battle cleanup
 * and loads the next scene. The battleProc field selects the phase and procWaitSwitch selects a
 * sub-step within it. Sub-step 0 runs the phase's work and fills tagCode, 1 waits for a UI
 * command, 2 hands the tags to the view, 3 waits until the view's completion callback sets
 * tagExec, and 4 logs timing and asks NextProc for the next phase. The calc, exec and view
 * components do the battle math, build the tags and play them, while this class only sequences
 * them. Dialog callbacks and the skip and retreat coroutines change the same shared fields from
 * outside the loop, and a set of test helpers builds random action tags for effect previews.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;
using DG.Tweening;
using CoreSystem;
using CoreSystem.Expander;

namespace BattleSystem {

	public class BattleControl : ControlBase,IModalStartDelay {
		[SerializeField]
		private TagTestController testViwe;
		[SerializeField]
		private EffectTestController effectTest;
		[SerializeField]
		protected BattleView _views;
		[SerializeField]
		private BattleUiHandler ui;
		[SerializeField]
		private BattleCalc calc;
		[SerializeField]
		private BattleExec exec;
		[SerializeField]
		private MainPanelControl main;
		[SerializeField]
		private FieldPanelControl field;
		[SerializeField]
		private EncountPanelControl encountpanel;
		[SerializeField]
		private WaitButtonControl waitButton;
		[SerializeField]
		private UnitSpriteControl unitSprite;
		[SerializeField]
		private ResultControl result;
		[SerializeField]
		private List<AssistCutinControl2> assist;
		[SerializeField]
		private GameObject auto;
		[HideInInspector]
		public bool tagExec;
		[SerializeField]
		private List<string> tagCode;
		[HideInInspector]
		public bool tacticsShow;
		[HideInInspector]
		public bool stageStatus;

		/// <summary>
		/// Handle of the running MainLoop. Ignition starts the coroutine only while this is null,
		/// so a second call can't start a parallel loop.
		/// </summary>
		private Coroutine mainLoop;

		[HideInInspector]
		public bool isBattling;
		[HideInInspector]
		public bool isEncount;
		[HideInInspector]
		public bool isInputMenu;
		[HideInInspector]
		public bool isDawn;
		[HideInInspector]
		public bool isInput;

		/// <summary>
		/// Played by OnOpen when the control is first shown; Start sets it to a new empty list.
		/// </summary>
		private List<string> tags;
		private List<string> logs;
		[HideInInspector]
		public bool firstAttack;

		private bool test;
		private bool selector;
		private bool winskip;
		private bool escape;
		[HideInInspector]
		public bool autoSkip;
		/// <summary>
		/// Last state shown by the auto badge, so Update calls SetActive only when isAuto changes.
		/// </summary>
		private bool autoImage;

		/// <summary>
		/// Index 0 holds the smaller and index 1 the larger of the two sides' legion counts. Index
		/// 1 sets how many passes the repeating effect and tactics phases make.
		/// </summary>
		[HideInInspector]
		public List<int> legionScope = DataSetDef.SetInitialize<int>(2,0);

		[HideInInspector]
		public int procWaitSwitch;
		[HideInInspector]
		public bool procScript;
		[HideInInspector]
		public bool procNextRound;
		[HideInInspector]
		public int procPhaseLoopCount;
		[HideInInspector]
		public BattleProc battleProc;
		/// <summary>
		/// Phase names entered since the last sub-step 4. It only feeds the timing logs; sub-step 2
		/// and 4 check it to tell whether the round-combat phase ran.
		/// </summary>
		private List<string> root = new List<string>();
		private List<string> debugColorsProc = new List<string>{ "#008b8b", "#008080", "#2f4f4f", "#006400", "#2e8b57" };
		/// <summary>
		/// The numeric values don't define the order; NextProc's table does. For example, 継続前陣営戦術
		/// (1115) runs before 継続効果計算 (1110). Values from 10000 up form a separate test cycle.
		/// </summary>
		[HideInInspector]
		public enum BattleProc {
			初期設定		= 1000,
			アシスト		= 1010,
			開幕効果計算	= 1020,
			開幕効果処理	= 1030,
			スタンバイ	= 1040,
			戦闘前会話	= 1050,
			コマンド入力		= 1060,
			戦闘前処理		= 1070,
			ラウンド戦闘	= 1080,
			陣営戦術		= 1090,
			継続前戦術	= 1100,
			継続前陣営戦術		= 1115,
			継続効果計算 = 1110,
			継続効果処理	= 1120,
			ラウンド終了判定 = 1130,
			報酬効果処理	= 1140,
			戦闘勝敗判定	= 1150,
			戦闘後会話	= 1160,
			戦闘結果表示	= 1170,			
			エフェクトテスト = 10000,
			テスト終了		= 10100,
			テスト入力 = 10200
	}

		private int round => gamedata.battleCount;

		[HideInInspector]
		public bool clickWait { get; private set; }

		/// <summary>
		/// While true, sub-step 2 only refreshes the encounter panel and plays no tags. 戦闘前処理 sets
		/// it in encounter mode, and the encounter path of コマンド入力 and 戦闘勝敗判定 clear it.
		/// </summary>
		private bool tagThrough;
		/// <summary>
		/// Whether the last combat or tactics step produced tags. NextProc uses it to repeat ラウンド戦闘
		/// or move on.
		/// </summary>
		public bool roundBattling;

		private int _round;
		/// <summary>
		/// Pass number for the legion tactics phases. ラウンド戦闘 and 継続前戦術 reset it to 0, and each
		/// legion pass adds one.
		/// </summary>
		private int tacCount;
		/// <summary>
		/// Set by 継続前戦術 once a scan of the divisions reaches the last index with no tags; NextProc
		/// stays in that phase until then. 戦闘前処理 resets it each round.
		/// </summary>
		private bool tacticsLoop;
		/// <summary>
		/// The value isClick had before 戦闘前会話 forced it on; コマンド入力 restores it.
		/// </summary>
		private bool skipBakUp;

		public BattleView battleView => _views;

		public override void ResetControlComponents() {
			SetControlComponents();
		}

		public override void SetControlComponents() {
		}

		/// <summary>
		/// The order matters: the view and lists are set up and this object becomes the active
		/// modal before the loop can start. When the save's game data is still null, MainStart
		/// delays Ignition.
		/// </summary>
		private void Start() {
			Debug.Log("<b>BattleControl.Start</b>");
			battleView.SetInitialize();
			tags = new List<string>();
			logs = new List<string>();
			test = false;
			winskip = false;
			escape = false;
			autoSkip = false;
			// Yoyo loops with -1 repeat forever, so the auto badge and its label pulse toward
			// alpha 0.1 and back, two seconds each way.
			auto.GetComponent<Image>().DOFade( 0.1f , 2f ).SetEase( Ease.Linear ).SetLoops( -1 , LoopType.Yoyo );
			auto.transform.GetChild( 0 ).GetComponent<TextMeshProUGUI>().DOFade( 0.1f , 2f ).SetEase( Ease.Linear ).SetLoops( -1 , LoopType.Yoyo );
			auto.SetActive( false );
			Debug.Log("＋＋モーダル化["+gameObject.name+"]＋＋＋");
			CoreModalControl.Instance.ActiveModal( gameObject );
			if( gamedata.IsNull() ) {
				StartCoroutine( MainStart() );
				return;
			}
			Ignition();
		}

		/// <summary>
		/// Waits on the gamedata-null condition, then starts the loop. Start uses this path when
		/// the scene opens before save data exists.
		/// </summary>
		private IEnumerator MainStart() {
			Debug.Log("メインループスターター(BattleScene直起動用)");
			yield return new WaitForSecondsSkipFunc(-1,()=>gamedata.IsNull());
			Ignition();
		}

		private void Ignition() {
			Debug.Log("<color=#dc143c><b>MainLoop() メインループ起動</b></color>");
			if( mainLoop == null ) {
				mainLoop = StartCoroutine( MainLoop() );
			}
		}

		/// <summary>
		/// Logs every public property of the unit through reflection. With no argument it logs a
		/// freshly constructed UnitData.
		/// </summary>
		public void UnitInstanceView(DataSet.UnitData ud = null) {
			if( ud.IsNull() ) { ud = new DataSet.UnitData(); }
			foreach( var c in ud.GetType().GetProperties() ) {
				Debug.Log( c.Name + "=" + c.GetValue( ud , null ) );
			}
		}

		/// <summary>
		/// Maps -1 to false and 1 to true. Any other value gives a coin flip, because Range(0, 2)
		/// on ints returns 0 or 1.
		/// </summary>
		private bool BoolRandom(int i) {
			if( i == -1 ) { return false; }
			if( i == 1 ) { return true; }
			return UnityEngine.Random.Range( 0 , 2 ) == 0;
		}

		/// <summary>
		/// Scans the enemy-side slots from MIN_BATTLECALC_BATTLEDIVISION_ENEMY for the first
		/// enabled division with a script index of 0 or more, and returns its slot. With no such
		/// division it returns the first enemy slot, and 戦闘前会話 checks that slot's script again
		/// before using it.
		/// </summary>
		private int SetEventScript() {
			for( int i = DataSetDef.MIN_BATTLECALC_BATTLEDIVISION_ENEMY ; i < calc.battleDivision.Count ; i++ ) {
				if( calc.battleDivision[i].ENABLE && calc.battleDivision[i].enemyDivision.script > -1 ) {
					return i;
				}
			}
			return DataSetDef.MIN_BATTLECALC_BATTLEDIVISION_ENEMY;
		}

		/// <summary>
		/// Real-time start of the current phase's work, reset by each phase; sub-step 4 logs the
		/// time since it.
		/// </summary>
		private float loop_time;
		/// <summary>
		/// Split timer between sub-step 2 and sub-step 4, used only for the log.
		/// </summary>
		private float local_time;

		private IEnumerator MainLoop() {
			List<int> src;
			List<int> enemy;

			#region gamedata
			// src and enemy point at the save's own lists, so RemoveAll strips NONINDEX entries
			// from the stored battle data itself. Example: player [3, NONINDEX, 5] and enemy [7]
			// give counts 2 and 1, so legionScope = [1, 2].
			src = gamedata.battleData.player;
			enemy = gamedata.battleData.enemy;

			src.RemoveAll(a => a == DataSetDef.NONINDEX);
			enemy.RemoveAll(a => a == DataSetDef.NONINDEX);

			legionScope[0] = Math.Min(src.Count, enemy.Count);
			legionScope[1] = Math.Max(src.Count, enemy.Count);
			#endregion
			// Read when the view's callbacks fire; true lets OnCallback unlock input after
			// playback.
			calc.unLockFlag = true;
			var loopEndFlg = false;

			if(!selector&&gamedata.battleData.player[0]==DataSetDef.NONINDEX) {
				Debug.Log("直起動のため強制メインバトル");
				gamedata.battleData.mode=true;
			}

			#region gamedata
			// Main-mode battles get 5 in battleRound, encounters 3.
			if( gamedata.battleData.mode ) { gamedata.battleRound = 5; } else { gamedata.battleRound = 3; }
			#endregion
			DataSetDef.ENUM_RESULT command = DataSetDef.ENUM_RESULT.戦闘中;
			var battleEventDivision = DataSetDef.MIN_BATTLECALC_BATTLEDIVISION_ENEMY;
			selector=gamedata.selecter;
			battleProc = BattleProc.初期設定;

			Debug.Log("<color=green><b>+++メインループ開始(waitEndFlag:"+tagExec.ToString()+")+++</b></color>");
			Debug.Log("テスト＝"+test.ToString()+" セレクタ＝"+gamedata.selecter.ToString());

			if(selector) {
			Debug.Log("■セレクタ起動による戦闘データ設定");
			#region gamedata
			Debug.Log("時刻＝"+gamedata.GetTimeS+"　曜日＝"+gamedata.GetWeekS+"　ラウンド＝"+gamedata.battleRound);
			Debug.Log("難度Ⅰ＝"+gamedata.difficulty+" 難度Ⅱ＝"+gamedata.difficulty2);
			Debug.Log("背景設定番号："+gamedata.battleData.battleField);
			Debug.Log("戦場データ："+gamedata.battleData.baseName);
			Debug.Log("勝敗結果："+gamedata.battleData.result+" / モード："+((gamedata.battleData.mode) ? "メイン" : "エンカウント"));
			Debug.Log("自軍レギオン："+string.Join("/",gamedata.battleData.player.ConvertAll<string>(a=>a.ToString()).ToArray()));
			Debug.Log("敵軍レギオン："+string.Join("/",gamedata.battleData.enemy.ConvertAll<string>(a=>a.ToString()).ToArray()));
			#endregion
			Debug.Log("最小レギオン数："+legionScope[0] + "　最大レギオン数："+ legionScope[1]);
			}

			// Direct-launch setup. It replaces the battle with one fixed legion per side built by
			// CreateDivisionDataTest, forces main mode and difficulty 1, and pins both legion
			// counts to 1.
			if(!selector&&gamedata.battleData.player[0]==DataSetDef.NONINDEX) {
			#region gamedata
				gamedata.battleData.enemy = new List<int>{0};
				gamedata.battleData.player = new List<int>{0};
			gamedata.battleData.battleField=13;
			CreateDivisionDataTest(new List<int>{ 10 });
			CreateDivisionDataTest(new List<int>{ 16 });
			#endregion
			legionScope[0] = 1;
			legionScope[1] = 1;
			#region gamedata
			gamedata.battleData.mode=true;
			gamedata.difficulty=1;
			Debug.Log("■直起動による戦闘データ設定");
			Debug.Log("時刻＝"+gamedata.GetTimeS+"　曜日＝"+gamedata.GetWeekS+"　ラウンド＝"+gamedata.battleRound);
			Debug.Log("難度Ⅰ＝"+gamedata.difficulty+" 難度Ⅱ＝"+gamedata.difficulty2);
			Debug.Log("背景設定番号："+gamedata.battleData.battleField);
			Debug.Log("戦場データ："+gamedata.battleData.baseName);
			Debug.Log("勝敗結果："+gamedata.battleData.result+" / モード："+((gamedata.battleData.mode) ? "メイン" : "エンカウント"));
			Debug.Log("自軍レギオン："+string.Join("/",gamedata.battleData.player.ConvertAll<string>(a=>a.ToString()).ToArray()));
			Debug.Log("敵軍レギオン："+string.Join("/",gamedata.battleData.enemy.ConvertAll<string>(a=>a.ToString()).ToArray()));
			#endregion
			Debug.Log("最小レギオン数："+legionScope[0] + "　最大レギオン数："+ legionScope[1]);
			}
			Debug.Log("gamedata.battleData.player="+string.Join("/", gamedata.battleData.player.ConvertAll<string>(a => a.ToString()).ToArray()));
			Debug.Log("gamedata.battleData.enemy ="+string.Join("/", gamedata.battleData.enemy.ConvertAll<string>(a => a.ToString()).ToArray()));
			ViewDivision();

			// Waits on the battle-start flag and IsShow before the first phase runs.
			yield return new WaitForSecondsSkipFunc( -1, () => !calc.battleStartFlg || !IsShow );
			#region ループ本体
			// One sub-step branch runs per frame (yield null at the bottom), so every phase spends
			// at least one frame per sub-step. Sub-steps 1 and 3 just poll until UI input or the
			// view's callback changes the state.
			while( true ) {

				if( procWaitSwitch == 0 ) {
					#region ■■処理中
					Debug.Log($"<color={debugColorsProc[procWaitSwitch]}>[procWaitSwitch:0]</color> <color=blue>メイン処理:{battleProc}</color>");

					// Every phase starts with buttons and division icons off. Only the
					// manual-input path of コマンド入力 turns them back on.
					ui.ButtonsFullSwitch( false );
					field.AllDiviIconSwitch( false );
					// Menu 4 is hidden above difficulty 1 unless debug switch 2 is set; menu 2 is
					// hidden when gamedata.atheist is set.
					if( _userData.gameData.difficulty > 1 && !CoreSystem.GameDatas.debugSwitch[2] ) { ui.MENUs[4].SetActive( false ); }

					if( gamedata.atheist ) { ui.MENUs[2].SetActive( false ); }
					#region Switch文

					switch( battleProc ) {
						case BattleProc.初期設定 : root.Add("初期設定");
							#region レギオン初期設定
							loop_time = Time.realtimeSinceStartup;
							procPhaseLoopCount = 0;
							// InitBattleUnit's tags are played at once. The script division is
							// chosen here so both talk phases use the same slot.
							tagCode = exec.InitBattleUnit();
							battleEventDivision = SetEventScript();
							SetDummyData();
							_views.InitializeEnd = true;
							Debug.Log($"タグコード：<color=#4169e1>{battleProc}</color>-tagCode.Count={tagCode.Count}");
							procWaitSwitch = 2;
							#endregion
							break;
						case BattleProc.アシスト : root.Add("アシスト");
							#region 危機的状況
							loop_time = Time.realtimeSinceStartup;
							// Waits on the view's surprise and warfare state before the assist
							// cutins are built.
							yield return new WaitForSecondsSkipFunc( -1, () => _views.isSurprise > 0 && _views.isWarfare );
							for( int su = 0 ; su < calc.panelLists.Length ; su++ ) { calc.panelLists[su].Clear(); }
							if( gamedata.battleData.mode ) { Debug.Log("アシストカットイン"); tagCode = exec.CreateAssistcutin(); }

							Debug.Log($"タグコード：<color=#4169e1>{battleProc}</color>-tagCode.Count={tagCode.Count}");
							if( tagCode.Count > 0 ) {
								procWaitSwitch = 2;
							} else {
								procWaitSwitch = 4;
							}
							#endregion
							break;
						case BattleProc.開幕効果計算 : root.Add("開幕効果計算");
							#region 開幕時効果計算
							loop_time = Time.realtimeSinceStartup;
							// Barrier absorption gets one zeroed entry per battle division before
							// the opening skills fire.
							calc.barrierAbsorption = DataSetDef.SetInitialize<int>( DataSetDef.BATTLECALC_BATTLEDIVISION_COUNT , 0 );

							// Damages are reset only on the first pass; procPhaseLoopCount starts
							// at 0 from 初期設定.
							if( procPhaseLoopCount == 0 ) {
								for( int i = 0 ; i < calc.battleDivision.Count ; i++ ) { calc.battleDivision[i].BattleDamagesInit(); }
							}

							calc.DawnSkillIgnition();

							procWaitSwitch = 4;
							#endregion
							break;
						case BattleProc.開幕効果処理 : root.Add("開幕効果処理");
							#region 開幕時効果処理
							loop_time = Time.realtimeSinceStartup;
							// Waits on the two assist cutin players before the opening-skill tags
							// are built.
							yield return new WaitForSecondsSkipFunc( -1, () => assist[0].isPlay || assist[1].isPlay );
							_views.isClickSkip = false;
							if( gamedata.battleData.mode ) { tagCode = exec.TagEndSkillIgnition(); }
							// Each pass adds one to the counter, and NextProc repeats this phase
							// until it reaches legionScope[1]. For a 3-legion side that is three
							// passes, while 開幕効果計算 itself runs once.
							procPhaseLoopCount++;
							Debug.Log($"タグコード：<color=#4169e1>{battleProc}</color>-tagCode.Count={tagCode.Count}");
							if( tagCode.Count > 0 ) {
								isBattling = true;
								procWaitSwitch = 2;
								roundBattling = true;
							} else {
								procWaitSwitch = 4;
							}
							#endregion
							break;
						case BattleProc.スタンバイ : root.Add("初回ユニットスライド");
							#region ユニットスライド
							loop_time = Time.realtimeSinceStartup;
							// Appended to whatever tagCode already holds, and played next.
							tagCode.Add("unitFirst");
							Debug.Log($"タグコード：<color=#4169e1>{battleProc}</color>-tagCode.Count={tagCode.Count}");
							procWaitSwitch = 2;
							#endregion
							break;
						case BattleProc.戦闘前会話 : root.Add("戦闘前会話");
							#region 戦闘前会話
							loop_time = Time.realtimeSinceStartup;
							calc.SetCurrentDivision( 0 );
							Debug.Log("battleView.isClick="+battleView.isClick.ToString());
							// The click-skip state is saved and forced on for the talk scene;
							// コマンド入力 puts the saved value back.
							skipBakUp = battleView.isClick;
							battleView.isClick = true;
							// The event script plays only in main-mode battles, and only when the
							// slot from SetEventScript has one. procScript records that for 戦闘後会話.
							if( calc.battleDivision[battleEventDivision].enemyDivision.script > -1 && gamedata.battleData.mode ) {
								tagCode.AddRange( exec.PreScriptEvent( calc.battleDivision[battleEventDivision].enemyDivision.script ) );
								procScript = true;
								isBattling = true;
							}
							Debug.Log($"タグコード：<color=#4169e1>{battleProc}</color>-tagCode.Count={tagCode.Count}");
							// Goes to sub-step 2 even with no tags, unlike the phases that check
							// the count.
							procWaitSwitch = 2;
							#endregion
							break;
						case BattleProc.コマンド入力 : root.Add("コマンド入力");
							#region コマンド入力
							// A one-second real-time pause comes before each command phase,
							// including every later round reached from ラウンド終了判定.
							yield return new WaitForSecondsRealtime(1f);
							loop_time = Time.realtimeSinceStartup;
							_views.isClickSkip = false;
							// skipBakUp is restored every round, so the click-skip value saved at
							// 戦闘前会話 comes back each time.
							battleView.isClick = skipBakUp;

							CoreSystem.SoundManager.SoundManager5.Instance.StopAtoms();
							testViwe.initiativeView.text = "";
							Debug.Log("++コマンド入力++");
							Debug.Log("・自軍⇨敵軍 の目標リスト："+string.Join("/", calc.Player2EnemyTargetList.ConvertAll<string>(a => a.ToString()).ToArray()));
							Debug.Log("・敵軍⇨自軍 の目標リスト："+string.Join("/", calc.Enemy2PlayerTargetList.ConvertAll<string>(a => a.ToString()).ToArray()));

							calc.RoundBattleSkillInitialize();
							yield return new WaitForSecondsSkipFunc( -1, () => _views.isMove > 0 && _views.isAction > 0 );

							// Encounters, and auto rounds after autoSkip is latched, skip the
							// menu. An encounter queues an encounter script tag and clears
							// tagThrough so that tag is played. An auto round goes to playback
							// with whatever tagCode holds.
							if( (battleView.isAuto && autoSkip) || !gamedata.battleData.mode ) {
								Debug.Log("自動行動 or エンカウント");
								yield return new WaitForSecondsSkipFunc( -1, () => _views.isAction > 0 );
								if( !gamedata.battleData.mode ) {
									isEncount = true;
									tagThrough = false;
									tagCode.Add( exec.CreateEncountScript() );
								}
								procWaitSwitch = 2;
							} else {
								// Manual path: status panels unlock, icons and buttons come on,
								// and the loop waits in sub-step 1 until ui.commandMode changes.
								main.StatusAllUnLock();
								field.AllDiviIconSwitch( true );
								isBattling = false;
								isInputMenu = true;
								battleView.SetNavigation();
								procWaitSwitch = 1;
								CoreSystem.SoundManager.SoundManager5.Instance.StopAtoms();
								Debug.Log("コマンド入力待ち");
								Debug.Log(CoreModalControl.Instance.activeGameObject.name);
								ui.ButtonsFullSwitch(true);
								isInput = true;
							}
							#endregion
							break;

						case BattleProc.戦闘前処理 : root.Add("戦闘前処理");
							#region 戦闘前処理
							loop_time = Time.realtimeSinceStartup;
							// In encounter mode, sub-step 2 now refreshes the encounter panel
							// instead of playing tags. This lasts until the next round's コマンド入力 or
							// 戦闘勝敗判定 clears the flag.
							if( !gamedata.battleData.mode ) { tagThrough = true; }
							isInputMenu = false;
							_views.isClickSkip = false;
							isBattling = true;
							ui.ButtonsFullSwitch( false );
							// autoSkip is latched here, which is why auto bypasses コマンド入力 only
							// from the second round on.
							if(battleView.isAuto) { autoSkip=true; }
							if( _views.hoarseness ) { CoreSystem.SoundManager.SoundManager5.Instance.PlayAtoms("effectaudio/" + DataSetDef.STR_BATTLE_SOUNDS[7]); }
							firstAttack = false;
							tacticsLoop = false;
							procPhaseLoopCount = 0;
							// Initiative for the round is computed here. ラウンド戦闘 then compares
							// calc.initiativeListNo with the list's count to end the round.
							calc.GetInitiative();
							calc.ViewInitiative();
							procPhaseLoopCount = 0;
							Debug.Log($"タグコード：<color=#4169e1>{battleProc}</color>-tagCode.Count={tagCode.Count}");
							if( tagCode.Count > 0 ) {
								procWaitSwitch = 2;
							} else {
								procWaitSwitch = 4;
							}
							#endregion
							break;
						case BattleProc.ラウンド戦闘 : root.Add("ラウンド戦闘＆戦術");
							#region ラウンド戦闘＆戦術
							loop_time = Time.realtimeSinceStartup;
							_views.isClickSkip = false;
							// tacCount restarts so the following 陣営戦術 passes count from 1.
							tacCount = 0;
							calc.TacticsO001O004ExecCalc();
							calc.BackUpDivision();
							// Divisions are visited in slot order 0, 3, 1, 4, 2, then slot 5 for
							// every later index. The first division whose tactics yield tags ends
							// the scan: the break sits after the inner switch has closed, so it
							// leaves the for loop.
							for( int i = 0 ; i < calc.battleDivision.Count ; i++ ) {
								int num;
								switch( i ) {
									case 4: num = 2; break;
									case 3: num = 4; break;
									case 2: num = 1; break;
									case 1: num = 3; break;
									case 0: num = 0; break;
									default: num = 5; break;
								}
								// Tactics3 is tried only at the start of the initiative order
								// (initiativeListNo 0), Tactics2 on any pass. Both need theWorld
								// off, an enabled division with tactics set, and
								// enableTacticsSkill at 0.
								if( !calc.theWorld && calc.initiativeListNo == 0 && calc.battleDivision[num].ENABLE && calc.battleDivision[num].work.enableTacticsSkill == 0 && !calc.battleDivision[num].tactics.IsNull() ) {
									tagCode = calc.SkillBattleTactics3( num );
									if( tagCode.Count > 0 ) { break; }
								}
								if( !calc.theWorld && calc.battleDivision[num].ENABLE && calc.battleDivision[num].work.enableTacticsSkill == 0 && !calc.battleDivision[num].tactics.IsNull() ) {
									tagCode = calc.SkillBattleTactics2( num );
									if( tagCode.Count > 0 ) { break; }
								}
							}
							// With no tactics tags, tactics effects are reset and a unit action
							// from SkillBattleUnit is used instead.
							if( tagCode.Count == 0 ) {
								exec.ResetTacticsEffects();
								tagCode = calc.SkillBattleUnit();
							}
							Debug.Log($"タグコード：<color=#4169e1>{battleProc}</color>-tagCode.Count={tagCode.Count}");
							if( tagCode.Count > 0 ) {
								procWaitSwitch = 2;
								roundBattling = true;
							} else {
								procWaitSwitch = 4;
								roundBattling = false;
							}

							// Once the initiative index reaches the list's end, the round's combat
							// is over even if this pass produced tags, so after playback NextProc
							// moves on to 継続前戦術.
							if( calc.initiativeListNo == calc.initiativeList.Count ) {
								Debug.Log("//ラウンド戦闘終了フラグ");
								roundBattling = false;
							} 
							local_time = Time.realtimeSinceStartup;
							#endregion
							break;
						case BattleProc.陣営戦術 : root.Add("陣営戦術処理(追加分)");
							#region 陣営戦術処理
							loop_time = Time.realtimeSinceStartup;

							_views.isClickSkip = false;
							// Each extra pass handles one more legion. NextProc repeats while
							// tacCount < legionScope[1] - 1, so with 3 legions passes 1 and 2 run
							// before the loop returns to ラウンド戦闘.
							tacCount++;
							tagCode = calc.NextTagTactics( tacCount );
							Debug.Log($"タグコード：<color=#4169e1>{battleProc}</color>-tagCode.Count={tagCode.Count}");
							if( tagCode.Count > 0 )
							{
								procWaitSwitch = 2;
								roundBattling = true;
							}
							else
							{
								procWaitSwitch = 4;
								roundBattling = false;
							}
							#endregion
							break;
						case BattleProc.継続前戦術 : root.Add("継続前戦術");
							#region 継続前戦術処理
							loop_time = Time.realtimeSinceStartup;

							_views.isClickSkip = false;
							tacCount = 0;
							// Same visiting order as ラウンド戦闘, but each candidate first resets every
							// division's damages and then tries Tactics4.
							for( int i = 0 ; i < calc.battleDivision.Count ; i++ ) {
								int num;
								switch( i ) {
									case 4: num = 2; break;
									case 3: num = 4; break;
									case 2: num = 1; break;
									case 1: num = 3; break;
									case 0: num = 0; break;
									default: num = 5; break;
								}
								if( !calc.theWorld && calc.battleDivision[num].ENABLE && calc.battleDivision[num].work.enableTacticsSkill == 0 && !calc.battleDivision[num].tactics.IsNull() ) {
									for( int j = 0 ; j < calc.battleDivision.Count ; j++ ) { calc.battleDivision[j].BattleDamagesInit(); }
									tagCode = calc.SkillBattleTactics4( num );
									if( tagCode.Count > 0 ) { break; }
								}
								// Reaching the last index with no tags marks this round's
								// pre-continuation tactics as finished.
								if( tagCode.Count == 0 && i == calc.battleDivision.Count - 1 ) { tacticsLoop = true; }
							}
							Debug.Log($"タグコード：<color=#4169e1>{battleProc}</color>-tagCode.Count={tagCode.Count}");
							if( tagCode.Count > 0 ) {
								procWaitSwitch = 2;
								roundBattling = true;
							} else {
								procWaitSwitch = 4;
								roundBattling = false;
							}
							#endregion
							break;
						case BattleProc.継続前陣営戦術: root.Add("継続前陣営戦術処理(追加分)");
							#region 陣営戦術処理
							loop_time = Time.realtimeSinceStartup;

							_views.isClickSkip = false;
							// Same pass counting as 陣営戦術, but the last pass leads to 継続効果計算.
							tacCount++;
							tagCode = calc.NextTagTactics(tacCount);
							Debug.Log($"タグコード：<color=#4169e1>{battleProc}</color>-tagCode.Count={tagCode.Count}");
							if(tagCode.Count > 0) {
								procWaitSwitch=2;
								roundBattling=true;
							} else {
								procWaitSwitch=4;
								roundBattling=false;
							}
							#endregion
							break;
						case BattleProc.継続効果計算 : root.Add("継続効果計算");
							#region 継続効果計算処理
							loop_time = Time.realtimeSinceStartup;
							calc.barrierAbsorption = DataSetDef.SetInitialize<int>( DataSetDef.BATTLECALC_BATTLEDIVISION_COUNT , 0 );
							// 戦闘前処理 reset procPhaseLoopCount to 0, so damages are reset only on a
							// round's first pass.
							if( procPhaseLoopCount == 0 ) { for( int i = 0 ; i < calc.battleDivision.Count ; i++ ) { calc.battleDivision[i].BattleDamagesInit(); } }
							// While theWorld is set, tactics effects are kept and the end skills
							// are not fired; ラウンド終了判定 clears the flag.
							if( !calc.theWorld ) {
								exec.ResetTacticsEffects();
								calc.EndSkillIgnition();
							}

							procWaitSwitch = 4;
							#endregion
							break;
						case BattleProc.継続効果処理 : root.Add("継続効果処理");
							#region 戦闘継続処理
							loop_time = Time.realtimeSinceStartup;
							_views.isClickSkip = false;
							if( gamedata.battleData.mode ) { tagCode = exec.TagEndSkillIgnition(); }
							// Repeats like 開幕効果処理, for legionScope[1] passes in all before
							// ラウンド終了判定.
							procPhaseLoopCount++;
							Debug.Log($"タグコード：<color=#4169e1>{battleProc}</color>-tagCode.Count={tagCode.Count}");
							if( tagCode.Count > 0 ) {
								procWaitSwitch = 2;
								roundBattling = true;
							} else {
								procWaitSwitch = 4;
								roundBattling = false;
							}
							#endregion
							break;
						case BattleProc.ラウンド終了判定 : root.Add("ラウンド終了判定");
							#region ラウンド終了判定
							loop_time = Time.realtimeSinceStartup;
							calc.theWorld = false;
							isEncount = false;
							Debug.Log("<color=red>ラウンド継続判定　roundCount:"+gamedata.battleCount);
							CoreSystem.SoundManager.SoundManager5.Instance.StopAtoms();
							// battleCount is decremented once per continuing round. The battle
							// ends when it is 1, or when calc reports that one side is wiped out.
							if( gamedata.battleCount == 1 || calc.CheckAllDeath() ) {
								Debug.Log("戦闘終了");
								procNextRound = false;
								isBattling = false;
							} else {
								Debug.Log("戦闘継続");
								gamedata.DecBattleCount();
								// Each enabled division ends its round and gets tactics
								// re-enabled. Then the next round's tactics, field tags, targets
								// and weather are set up.
								foreach( var div in calc.battleDivision ) {
									if( div.ENABLE ) {
										div.RoundEnd();
										div.work.enableTacticsSkill = 0;
										div.work.InitG001005();
									}
								}
								calc.StatusDivisionAll();
								calc.SetEnemyTactics();
								calc.InitTactics();
								tagCode.AddRange( exec.SetFieldTag( null ) );
								for( int i = 0 ; i < calc.tacticsEffectPanel.Count ; i++ ) { calc.tacticsEffectPanel[i].Remove( "治" ); }
								tagCode.Add( exec.CreateTacticsEffectTag( calc.tacticsEffectPanel , false ) );
								tagCode.AddRange( exec.TagMake( true ) );
								calc.SetTargetList();
								main.TargetFullSetter();
								battleView.ChangeWeather();
								// nextRound is the last tag of the round-change playback.
								tagCode.Add( "nextRound" );
								procNextRound = true;
							}
							Debug.Log($"タグコード：<color=#4169e1>{battleProc}</color>-tagCode.Count={tagCode.Count}");
							procWaitSwitch = 2;
							// Lets the coming playback's callback unlock input.
							calc.unLockFlag = true;
							#endregion
							break;
						case BattleProc.報酬効果処理 : root.Add("報酬効果処理");
							#region 報酬処理
							loop_time = Time.realtimeSinceStartup;
							CoreSystem.SoundManager.SoundManager5.Instance.StopAtoms();
							// Retreat and win skip jump past this work (see Escape); a wipe-out
							// still runs it.
							calc.RewardSkill();
							procWaitSwitch = 4;
							#endregion
							break;
						case BattleProc.戦闘勝敗判定 : root.Add("戦闘勝敗判定処理");
							#region 戦闘終了処理
							loop_time = Time.realtimeSinceStartup;
							// Cleared so only result tags play. In encounter mode tagThrough is
							// dropped so these tags reach the view.
							tagCode.Clear();
							if( !gamedata.battleData.mode ) {
								tagThrough = false;
								isEncount = false;
								tagCode.Add( "LastStatusUpdata" );
								tagCode.Add( "explosion" );
								tagCode.Add( "standbyUpdata" );
							}
							// command carries the choice from sub-step 1 (in battle, win skip or
							// retreat) into CheckResult.
							tagCode.Add( "viewResult " + calc.CheckResult( command ) );
							Debug.Log($"タグコード：<color=#4169e1>{battleProc}</color>-tagCode.Count={tagCode.Count}");
							procWaitSwitch = 2;
							#endregion
							break;
						case BattleProc.戦闘後会話 : root.Add("戦闘後会話");
							#region 戦闘後会話
							loop_time = Time.realtimeSinceStartup;
							if( procScript ) {
								// The second argument is true for results -1 and -3; WinSkip
								// stores -3.
								tagCode = exec.PostScriptEvent( calc.battleDivision[battleEventDivision].enemyDivision.script , gamedata.battleData.result == -1 || gamedata.battleData.result == -3 );
								isBattling = true;
							}
							Debug.Log($"タグコード：<color=#4169e1>{battleProc}</color>-tagCode.Count={tagCode.Count}");
							// In encounter mode the post-talk tags are not played, and the phase
							// goes straight to sub-step 4.
							if( tagCode.Count > 0 && gamedata.battleData.mode ) {
								procWaitSwitch = 2;
							} else {
								procWaitSwitch = 4;
							}
							#endregion
							break;
						case BattleProc.戦闘結果表示 : root.Add("戦闘結果表示");
							#region 戦闘結果表示
							loop_time = Time.realtimeSinceStartup;
							isBattling = false;
							ResultCode resultCode = new ResultCode();
							// CreateResultTag fills resultCode, which is then passed to
							// FinalBattleTag; that final entry is appended to
							// gamedata.finalViewList.
							tagCode = exec.CreateResultTag( ref resultCode );
							var finalCode = exec.FinalBattleTag( resultCode );
							gamedata.finalViewList.Add( finalCode );
							// loopEndFlg makes sub-step 4 break out after this phase's tags have
							// played, before NextProc runs.
							loopEndFlg = true;
							Debug.Log($"タグコード：<color=#4169e1>{battleProc}</color>-tagCode.Count={tagCode.Count}");
							if( gamedata.battleData.mode ) {
								procWaitSwitch = 2;
							} else {
								procWaitSwitch = 4;
							}
							#endregion
							break;
						// procWaitSwitch stays 0, so the loop stays on this phase and logs again
						// next frame.
						default:
							#region エラー
							CDebug.SysError($"{battleProc} => 戦闘行動状態(battleProc)が未定義の状態です。");
							break;
						#endregion

						case BattleProc.エフェクトテスト:
							#region テスト
							Debug.Log("エフェクトテスト用");
							_views.isClickSkip = false;
							isBattling=true;
							// Builds one random test attack with effectTest's settings. NextProc
							// cycles テスト入力 → エフェクトテスト → テスト終了 → テスト入力.
							tagCode = TestRoundRoutine( 0, effectTest.range, effectTest.protection, effectTest.display, effectTest.particleFiles, effectTest.soundFiles );
							procWaitSwitch = 2;
							#endregion
							break;
						case BattleProc.テスト終了:
							#region テスト終了
							Debug.Log("エフェクトテスト終了");
							procWaitSwitch = 2;
							#endregion
							break;
						case BattleProc.テスト入力:
							#region テスト入力
							Debug.Log("エフェクトテスト入力");
							isBattling=false;
							// Waits in sub-step 1 for a UI command, as the command phase does.
							procWaitSwitch = 1;
							#endregion
							break;
					}
					#endregion
					#endregion
				}

				else if( procWaitSwitch == 1 ) {
					#region ■処理進行制御
					// Polls commandMode every frame; each handled command resets it to NULL so it
					// acts once.
					if( ui.commandMode != BattleUiHandler.CommandMode.NULL ) {
						Debug.Log($"<color={debugColorsProc[procWaitSwitch]}>[procWaitSwitch:1]</color> <color=blue>処理移行コマンド入力：.commandMode={ui.commandMode}</color>");
						switch( ui.commandMode ) {
							case BattleUiHandler.CommandMode.勝利Skip :
								// procWaitSwitch returns to 0 with battleProc unchanged, so コマンド入力
								// runs again. WinSkip, started now or by the dialog's Yes, later
								// redirects the loop.
								isInput = false;
								Debug.Log($"勝利スキップボタン：{ui.commandMode}");
								procWaitSwitch = 0;
								ui.commandMode = BattleUiHandler.CommandMode.NULL;
								command = DataSetDef.ENUM_RESULT.skip勝利;
								if( OptionSaveSet.Save.defaultOption.optionDialog ) {
									DialogControl.QueueDialog("戦闘をスキップしますか？","戦闘は勝利となりますが、\n経験値や戦利品は入手できません。",OnSkipCallback , DialogControl.Mode.YesNo);
								} else {
									StartCoroutine(WinSkip());
								}
								break;
							case BattleUiHandler.CommandMode.撤退 :
								isInput = false;
								Debug.Log($"撤退ボタン:{ui.commandMode}");
								procWaitSwitch = 0;
								ui.commandMode = BattleUiHandler.CommandMode.NULL;
								command = DataSetDef.ENUM_RESULT.撤退;
								if( OptionSaveSet.Save.defaultOption.optionDialog ) {
									DialogControl.QueueDialog("戦闘から撤退しますか？","この戦闘は敗北となり、\n経験値や戦利品は入手できません。",OnEscapeCallback , DialogControl.Mode.YesNo);
								} else {
									StartCoroutine(Escape());
								}
								break;
							case BattleUiHandler.CommandMode.戦闘開始 :
								Debug.Log($"戦闘開始ボタン:{ui.commandMode}");
								// Confirms the commands: sub-step 4 then advances to 戦闘前処理.
								procWaitSwitch = 4;
								ui.commandMode = BattleUiHandler.CommandMode.NULL;
								command = DataSetDef.ENUM_RESULT.戦闘中;
								CoreSystem.SoundManager.SoundManager5.Instance.PlaySound("","effectaudio/SE0850_systemse.06");
								break;
							default :
								// Any other command re-runs the current phase with input unlock
								// enabled.
								calc.unLockFlag = true;
								ui.commandMode = BattleUiHandler.CommandMode.NULL;
								command = DataSetDef.ENUM_RESULT.戦闘中;
								procWaitSwitch = 0;
								break;
						}
					}
					#endregion
				}

				else if( procWaitSwitch == 2 ) {
					// After 戦闘前処理 in encounter mode, the phase's tags are dropped unplayed and
					// only the encounter panel refreshes.
					if( tagThrough ) {
						#region ●＜エンカウント情報更新＞
						Debug.Log($"<color={debugColorsProc[procWaitSwitch]}>[procWaitSwitch:2]</color> <color=blue>エンカウント中につきタグ解析実行処理を行わない。</color>");
						encountpanel.EncountUpdata();
						procWaitSwitch = 4;
						#endregion
					} else {
						#region ●＜タグ記述部分実行＞
						Debug.Log($"<color={debugColorsProc[procWaitSwitch]}>[procWaitSwitch:2]</color> <color=blue>タグ実行(タグ数：{tagCode.Count})</color>");
						TagExec( tagCode );
						procWaitSwitch = 3;
						#endregion
					}
					// TagExec has already passed each string to the view's cue, so clearing the
					// list leaves that playback in place and gives the next phase an empty list.
					tagCode.Clear();
					if( root.Contains( "ラウンド戦闘＆戦術" ) ) {
						local_time = Time.realtimeSinceStartup - local_time;
						Debug.Log( $"--[計算～実行間の処理時間[{procWaitSwitch}]：{local_time.ToString( "0.00000" )}] root={string.Join("/",root.ToArray() )}" );
					}
					local_time = Time.realtimeSinceStartup;
				}

				else if( procWaitSwitch == 3 ) {
					#region ●＜描画終了待機＞
					// OnCallback sets tagExec when the cue finishes. It is cleared here so the
					// next playback waits afresh.
					if( tagExec ) {
						Debug.Log($"<color={debugColorsProc[procWaitSwitch]}>[procWaitSwitch:3]</color> <color=blue>タグ実行待機解除</color>");
						procWaitSwitch = 4;
						tagExec = false;
					}
					#endregion
				}

				else if( procWaitSwitch == 4 ) {
					#region ●＜次の処理へ＞
					local_time = Time.realtimeSinceStartup - local_time;
					Debug.Log( $"--[実行～終了の処理時間[{procWaitSwitch}]：{local_time.ToString( "0.00000" )}] root={string.Join( "/" , root.ToArray() )}" );
					var time = Time.realtimeSinceStartup - loop_time;
					string initiative = "0/0";
					if( root.Contains( "ラウンド戦闘＆戦術" ) ) { initiative = calc.initiativeListNo + "/" + calc.initiativeList.Count; }
					// Logs the phase time along with the generation-0 GC count, and the initiative
					// position when round combat ran.
					Debug.Log( $"--[メインループ処理時間[{initiative}]<{GC.CollectionCount( 0 )}>：{time.ToString( "0.00000" )}] root={string.Join( "/" , root.ToArray() )}" );
					root.Clear();

					// The break comes before NextProc, so 戦闘結果表示 is the last phase.
					if( loopEndFlg ) { break; }
					Debug.Log($"<color={debugColorsProc[procWaitSwitch]}>[procWaitSwitch:4]</color> <color=blue>処理進行:{battleProc}</color>");
					NextProc();
					procWaitSwitch = 0;
					#endregion
				}
				yield return null;
			}
			#endregion

			Debug.Log("戦闘結果表示終了待機");
			// Waits on the result screen's IsShow state before teardown.
			yield return new WaitForSecondsSkipFunc( -1 , () => result.IsShow );

			Debug.Log("戦闘終了処理");
			CoreSystem.AssetLoad.AssetBundleUnMountContains("effectaudio");
			CoreSystem.AssetLoad.AssetBundleUnMountContains("voiceaudio");
			CoreSystem.AssetLoad.AssetBundleUnMountContains("musicaudio");
			CoreSystem.AssetLoad.AssetBundleUnMountContains("backimage");
			CoreSystem.AssetLoad.AssetBundleUnMountContains("particle");
			gamedata.IncCountBattle();
			Debug.Log("ターン内戦闘回数加算："+gamedata.countBattle);
			// Battle HP and calc's work data are cleared after the battle count is incremented.
			for( int i = 0 ; i < calc.BTL_Player.Count ; i++ ) { calc.BTL_Player[i].ClearBattleHPAll(); }
			calc.ClearBTLWork();
			calc.BackUpDivLeaderPop();

			Debug.Log("<color=red><b>---メインループ終了---</b></color>");
			// Selector launches return to the selector scene. Otherwise the code loads MapScene
			// when the root manager has started, and stays in this scene if not.
			if( selector ) {
				Debug.Log("＋＋＋バトルセレクターに戻る");
				SceneManager.LoadScene( "BattleSelector" );
			} else {
				Debug.Log("gamedata.battleSetting.result:"+gamedata.battleData.result);
				if( CoreSystem.RootManager.RootManager.isStart ) {
					Debug.Log("＋＋＋マップシーンに戻る");
					SceneManager.LoadScene( "MapScene" );
				} else {
					Debug.Log("ーーー直起動による処理終了");
				}
			}
		}

		public void ReturnSelect(ButtonEventData b) {
			SceneManager.LoadScene( "BattleSelecter" );
		}

		private void OnEscapeCallback(bool b) {
			if( b ) { StartCoroutine( Escape() ); }
		}

		/// <summary>
		/// Sends the loop to the end of the battle. With battleProc at 報酬効果処理 and procWaitSwitch at
		/// 4, the next sub-step 4 advances straight to 戦闘勝敗判定, so calc.RewardSkill does not run.
		/// The result is set to 3.
		/// </summary>
		private IEnumerator Escape() {
			yield return new WaitForSecondsSkipFunc(-1,()=>!isInput);
			Debug.Log("撤退<color=red>開始</color>");
			Debug.Log("procWaitSwitch="+procWaitSwitch);
			battleProc = BattleProc.報酬効果処理;
			procWaitSwitch = 4;
			escape = true;
			gamedata.battleData.result = 3;
		}

		private void OnSkipCallback(bool b) {
			if( b ) { StartCoroutine( WinSkip() ); }
		}

		/// <summary>
		/// Same redirect as Escape, but stores result -3, which makes 戦闘後会話 pass true to
		/// PostScriptEvent.
		/// </summary>
		private IEnumerator WinSkip() {
			yield return new WaitForSecondsSkipFunc(-1,()=>!isInput);
			Debug.Log("勝利スキップ<color=red>開始</color>");
			Debug.Log("procWaitSwitch="+procWaitSwitch);
			battleProc = BattleProc.報酬効果処理;
			procWaitSwitch = 4;
			winskip = true;
			gamedata.battleData.result = -3;
		}

		void NextProc() {
			float time = Time.realtimeSinceStartup;
			bool allDeath = false;

			Debug.Log("現在の処理から次の処理へ移行する:"+roundBattling.ToString());
			Debug.Log($"<color=#4169e1>　　⇨ 今の処理：{battleProc}</color>");

			// After these phases, a wipe-out jumps to 報酬効果処理 and skips the table, so that phase's
			// work runs next.
			if( battleProc == BattleProc.戦闘前処理 || battleProc == BattleProc.ラウンド戦闘 || battleProc == BattleProc.継続前戦術 || battleProc == BattleProc.ラウンド終了判定 ) {
				if( calc.CheckAllDeath() ) {
					Debug.Log("全滅による戦闘終了");
					battleProc = BattleProc.報酬効果処理;
					allDeath = true;
				}
			}

			if( !allDeath ) {
				Debug.Log( $"【{battleProc}】処理移行判定(ラウンド戦闘中？:{roundBattling.ToString()})(戦術陣営処理中？:{calc.tacTarget})" );

				if( battleProc == BattleProc.開幕効果処理 || battleProc == BattleProc.継続効果処理 ) {
					Debug.Log($"開幕継続ループカウント:{procPhaseLoopCount} 最小レギオン数:{legionScope[0]} 最大レギオン数:{ legionScope[1] }");
				}

				// Transition table, read top to bottom. 開幕効果処理 and 継続効果処理 repeat while
				// procPhaseLoopCount < legionScope[1]. ラウンド戦闘 goes to 陣営戦術 when roundBattling,
				// calc.tacTarget and more than one legion hold, repeats while roundBattling, and
				// otherwise goes to 継続前戦術. 継続前戦術 goes to 継続前陣営戦術 under the tacTarget and legion
				// test, otherwise repeats until tacticsLoop. ラウンド終了判定 returns to コマンド入力 when
				// procNextRound is set. Anything unmatched maps to 戦闘結果表示.
				battleProc = battleProc == BattleProc.テスト入力 ? BattleProc.エフェクトテスト :
				battleProc == BattleProc.エフェクトテスト ? BattleProc.テスト終了 :
				battleProc == BattleProc.テスト終了 ? BattleProc.テスト入力 :
				battleProc == BattleProc.初期設定 ? BattleProc.アシスト :
				battleProc == BattleProc.アシスト ? BattleProc.開幕効果計算 :
				battleProc == BattleProc.開幕効果計算 ? BattleProc.開幕効果処理 :
				battleProc == BattleProc.開幕効果処理 ? procPhaseLoopCount < legionScope[1] ? BattleProc.開幕効果処理 : BattleProc.スタンバイ :
				battleProc == BattleProc.スタンバイ ? BattleProc.戦闘前会話 :
				battleProc == BattleProc.戦闘前会話 ? BattleProc.コマンド入力 :
				battleProc == BattleProc.コマンド入力 ? BattleProc.戦闘前処理 :
				battleProc == BattleProc.戦闘前処理 ? BattleProc.ラウンド戦闘 :
				battleProc == BattleProc.ラウンド戦闘 ? roundBattling && calc.tacTarget && legionScope[1] > 1 ? BattleProc.陣営戦術 : roundBattling ? BattleProc.ラウンド戦闘 : BattleProc.継続前戦術 :
				battleProc == BattleProc.陣営戦術 ?
				tacCount < legionScope[1] - 1 ? BattleProc.陣営戦術 :
				BattleProc.ラウンド戦闘 :
				battleProc == BattleProc.継続前戦術 ? calc.tacTarget && legionScope[1] > 1 ? BattleProc.継続前陣営戦術 : !tacticsLoop ? BattleProc.継続前戦術 : BattleProc.継続効果計算 :
				battleProc == BattleProc.継続前陣営戦術 ?
				tacCount < legionScope[1] - 1 ? BattleProc.継続前陣営戦術 :
				BattleProc.継続効果計算 :
				battleProc == BattleProc.継続効果計算 ? BattleProc.継続効果処理 :
				battleProc == BattleProc.継続効果処理 ? procPhaseLoopCount < legionScope[1] ? BattleProc.継続効果処理 : BattleProc.ラウンド終了判定 :
				battleProc == BattleProc.ラウンド終了判定 ? procNextRound ? BattleProc.コマンド入力 : BattleProc.報酬効果処理 :
				battleProc == BattleProc.報酬効果処理 ? BattleProc.戦闘勝敗判定 :
				battleProc == BattleProc.戦闘勝敗判定 ? BattleProc.戦闘後会話 :
				battleProc == BattleProc.戦闘後会話 ?
				BattleProc.戦闘結果表示 :
				BattleProc.戦闘結果表示;
			}

			time = Time.realtimeSinceStartup - time;
			Debug.Log( $"--[次処理移行-処理時間：{time.ToString( "0.00000" )}] 次の処理={battleProc}" );
		}

		/// <summary>
		/// Keeps the auto badge in step with _views.isAuto and calls SetActive only when the value
		/// changes.
		/// </summary>
		private void Update() {
			if( !autoImage ) {
				if( _views.isAuto ) {
					autoImage = true;
					auto.SetActive( true );
				}
			} else if( !_views.isAuto ) {
				autoImage = false;
				auto.SetActive( false );
			}
		}

		public override void OnKeyUpdate() {
		}

		public override void OnRightClick() {
		}

		/// <summary>
		/// A click cancels auto battle, but only while a battle step is running; with auto off,
		/// while the view plays a phase's tags, it skips their animations.
		/// </summary>
		public override void OnClick() {
			Debug.Log("BattleControl.OnClick()");
			if(battleView.isAuto&&isBattling){
				autoImage = false;
				_views.isAuto=false;
				auto.SetActive(false);
				Debug.Log("自動戦闘キャンセル");
			} else if(!battleView.isAuto&&battleView.isWarfare){
				OnNext();
			}
		}

		private List<string> BattleLogs() {
			return new List<string>();
		}

		private List<string> BattleTags() {
			return new List<string>();
		}

		/// <summary>
		/// Releases the view's current wait.
		/// </summary>
		public void OnNext() {

			battleView.WaitReleaser();
		}

		/// <summary>
		/// Logs each player and enemy division that holds any unit, with its leader and a member
		/// list of DIVISIONDATASET_DIVS entries in which empty slots read "none".
		/// </summary>
		void ViewDivision() {
			foreach( var divi in divisions.player ) {
				if( divi.CheckUnit() != 0 ) {
					Debug.Log("自軍 リーダーチェック："+divi.CheckUnit( divi.leader ).ToString());
					Debug.Log($"自軍師団：{divi.unique} [Leader{divi.leader}:{divi.unit[divi.leader].unique}]");
					var member = DataSetDef.SetInitialize<string>( DataSetDef.DIVISIONDATASET_DIVS , "" );
					for( int i = 0 ; i < divi.unit.Count ; i++ ) {
						if( divi.CheckUnit( i ) ) {
							member[i] = divi.unit[i].unique;
						} else {
							member[i] = "none";
						}
					}
					Debug.Log("　メンバー："+string.Join("/",member.ToArray() ) );
				}
			}

			foreach( var divi in divisions.enemy ) {
				if( divi.CheckUnit() != 0 ) {
					Debug.Log($"敵軍 リーダーチェック（{divi.leader}）：{divi.CheckUnit( divi.leader )}");
					Debug.Log($"敵軍師団：{divi.unique} [Leader{divi.leader}:{divi.unit[divi.leader].unique}]");
					var member = DataSetDef.SetInitialize<string>( DataSetDef.DIVISIONDATASET_DIVS , "" );
					for( int i = 0 ; i < divi.unit.Count ; i++ ) {
						if( divi.CheckUnit( i ) ) {
							member[i] = divi.unit[i].unique;
						} else {
							member[i] = "none";
						}
					}
					Debug.Log("　メンバー："+string.Join("/",member.ToArray() ) );
				}
			}
		}

		void ViewDivisionUnit() {
			for( int divLen = 0 ; divLen < calc.battleDivision.Count ; divLen++ ) {
				if( !calc.battleDivision[divLen].unique.IsEmpty() ) {
					Debug.Log($"敵師団番号：{calc.battleDivision[divLen].index}：{calc.battleDivision[divLen].unique}");
					for( int unitLen = 0 ; unitLen < calc.battleDivision[divLen].unit.Count ; unitLen++ ) {
						if( calc.battleDivision[divLen].CheckUnit( unitLen ) ) {
							Debug.Log($"　[{calc.battleDivision[divLen].index}]{calc.battleDivision[divLen].unit[unitLen].unique}の師団番号：{calc.battleDivision[divLen].unit[unitLen].division}");
						}
					}
				}
			}
		}

		/// <summary>
		/// Each property re-reads UserDataSet on every access, so it follows whatever save is
		/// current.
		/// </summary>
		private DataSet.LDUnitDataSet unitDataSet { get { return UserDataSet.unitDataSet; } }
		private DataSet.UnitDataControl unitdata { get { return UserDataSet.Save.unitData; } }
		private DataSet.DivisionDataControl divisions { get { return UserDataSet.Save.divisions; } }
		private DataSet.GameData gamedata { get { return UserDataSet.Save.gameData; } }

		List<DataSet.DivisionData> players { get { return UserDataSet.Save.divisions.player; } }
		List<DataSet.DivisionData> enemys { get { return UserDataSet.Save.divisions.enemy; } }

		/// <summary>
		/// Builds three player divisions of six units each. Slot j of division i points at player
		/// unit i*6+j (division 2, slot 3 → unit 15), and each unit gets two random titles. At
		/// least 18 player units must exist.
		/// </summary>
		void CreatePlayerTest() {
			divisions.player = new List<DataSet.DivisionData>();
			for( int i = 0 ; i < 3 ; i++ ) {
				var divi = new DataSet.DivisionData();
				divi.force = 0;
				divi.leader = 0;
				divi.dominion = 0;
				divi.index = i;
				divi.unique = string.Format( "第{0}機械化歩兵師団" , UnityEngine.Random.Range( 1 , 1000 ) );
				for( int j = 0 ; j < 6 ; j++ ) {
					DataSet.TitleDataSet medal1;
					// Draws again until a title passes the filter, so titleDataSet needs a title
					// with medal[0] not 99 and pos 0 or 1. The second loop likewise needs one with
					// pos 0 or 2.
					while( true ) {
						medal1 = UserDataSet.titleDataSet[UnityEngine.Random.Range( 0 , UserDataSet.titleDataSet.Count )];
						if( medal1.medal[0] != 99 && (medal1.pos == 0 || medal1.pos == 1) ) { break; }
					}
					DataSet.TitleDataSet medal2;
					while( true ) {
						medal2 = UserDataSet.titleDataSet[UnityEngine.Random.Range( 0 , UserDataSet.titleDataSet.Count )];
						if( medal2.medal[0] != 99 && (medal2.pos == 0 || medal2.pos == 2) ) { break; }
					}
					UserDataSet.Save.unitData.player[i * 6 + j].titles[0].name = medal1.name;
					UserDataSet.Save.unitData.player[i * 6 + j].titles[1].name = medal2.name;
					divi.divs[j] = i * 6 + j;
				}
				divisions.player.Add( divi );
			}
			foreach( var e in divisions.player ) { Debug.Log($"自軍師団構成員：{string.Join("/", e.unit.ConvertAll<string>(a => a.unique).ToArray())}"); }
		}

		void CreateEnemyTest() {
			// Appends 18 enemy units built from unitDataSet entries 18 to 35, then wires them as
			// CreatePlayerTest does. The divisions address them as indices 0 to 17, so the enemy
			// list must start empty.
			for( int i = 0 ; i < 18 ; i++ ) { UserDataSet.Save.unitData.enemy.Add( new DataSet.UnitData( unitDataSet[i + 18] , i , -1 ) ); }
			divisions.enemy = new List<DataSet.DivisionData>();
			for( int i = 0 ; i < 3 ; i++ ) {
				var divi = new DataSet.DivisionData();
				divi.force = 0;
				divi.leader = 0;
				divi.dominion = 1;
				divi.index = i;
				divi.unique = string.Format( "第{0}攻殻機動師団" , UnityEngine.Random.Range( 1 , 1000 ) );
				for( int j = 0 ; j < 6 ; j++ ) {
					DataSet.TitleDataSet medal1;
					while( true ) {
						medal1 = UserDataSet.titleDataSet[UnityEngine.Random.Range( 0 , UserDataSet.titleDataSet.Count )];
						if( medal1.medal[0] != 99 && (medal1.pos == 0 || medal1.pos == 1) ) { break; }
					}
					DataSet.TitleDataSet medal2;
					while( true ) {
						medal2 = UserDataSet.titleDataSet[UnityEngine.Random.Range( 0 , UserDataSet.titleDataSet.Count )];
						if( medal2.medal[0] != 99 && (medal2.pos == 0 || medal2.pos == 2) ) { break; }
					}
					UserDataSet.Save.unitData.enemy[i * 6 + j].titles[0].name = medal1.name;
					UserDataSet.Save.unitData.enemy[i * 6 + j].titles[1].name = medal2.name;
					divi.divs[j] = i * 6 + j;
				}
				divisions.enemy.Add( divi );
			}
			foreach( var e in divisions.enemy ) { Debug.Log( $"敵軍師団構成員：{string.Join( "/" , e.unit.ConvertAll<string>( a => a.unique ).ToArray() )}" ); }
		}

		/// <summary>
		/// Turns a list of enemyDivisions template indices into DivisionData, placed on the player
		/// list when a template's dominion is 0 and on the enemy list otherwise. The first entry's
		/// dominion decides which list is cleared, and negative indices are skipped.
		/// </summary>
		void CreateDivisionDataTest(List<int> legion) {
			var dom = 0;
			if( UserDataSet.enemyDivisions[legion[0]].dominion > 0 ) {
				Debug.Log("自軍師団作成：");
			} else {
				Debug.Log("敵師団データセット数 = "+UserDataSet.enemyDivisions.Count);
				Debug.Log("敵師団所属勢力["+legion[0]+"] = "+UserDataSet.enemyDivisions[legion[0]].dominion);
			}
			if( UserDataSet.enemyDivisions[legion[0]].dominion == 0 ) { divisions.player.Clear(); } else { divisions.enemy.Clear(); }
			for( int divi = 0 ; divi < legion.Count ; divi++ ) {
				Debug.Log("legion["+divi+"]="+legion[divi]);
				if( legion[divi] >= 0 ) {
					var DIVI = new DataSet.DivisionData();
					var DIS = UserDataSet.enemyDivisions[legion[divi]];
					Debug.Log("アシスト使用:" + DIS.useAssist );
					DIVI.force = DIS.force;
					DIVI.leader = DIS.leader;
					DIVI.dominion = dom = DIS.dominion;
					DIVI.index = DIS.index;
					DIVI.unique = DIS.unique;
					if( DIS.dominion == 0 ) { divisions.player.Add( DIVI ); } else { divisions.enemy.Add( DIVI ); }
				}
			}
			// dom ends as the last added template's dominion (0 when none was added), which picks
			// between SetUnit and CreateEnemyUnits.
			if( dom == 0 ) {
				SetUnit( divisions.player , legion );
			} else {
				divisions.CreateEnemyUnits( divisions.enemy , 0 );
			}
		}

		/// <summary>
		/// For each division, sets index to its list position and points every template slot that
		/// has a unit id at the player unit with that id. div[i] is paired with legion[i], so every
		/// legion entry up to i must be non-negative, and each id must exist in unitdata.player for
		/// ud to be found.
		/// </summary>
		private void SetUnit(List<DataSet.DivisionData> div,List<int> legion) {

			for( int i = 0 ; i < div.Count ; i++ ) {
				div[i].index = i;
				Debug.Log($"div[{i}].dominion={div[i].dominion}");
				for( int k = 0 ; k < div[i].divs.Count ; k++ ) {
					// Template slots with an empty id keep their current value.
					if( !UserDataSet.enemyDivisions[legion[i]].divs[k].id.IsEmpty() ) {
						var ud = unitdata.player.Find( a => a.id == UserDataSet.enemyDivisions[legion[i]].divs[k].id );
						Debug.Log( unitdata.player );
						div[i].divs[k] = unitdata.player.FindIndex( a => a.id == ud.id );
						Debug.Log($"{i.ToString("00")}師団 [{div[i].unit[k].id}]({div[i].unit[k].unitDatas.id})SetUnit.end = {div[i].unit[k].id} /Division No={div[i].unit[k].division} /Location={div[i].unit[k].location} [{div[i].unit[k].unique}]");
					}
				}
			}
		}

		/// <summary>
		/// Logs each battle division and, for every living unit, its name and skill log.
		/// </summary>
		private void LogSkill() {
			Debug.Log("愚者の嘘　デバッグログ");
			for( int divLen = 0 ; divLen < calc.battleDivision.Count ; divLen++ ) {
				Debug.Log( divLen + "    " + calc.battleDivision[divLen].unique );
				for( int unitLen = 0 ; unitLen < calc.battleDivision[divLen].unit.Count ; unitLen++ ) {
					if( calc.battleDivision[divLen].CheckAlive( unitLen ) ) {
						Debug.Log( unitLen + "    " + calc.battleDivision[divLen].unit[unitLen].unique );
						calc.battleDivision[divLen].unit[unitLen].LogSkill();
					}
				}
			}
		}

		private void SetDummyData() {

		}

		/// <summary>
		/// Wraps one test action between a leading "modal" tag and trailing "lastAttack" and
		/// "restore" tags; this is the sequence エフェクトテスト plays.
		/// </summary>
		private List<string> TestRoundRoutine(int mode , int range , bool protect,int displayType, string[] particle , string[] sound) {
			var tags = new List<string> { "modal" };
			tags.AddRange( ActionTagTestExec( mode, range, protect, displayType,particle, sound) );
			tags.Add("lastAttack");
			tags.Add("restore");
			return tags;
		}

		/// <summary>
		/// A type 0 cutin with text only; GrapCutinTagTest below is the type 1 form with an image.
		/// </summary>
		public string UnitCutinTagTest() {
			CutinCode cutin = new CutinCode {
				divi = 0,
				unit = 0,
				type = 0,
				image = "",
				voice = "",
				text = "マキワリダイナマイト！",
			};
			return cutin.Encode();
		}

		public string GrapCutinTagTest() {
			CutinCode cutin = new CutinCode {
				divi = 0,
				unit = 0,
				type = 1,
				image = "mainimage@cg_ye_01.png",
				voice = "",
				text = "超必殺戦術スキル攻撃！",
			};
			return cutin.Encode();
		}

		/// <summary>
		/// Builds a random action and plays it at once through TagExec, outside MainLoop's
		/// sub-steps.
		/// </summary>
		public void ActionTagTest(int mode) {
			TagExec( ActionTagTestExec( mode ) );
		}

		public List<string> ActionTagTestExec(int mode) {
			bool protect = false;
			// Range(0, 5) gives an index from 0 to 4, so the range is 1, 2, 3, 4 or 6, and protect
			// is off.
			int range = new List<int> { 1 , 2 , 3 , 4 , 6 }[UnityEngine.Random.Range( 0 , 5 )];
			return ActionTagTestExec( mode , range , protect ,0,new[] { "", "" }, new[] { "", "" } );
		}

		/// <summary>
		/// The attacker comes from a random player division. The defender comes from a random enemy
		/// slot from MIN_BATTLECALC_BATTLEDIVISION_ENEMY to MIN + enemy count - 1. Mode 1 adds a
		/// cutin tag and flags the versus panel for it; isCutin is false, so the image cutin is
		/// used.
		/// </summary>
		public List<string> ActionTagTestExec(int mode , int range , bool protect,int displayType,string[] particle,string[] sound) {
			int side1 = 0;
			int divi1 = UnityEngine.Random.Range( 0 , divisions.player.Count );
			int divi2 = UnityEngine.Random.Range( DataSetDef.MIN_BATTLECALC_BATTLEDIVISION_ENEMY , DataSetDef.MIN_BATTLECALC_BATTLEDIVISION_ENEMY + divisions.enemy.Count );
			bool isCutin = false;
			bool friendlyFire = true;
			bool dawn = false;
			var target = GetTargetTest( range , protect );
			// Protection needs exactly two targets, the one hit and the protector; with any other
			// count it is dropped.
			if( protect && target.Count != 2 ) { protect = false; }
			Debug.Log("アクションタグテスト開始");
			List<string> tags = new List<string>();
			if( mode == 1 ) {
				if( isCutin ) {
					tags.Add( UnitCutinTagTest() );
				} else {
					tags.Add( GrapCutinTagTest() );
				}
			}

			VersusPanelCode vs_code = new VersusPanelCode();
			vs_code.side = side1;
			if( mode == 1 ) { vs_code.cutin = true; }
			// Two versus-panel entries with a random job, HP out of 500 and flat status values.
			for( int i = 0 ; i < 2 ; i++ )//vs-UI
			{
				var info = new VersusPanelCode.VsUnitInfo();
				info.job = UnityEngine.Random.Range( 0 , 7 );
				info.hp = new List<int> { UnityEngine.Random.Range( 5 , 100 ) , 500 };
				info.status = new List<int> { 100 , 100 , 100 , 100 };
				info.unique = "";
				vs_code.units.Add( info );
			}
			tags.Add( vs_code.Encode() );
			tags.AddRange( TestAttacker( mode , side1 , particle[0] , sound[0] , divi1 , target , friendlyFire , protect ) );
			// By position, TestDefender receives ff = false, nonDeath = true and dawn = false.
			tags.AddRange( TestDefender( mode , side1 , particle[1] , sound[1] , divi2 , target , friendlyFire , protect , displayType , dawn , true , false ) );
			return tags;
		}

		/// <summary>
		/// Slots 0–5 form two groups, 0–2 and 3–5, and slot n is paired with the slot three away.
		/// Range 2 adds the paired slot, 3 the rest of the start's group, 4 the group plus the
		/// pair, and 6 every other slot. Range 1 and unlisted ranges give the start alone, except
		/// range 1 with protect, which adds a second, different slot. Example: start 4, range 4 →
		/// [4, 3, 5, 1].
		/// </summary>
		private List<int> GetTargetTest(int range , bool protect) {
			List<int> target = new List<int>();
			var start = UnityEngine.Random.Range( 0 , 6 );
			target.Add( start );

			// & is the non-short-circuit and; both operands are plain bools, so the result equals
			// &&.
			if( range == 1 & protect ) {
				int second;
				while( true ) { second = UnityEngine.Random.Range( 0 , 6 ); if( second != target[0] ) { break; } }
				target.Add( second );
				return target;
			}

			switch( range ) {
				case 2:
					if( start == 0 ) { target.Add( 3 ); }
					if( start == 1 ) { target.Add( 4 ); }
					if( start == 2 ) { target.Add( 5 ); }
					if( start == 3 ) { target.Add( 0 ); }
					if( start == 4 ) { target.Add( 1 ); }
					if( start == 5 ) { target.Add( 2 ); }
					break;
				case 3:
					if( start == 0 ) { target.Add( 1 ); target.Add( 2 ); }
					if( start == 1 ) { target.Add( 0 ); target.Add( 2 ); }
					if( start == 2 ) { target.Add( 0 ); target.Add( 1 ); }
					if( start == 3 ) { target.Add( 4 ); target.Add( 5 ); }
					if( start == 4 ) { target.Add( 3 ); target.Add( 5 ); }
					if( start == 5 ) { target.Add( 3 ); target.Add( 4 ); }
					break;
				case 4:
					if( start == 0 ) { target.Add( 1 ); target.Add( 2 ); target.Add( 3 ); }
					if( start == 1 ) { target.Add( 0 ); target.Add( 2 ); target.Add( 4 ); }
					if( start == 2 ) { target.Add( 0 ); target.Add( 1 ); target.Add( 5 ); }
					if( start == 3 ) { target.Add( 4 ); target.Add( 5 ); target.Add( 0 ); }
					if( start == 4 ) { target.Add( 3 ); target.Add( 5 ); target.Add( 1 ); }
					if( start == 5 ) { target.Add( 3 ); target.Add( 4 ); target.Add( 2 ); }
					break;
				case 6:
					for( int i = 0 ; i < 6 ; i++ ) { if( i != start ) { target.Add( i ); } }
					break;
			}
			return target;
		}

		/// <summary>
		/// Emits three tags for one random attacker: the action, a unit update with hp 100/100 and
		/// status 10s, and a division update. locate = side*6 + slot and num = division*6 + slot;
		/// division 1, slot 2 on side 0 gives locate 2 and num 8. Each call also adds 5–14 to the
		/// division's force.
		/// </summary>
		private List<string> TestAttacker(int mode , int side , string particle , string sound , int divi , List<int> target , bool isCounter , bool isProtect,bool nonDeath=false) {
			var com = new List<string>();
			var action = new ActionCode();
			action.type = 0;
			var num = UnityEngine.Random.Range( 0 , 6 );
			action.locate = side * 6 + num;
			action.division = divi;
			action.num = action.division * 6 + num;
			Debug.Log("divi="+divi+" / num="+num);
			var ud = calc.battleDivision[divi].unit[num];
			calc.battleDivision[divi].force+=UnityEngine.Random.Range(5,15);
			Debug.Log("UD="+ud);
			action.image = ud.unitDatas.image1[0];
			// With a counter the action is a hit with a random value from 1 to 9998. life stays
			// empty, so hp[0] is random from 1 to 99.
			if( isCounter ) {
				action.mode = "Hit";
				action.value = UnityEngine.Random.Range( 1 , 9999 ).ToString();
			}
			action.target = target;
			if( !isProtect && target.Count > 1 ) { action.range = true; }
			action.particle = (particle.IsEmpty() ? ud.unitDatas.effects[0] : particle);
			action.sound = sound.IsEmpty() ? ud.unitDatas.effects[1] : sound;
			action.panels.att = new List<string>();
			action.panels.def = new List<string>();
			action.panels.env = new List<string>();
			action.script = new List<string> { ud.unique , ud.unitDatas.attack[UnityEngine.Random.Range( 0 , 3 )] , "" };
			action.life = "";
			action.hp = new List<int> { action.life == "Recovery" ? 0 : UnityEngine.Random.Range( 1 , 100 ) , 100 };
			action.cutin = mode == 1;
			com.Add( action.Encode() );
			var unit = new UnitUpdateCode();
			unit.num = action.num;
			unit.locate = action.locate;
			unit.division = action.division;
			unit.hp = new List<int>{100,100};
			unit.status = new List<int>{10,10,10,10};
			unit.recovery = new List<int>();
			unit.cutin = mode == 1;
			com.Add( unit.Encode() );
			var diviHP=new DiviUpdateCode();
			diviHP.division=unit.division;
			diviHP.locate.Add(num);
			// HP entries are filled only for occupied slots; empty slots keep a default HP object.
			for(int i=0;i<calc.battleDivision[divi].unit.Count;i++){
				var hp=new DiviUpdateCode.HP();
				if(calc.battleDivision[divi].CheckUnit(i)){
					hp.loc=i;
					hp.now=100;
					hp.max=100;
				}
				diviHP.hp[i]=hp;
			}
			// The division status is the sum of pow, def, spd and wis over every unit in the
			// division.
			diviHP.status=new List<int>{
				calc.battleDivision[divi].unit.Sum(a=>a.status.pow),
				calc.battleDivision[divi].unit.Sum(a=>a.status.def),
				calc.battleDivision[divi].unit.Sum(a=>a.status.spd),
				calc.battleDivision[divi].unit.Sum(a=>a.status.wis)
			};
			diviHP.cutin = mode == 1;
			com.Add( diviHP.Encode() );
			return com;
		}

		/// <summary>
		/// Emits one action per target on the opposite side, a unit update for each unprotected
		/// target, and one division update. defTags and defHp record per slot what each hit did; -1
		/// in defHp means the slot was not hit.
		/// </summary>
		private List<string> TestDefender(int mode , int side , string particle , string sound , int divi , List<int> target , bool isCounter , bool isProtect , int displayType , bool ff , bool nonDeath , bool dawn) {
			// Both arrays have six slots, matching target slot numbers 0–5.
			var defTags = DataSetDef.SetInitialize<string> (6,"");
			var defHp = DataSetDef.SetInitialize<int>(6,-1);
			List<string> com = new List<string>();
			var num1 = new List<int>();
			
			// The defender is on the other side: side 0 becomes 1, and any other value becomes 0.
			side = side == 0 ? 1 : 0;

			for( int i = 0 ; i < target.Count ; i++ ) {
				var action = new ActionCode();
				action.type = 1;
				var num = target[i];
				action.locate = side * 6 + num;
				action.division = divi;
				action.num = action.division * 6 + num;
				num1.Add( num );
				var ud = calc.battleDivision[divi].unit[num];
				action.image = ud.unitDatas.image1[0];
				// With protect and two targets, the second target is the protector. It gets only
				// the protect flag and no unit update.
				if( isProtect && target.Count == 2 && i == 1 ) {
					action.protect = true;
				} else {
					var life = new List<string> { "" , "Recovery" };
					// nonDeath forces a draw of 0. Otherwise a draw of 1 from 0–11 (one in twelve)
					// makes the target "Recovery", which sets its hp to 0 and later adds a 100/100
					// recovery entry.
					var num2 = nonDeath ? 0 : UnityEngine.Random.Range(0,12);
					action.life = defTags[num] = life[num2 == 1 ? 1 : 0];
					if( !isProtect && target.Count > 1 ) { action.range = true; }
					// With dawn, one draw in three makes a "normal" action without a value.
					if(dawn&& UnityEngine.Random.Range(0,3)==0){
						action.mode = "normal";
					}else{
						action.mode = "Hit";
						action.value = UnityEngine.Random.Range( 1 , 9999 ).ToString();
					}
					action.target = new List<int>();
					// displayType 0 puts the particle on every target, 1 on the first only, and
					// any other value on the first with typeExplosion set.
					if( displayType == 0 ) {
						action.particle = particle.IsEmpty() ? ud.unitDatas.effects[0] : particle;
					} else if( displayType == 1 ) {
						if( i == 0 ) {
							action.particle = particle.IsEmpty() ? ud.unitDatas.effects[0] : particle;
						}
					} else {
						if( i == 0 ) {
							action.particle = particle.IsEmpty() ? ud.unitDatas.effects[0] : particle;
							action.typeExplosion=true;
						}
					}
					action.sound = sound.IsEmpty() ? ud.unitDatas.effects[1] : sound;
					action.panels.att = new List<string>();
					action.panels.def = new List<string>();
					action.panels.env = new List<string>();
					action.hp = new List<int> { action.life == "Recovery" ? 0 : UnityEngine.Random.Range( 1 , 100 ) , 100 };
					defHp[num] = action.hp[0];
				}
				// Each target adds 0–4 to the defending division's force.
				calc.battleDivision[divi].force+=UnityEngine.Random.Range(0,5);
				action.cutin = mode == 1;
				action.friendlyFire = ff;
				action.dawn = dawn;
				com.Add( action.Encode() );
				if( !action.protect ) {
					var unit = new UnitUpdateCode();
					unit.num = action.num;
					unit.locate = action.locate;
					unit.division = action.division;
					unit.hp = action.hp;
					unit.cutin = mode == 1;
					unit.status = new List<int>{UnityEngine.Random.Range(1,100),UnityEngine.Random.Range(1,100),UnityEngine.Random.Range(1,100),UnityEngine.Random.Range(1,100),};
					if( action.life == "Recovery" ){
						unit.recovery = new List<int>{100,100};
					}
					com.Add( unit.Encode() );
				}
			}

			var divi1=new DiviUpdateCode();
			divi1.division=divi;
			divi1.locate=num1;
			divi1.cutin = mode == 1;
			// For each occupied slot, max is 100 and now comes from defHp when the slot was hit,
			// otherwise 100. Each occupied slot also adds a random 1–99 to all four status totals.
			for(int i=0;i<calc.battleDivision[divi].unit.Count;i++){
				var hp=new DiviUpdateCode.HP();
				if(calc.battleDivision[divi].CheckUnit(i)){
					hp.loc=i;
					hp.max=100;
					if(defTags[i]=="Recovery"){
						var rec=new DiviUpdateCode.HP();
						rec.loc=i;
						rec.now=100;
						rec.max=100;
						divi1.recovery.Add(rec);
					}
					if(defHp[i]<0){
						hp.now=100;
					}else{
						hp.now=defHp[i];
					}
					divi1.status[0]+=UnityEngine.Random.Range(1,100);
					divi1.status[1]+=UnityEngine.Random.Range(1,100);
					divi1.status[2]+=UnityEngine.Random.Range(1,100);
					divi1.status[3]+=UnityEngine.Random.Range(1,100);
				}
				divi1.hp[i]=hp;
			}
			com.Add( divi1.Encode() );
			return com;
		}

		/// <summary>
		/// Builds one assist cutin per side, with one entry per division on that side. Images and
		/// text come from unit j of battleDivision[i*3 + count - 1], the side's last division at a
		/// stride of 3, while the unit list gets a separate random slot. Two player divisions read
		/// battleDivision[1], units 0 and 1.
		/// </summary>
		private List<string> AssistCutinTagTest() {
			var cutins = new List<string>();
			var bools = new List<bool> { true , true };
			var units = new List<int> { players.Count , enemys.Count };
			List<AssistCutinCode> assists = new List<AssistCutinCode>();
			for( int i = 0 ; i < 2 ; i++ ) {
				if( bools[i] ) {
					assists.Add( new AssistCutinCode() );
					assists[i].side = i;
					for( int j = 0 ; j < units[i] ; j++ ) {
						assists[i].unit.Add( UnityEngine.Random.Range( 0 , 6 ) );
						assists[i].image.Add( calc.battleDivision[ i * 3 + ( units[i] - 1 ) ].unit[ assists[ i ].unit.Count - 1 ].unitDatas.image1[0] );
						assists[i].voice.Add( "" );
						assists[i].text.Add( calc.battleDivision[ i * 3 + ( units[i] - 1 ) ].unit[ assists[ i ].unit.Count - 1 ].unitDatas.assist[0].name );
					}
					cutins.Add( assists[i].Encode() );
				}
			}
			return cutins;
		}

		/// <summary>
		/// The unit comes from U[side]; the other fields are passed through to the encoded cutin.
		/// </summary>
		public string CreateCutinTag(int side , string image , string text , string voice , int type , List<int> U , bool cr=false) {
			return new CutinCode { unit = U[side] , type = type , image = image , voice = voice , text = text }.Encode();
		}

		public string CreateCutinTag(CutinCode cin) {
			return cin.Encode();
		}

		public string CreateActionTag(int type , int side , string id , int unit , int valueMode , List<string> value , List<int> target , int multi = 0 , string particle = null , string idle = "通常" , List<string> panelAtt = null , List<string> panelDef = null , List<string> panelEnv = null , List<string> script = null , string life = null , List<int> drop = null , bool cutin = false,bool isSolo=false,bool motion=true) {
			return null;
		}

		public string CreateActionTag(ActionCode act) {
			return act.Encode();
		}

		/// <summary>
		/// tagExec is cleared before queueing so sub-step 3 waits for this run. The view's cue is
		/// reset and refilled in list order. The completion delegate reads calc.unLockFlag when it
		/// fires, not when it is queued.
		/// </summary>
		public void TagExec(List<string> tags) {
			Debug.Log("<color=red><b>　->TagExec() tags.Count="+tags.Count+"</b></color>");
			tagExec=false;
			battleView.ResetCue();
			foreach(var t in tags ) {
				battleView.AddCue( t );
			}

			Debug.Log("---タグ実行開始("+tagExec.ToString()+")---");
			battleView.ExecCue( delegate { OnCallback(calc.unLockFlag); } );

		}

		public override IEnumerator OnClose() {
			IsShow = false;
			yield break;
		}

		/// <summary>
		/// On first show, plays the tags list through the view with OnFirstCallback. When the
		/// control is already shown, the callback runs at once. In both cases input is unlocked
		/// afterwards.
		/// </summary>
		public override IEnumerator OnOpen() {

			Debug.Log($"<color=#dc143c><b>　->OnOpen(isShow:{IsShow}) tagCode.Count={tags.Count}</b></color>");

			if( IsShow ) {
				OnFirstCallback(calc.unLockFlag);
			} else {
				IsShow = true;
				battleView.ResetCue();
				foreach( var t in tags ) {
					battleView.AddCue( t );
				}
				Debug.Log($"unLockFlag={calc.unLockFlag}");
				battleView.ExecCue( delegate { OnFirstCallback(calc.unLockFlag); } );
			}
			OnUnlockInput();
			yield break;
		}

		public void InputLock() {
			OnlockInput();
		}

		public void InputUnlock() {
			OnUnlockInput();
		}

		/// <summary>
		/// Completion of a TagExec run: unlocks input only when the flag passed in is true, and
		/// always sets tagExec so sub-step 3 moves on.
		/// </summary>
		public void OnCallback(bool b) {
			Debug.Log("<color=#dc143c><b>タグ実行コールバック("+b.ToString()+")</b></color>");
			if( b ) {
				OnUnlockInput();
			}
			tagExec = true;
		}

		/// <summary>
		/// Only the first call, while openEnd is false, sets openEnd and tagExec; later calls just
		/// unlock input when the flag is true.
		/// </summary>
		public void OnFirstCallback(bool b) {
			Debug.Log("<color=#dc143c><b>初回タグ実行コールバック(m_ViewBase.openEnd："+battleView.openEnd.ToString()+"/"+b.ToString()+") </b></color>");
			if( b ) {
				OnUnlockInputFirst();
			}
			if( !battleView.openEnd ) {
				battleView.openEnd = true;
				tagExec = true;
			} 
		}
	}
}
