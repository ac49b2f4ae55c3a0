using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CoreSystem;
using CoreSystem.SoundManager;
using DataSet;

namespace BattleSystem {
	/// <summary>
	/// The battle's display. It plays the tags BattleControl queues (ResetCue, AddCue, ExecCue)
	/// one after another over frames, each decoded with TagCode.Decode and handed to its panel,
	/// and calls the cue's callback once when the last has played (at once for an empty cue). A
	/// reset stops the cue and drops its callback. isAction counts the unit motions still playing,
	/// isMove the slides of the standby areas and the stage, isSurprise the cut-ins playing;
	/// isWarfare holds while a cue plays.
	/// </summary>
	public class BattleView : MonoBehaviour {
		[SerializeField] BattleCalc calc;
		[SerializeField] BattleControl ctrl;
		[SerializeField] BattleExec exec;
		[SerializeField] MainPanelControl main;
		[SerializeField] FieldPanelControl field;
		[SerializeField] EncountPanelControl encount;
		[SerializeField] VersusPanelControl versus;
		[SerializeField] ViewRoundControl round;
		[SerializeField] UnitSpriteControl unitSprite;
		[SerializeField] StageData stage;
		[SerializeField] TacticsEffectControl tactics;
		[SerializeField] ResultControl result;
		[SerializeField] List<AssistCutinControl2> cutin;
		[SerializeField] WaitButtonControl waitButton;
		[SerializeField] StanceInterfaceControl stance;

		/// <summary>The animations' time scale (options).</summary>
		public float xWait = 1f;
		/// <summary>0: the units' status, 1: the divisions' status.</summary>
		public int statusMode;
		public bool viewPlate = true;
		/// <summary>A target chosen applies to every player division.</summary>
		public bool collective;
		/// <summary>Seconds before a unit's tooltip shows, 0: never.</summary>
		public int tipWait = 1;
		/// <summary>A talk waits for a click.</summary>
		public bool isClick;
		/// <summary>A click skips the rest of the phase's animations.</summary>
		[HideInInspector] public bool isClickSkip;
		public bool isAuto;
		/// <summary>The battle cry at the round's start.</summary>
		public bool hoarseness;
		[HideInInspector] public bool InitializeEnd;
		[HideInInspector] public bool openEnd;
		[HideInInspector] public int isAction;
		[HideInInspector] public bool isWarfare;
		public int isSurprise { get { return cutin.Count(a => a.isPlay); } }
		public int isMove { get { return (unitSprite.isStandbyAreaMove ? 1 : 0) + (stage.isMove ? 1 : 0); } }

		readonly List<string> cue = new List<string>();
		Action callback;
		Coroutine player;
		bool release;
		string stageImage;
		List<UnitSpriteCode> sprites = new List<UnitSpriteCode>();
		UnitMotionControl[] motions = new UnitMotionControl[36];

		GameData gamedata { get { return UserDataSet.Save.gameData; } }

		public void SetInitialize() {
			ResetCue();
			InitializeEnd = openEnd = false;
			isAction = 0;
			motions = new UnitMotionControl[36];
			waitButton.gameObject.SetActive(false);
		}

		/// <summary>Command input: the target cursors of both sides.</summary>
		public void SetNavigation() {
			main.TargetFullSetter();
			main.CreateTargetCursor();
		}

		public void ChangeWeather() {
			if( !stageImage.IsEmpty() ) { stage.StageWeatherControl(); }
		}

		/// <summary>A click: a talk goes on and the phase's animations are skipped.</summary>
		public void WaitReleaser() {
			release = true;
			isClickSkip = true;
			main.SkipCompleteAll();
		}

		public void ResetCue() {
			if( !player.IsNull() ) { StopCoroutine(player); }
			player = null;
			callback = null;
			cue.Clear();
			isWarfare = false;
		}

		public void AddCue(string tag) {
			cue.Add(tag);
		}

		public void ExecCue(Action cb) {
			callback = cb;
			var tags = new List<string>(cue);
			cue.Clear();
			player = StartCoroutine(Play(tags));
		}

		IEnumerator Play(List<string> tags) {
			isWarfare = tags.Count > 0;
			foreach( var tag in tags ) { yield return Tag(tag); }
			isWarfare = false;
			var cb = callback;
			callback = null;
			player = null;
			cb?.Invoke();
		}

		IEnumerator Wait(float seconds) {
			float end = Time.time + seconds * xWait;
			while( Time.time < end && !isClickSkip ) { yield return null; }
		}

		static T Panel<T>(List<GameObject> panels, int i) where T : Component {
			return panels[i].IsNull() ? null : panels[i].GetComponent<T>();
		}

		IEnumerator Tag(string tag) {
			switch( TagCode.Decode(tag) ) {
				case FieldDatacode f:
					yield return StartCoroutine(field.CreateField(f));
					break;
				case UnitSpriteCode s:
					sprites.Add(s);
					yield return StartCoroutine(main.CreateUnitStatus(s, calc.battleDivision[s.num / 6].unit[s.num % 6]));
					CreateSprite(s);
					break;
				case DiviPlateCode p:
					if( p.name.IsEmpty() ) { main.CreateDiviStatus(p.dominion, p.legion); break; }
					main.CreateDivisionPanel(p);
					if( sprites.Count == 0 ) { break; }
					yield return StartCoroutine(main.CreateDiviStatus(sprites, p, calc.battleDivision[p.legion]));
					var dsc = main.statusDiviPanels[p.legion].GetComponent<DivisionStatusController>();
					if( dsc.motion == null ) { dsc.InitMotionControl(); }
					foreach( var s in sprites ) { dsc.SetMotionControl(motions[s.num]); }
					sprites = new List<UnitSpriteCode>();
					break;
				case VersusPanelCode v:
					versus.CreatePanel(v);
					yield return Wait(0.25f);
					break;
				case ActionCode a:
					StartCoroutine(Action(a));
					yield return Wait(0.25f);
					break;
				case UnitUpdateCode u:
					var usc = Panel<UnitStatusControl>(main.statusUnitPanels, u.num);
					if( usc.IsNull() ) { break; }
					usc.StatusUpdata(u);
					if( u.recovery.Count > 0 ) { usc.RecoveryUpdata(u); }
					break;
				case DiviUpdateCode d:
					var dvc = Panel<DivisionStatusController>(main.statusDiviPanels, d.division);
					if( !dvc.IsNull() ) { dvc.StatusUpdata(d); }
					yield return Wait(0.5f);
					break;
				case CutinCode c:
					int side = c.divi < 3 ? 0 : 1;
					cutin[side].Play(new List<string> { c.image }, new List<string> { c.text }, new List<string> { c.voice });
					yield return new WaitForSecondsSkipFunc(-1, () => cutin[side].isPlay);
					break;
				case AssistCutinCode a:
					// Plays on; the opening effects wait until it ends.
					cutin[a.side].Play(a.image, a.text, a.voice);
					break;
				case TacticsEffectCode t:
					tactics.SetEffects(t);
					if( t.show ) { yield return Wait(0.5f); }
					break;
				case ResultCode r:
					result.Open(r);
					break;
				case null:
					yield return Literal(tag.Split(' '));
					break;
			}
		}

		IEnumerator Literal(string[] w) {
			switch( w[0] ) {
				case "stage":
					Stage();
					break;
				case "unitFirst":
					main.statusView();
					round.viewCount(calc.GetRoundCount(), gamedata.battleRound, false);
					yield return Slide("in");
					break;
				case "unitOut":
					yield return Slide("out");
					break;
				case "lastAttack":
				case "standbyUpdata":
					if( ctrl.stageStatus ) { yield return Slide("in"); }
					break;
				case "nextRound":
					if( ctrl.stageStatus ) { yield return Slide("in"); }
					round.viewCount(calc.GetRoundCount(), gamedata.battleRound, true);
					Debug.Log($"ラウンド {calc.GetRoundCount()}/{gamedata.battleRound}");
					yield return Wait(1f);
					break;
				case "restore":
					versus.HidePanel();
					break;
				case "theWorld":
				case "explosion":
					Debug.Log("演出：" + w[0]);
					yield return Wait(0.5f);
					break;
				case "LastStatusUpdata":
					// An encounter's rounds were not shown: the panels take the final state.
					encount.View();
					foreach( var t in exec.TagMake(false) ) { yield return Tag(t); }
					yield return Tag(exec.SetFieldTag(null)[0]);
					break;
				case "encount":
					encount.Init();
					break;
				case "viewResult":
					result.ViewResult(int.Parse(w[1]));
					yield return Wait(1f);
					break;
				case "talk":
					Debug.Log("会話イベント：" + string.Join(" ", w.Skip(1)));
					release = false;
					waitButton.gameObject.SetActive(isClick && !isAuto);
					yield return new WaitForSecondsSkipFunc(-1, () => isClick && !isAuto && !release);
					waitButton.gameObject.SetActive(false);
					break;
				case "modal":
					break;
				default:
					Debug.LogWarning("未定義のタグ：" + string.Join(" ", w));
					break;
			}
		}

		/// <summary>The standby areas and the stage slide out of the way for the fight, or back.</summary>
		IEnumerator Slide(string mode) {
			unitSprite.StandbyAreaMove(mode);
			stage.isMove = true;
			stage.StageMove(mode);
			yield return new WaitForSecondsSkipFunc(-1, () => isMove > 0);
		}

		/// <summary>The battlefield's backdrop, weather and music, and the sides' formations.</summary>
		void Stage() {
			stageImage = UserDataSet.geographDataSet[gamedata.battleData.battleField].image[0];
			stage.CreateStage(AssetLoad.Load<Sprite>(stageImage ?? ""), stageImage);
			stage.MusicPlay(AssetLoad.Load<AudioClip>("musicaudio/" + (gamedata.chapter < DataSetDef.BGM_LATTER_CHAPTER ? DataSetDef.STR_BGM1 : DataSetDef.STR_BGM2)));
			unitSprite.legionCount = new List<int> { calc.BTL_Player_Count, calc.BTL_Enemy_Count };
			var legions = new List<List<Vector3>> { unitSprite.legion1, unitSprite.legion2, unitSprite.legion3 };
			unitSprite.legionP = legions[Mathf.Clamp(unitSprite.legionCount[0], 1, 3) - 1];
			unitSprite.legionE = legions[Mathf.Clamp(unitSprite.legionCount[1], 1, 3) - 1];
			stance.CreateWindow();
		}

		/// <summary>A unit's sprite in its side's standby area, bound to its status panel.</summary>
		void CreateSprite(UnitSpriteCode s) {
			int d = s.num / 6, u = s.num % 6, side = d < 3 ? 0 : 1, place = (d % 3) * 6 + u;
			var legion = side == 0 ? unitSprite.legionP : unitSprite.legionE;
			var obj = Instantiate(unitSprite.UnitStandbyPrefab, unitSprite.StandbyDrawArea[side].transform);
			obj.name = s.name;
			obj.transform.localPosition = legion[place % legion.Count];
			obj.SetActive(true);
			var m = obj.GetComponent<UnitMotionControl>();
			m.D = d;
			m.U = u;
			m.sprite.sprite = AssetLoad.Load<Sprite>(s.scenery ?? "");
			m.sprite.sortingOrder = unitSprite.layerOrder[place % unitSprite.layerOrder.Count];
			unitSprite.standby.Add(obj);
			motions[s.num] = m;
			main.statusUnitPanels[s.num].GetComponent<UnitStatusControl>().SetMotionControl(m);
		}

		/// <summary>A unit's action: its motion, effect and sound; a unit left without HP falls.</summary>
		IEnumerator Action(ActionCode a) {
			var m = motions[a.num];
			if( m.IsNull() ) { yield break; }
			isAction++;
			m.Play(a.type == 0 ? "attack" : a.protect ? "protect" : a.mode);
			var ud = calc.battleDivision[a.division].unit[a.num % 6];
			Debug.Log($"{(a.type == 0 ? "行動" : "被弾")}：{ud.unique} {a.mode} {a.value} " + (a.hp == null ? "" : $"HP {a.hp[0]}/{a.hp[1]}"));
			GameObject fx = null;
			if( !a.particle.IsEmpty() ) {
				fx = Instantiate(EffectData.CheckEffectCache(a.particle), m.transform);
				EffectData.SetSortingOrder(a.num % 6, fx);
			}
			if( !a.sound.IsEmpty() ) { SoundManager5.Instance.PlaySound("", "effectaudio/" + a.sound); }
			yield return Wait(0.5f);
			if( !fx.IsNull() ) { Destroy(fx); }
			m.Play(a.hp != null && a.hp.Count > 0 && a.hp[0] <= 0 ? "death" : "idle");
			isAction--;
		}
	}
}
