/*
 * Drives one unit's status panel. SetProperty supplies the unit data and the calc, view, main
 * panel and info card that the other methods use. Each stat property setter also rewrites its
 * label, so DOTween tweens on hp, pow, def, spd and wis update the text every frame. StatusUpdata
 * applies a UnitUpdateCode: it tweens the gauge and counters, swaps the death material and sets
 * the cursor colour. Pointer handlers show or hide the info card and tooltip, and a press on an
 * enemy panel sets targets through calc and asks main to draw the target signal.
 */
using CoreSystem;
using DG.Tweening;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace BattleSystem {
    public class UnitStatusControl : MonoBehaviour {
        private DataSet.UnitData unitdata;

        /// <summary>
        /// 初期化時の師団リストの固有番号	10 or 20
        /// </summary>
        private int divi;

        /// <summary>
        /// 初期化時に師団に格納された固有番号	1 ～ 5 or 7～8
        /// </summary>
        private int unit;

        [SerializeField]
        private BattleCalc calc;

        [SerializeField]
        private MainPanelControl main;

        [SerializeField]
        private BattleView view;

        public UnitInformationCardControl info;

        public UnitMotionControl motion;

        public List<Sprite> jobImage;

        public List<Sprite> divineImage;

        public Image backPlate;

        //被写体用
        public Image unitImage;

        public Image hpGauge;

        public TextMeshProUGUI hpText;

        public Image job;

        public Image leader;

        public List<Image> divine;

        public List<TextMeshProUGUI> status;

        public TextMeshProUGUI unique;

        public GameObject button;

        public List<Image> target;

        public Image cursor;

        public int _maxhp;
        public int _hp;

        public int _pow;
        public int _def;
        public int _spd;
        public int _wis;

        /// <summary>
        /// Parsed in StatusUpdata: entry 0 becomes ofc and entry 1 becomes nfc.
        /// </summary>
        private List<string> cursorColor = new List<string> { "#EFF2007E", "#F200007E" };

        /// <summary>
        /// Each number is right-aligned to width 4; for example, hp 85 with max 1200 shows "
        /// 85/1200". _maxhp is set before the hp tween starts, so the label shows the new max from
        /// the first frame.
        /// </summary>
        public int hp {
            get=> _hp;
            set {
                _hp = value;
                hpText.text = $"{_hp,4}/{_maxhp,4}";
            }
        }

        /// <summary>
        /// pow, def, spd and wis write to status[0] through status[3] in that order, so status
        /// needs at least four labels.
        /// </summary>
        public int pow {
            get => _pow;
            set {
                _pow = value;
                status[0].text = _pow.ToString();
            }
        }
        public int def {
            get => _def;
            set {
                _def = value;
                status[1].text = _def.ToString();
            }
        }
        public int spd {
            get => _spd;
            set {
                _spd = value;
                status[2].text = _spd.ToString();
            }
        }
        public int wis {
            get => _wis;
            set {
                _wis = value;
                status[3].text = _wis.ToString();
            }
        }

        private void Start() {
            // The cursor starts hidden until an update or a pointer enter shows it.
            cursor.enabled = false;
        }

        private void Update() {

        }

        /// <summary>
        /// 各ユニットにモーションオブジェクトをセットする
        /// </summary>
        /// <param name="_m"></param>
        public void SetMotionControl(UnitMotionControl _m) {
            // Reads unitdata, which is assigned by SetProperty.
            Debug.Log("ステータスにモーションを紐付け：" + unitdata.unique);
            this.motion = _m;
        }

        /// <summary>
        /// 各ユニットにユニットデータ、BattleCalc、BattleViewをセットする
        /// </summary>
        /// <param name="ud"></param>
        /// <param name="bc"></param>
        /// <param name="bv"></param>
        /// <param name="mp"></param>
        /// <param name="info"></param>
        public void SetProperty(DataSet.UnitData ud, BattleCalc bc, BattleView bv,MainPanelControl mp,UnitInformationCardControl info) {
            unitdata = ud;
            calc = bc;
            main = mp;
            view = bv;
            this.info = info;
        }

        /// <summary>
        /// ステータスの兵数ゲージの更新
        /// </summary>
        /// <param name="hps"></param>
        public void UpdataHpText(List<int> hps) {
            // hps is read as [current, max]. An empty list changes nothing, and a list with one
            // entry throws. The gauge fills to current/max; for example, 300/1200 gives 0.25. The
            // gauge and the counter both run for 0.5 × xWait seconds.
            if (hps.Count > 0) {
                hpGauge.DOFillAmount((float)hps[0] / (float)hps[1], 0.5f * view.xWait).SetEase(Ease.OutExpo);
                _maxhp = hps[1];
                DOTween.To(() => hp, n => hp = n, hps[0], 0.5f * view.xWait).SetEase(Ease.Linear);
            }
        }

        /// <summary>
        /// ステータスの兵情報の更新
        /// </summary>
        /// <param name="status"></param>
        public void UpdataStatus(List<int> status) {
            // Each target is capped at 999, so 1500 shows as 999. status must hold at least four
            // values.
            DOTween.To(() => pow, n => pow = n, (status[0] > 999 ? 999 : status[0]), 0.25f * view.xWait).SetEase(Ease.Linear);
            DOTween.To(() => def, n => def = n, (status[1] > 999 ? 999 : status[1]), 0.25f * view.xWait).SetEase(Ease.Linear);
            DOTween.To(() => spd, n => spd = n, (status[2] > 999 ? 999 : status[2]), 0.25f * view.xWait).SetEase(Ease.Linear);
            DOTween.To(() => wis, n => wis = n, (status[3] > 999 ? 999 : status[3]), 0.25f * view.xWait).SetEase(Ease.Linear);
        }

        /// <summary>
        /// ステータスの更新
        /// </summary>
        /// <param name="up"></param>
        public void StatusUpdata(UnitUpdateCode up) {
            Debug.Log("DivisionStatusController:ステータスの更新 +" + unitdata.unique);
            UpdataHpText(up.hp);
            UpdataStatus(up.status);
            // Only the exact string "Death" applies main.materials[0]; any other value resets the
            // image to its default material.
            if (up.life == "Death") {
                unitImage.material = main.materials[0];
            } else {
                unitImage.material = null;
            }
            ColorUtility.TryParseHtmlString(cursorColor[0], out Color ofc);
            ColorUtility.TryParseHtmlString(cursorColor[1], out Color nfc);
            // cursor 0 shows the nfc colour, 1 shows the ofc colour, and any other value hides the
            // cursor.
            if (up.cursor == 0) {
                cursor.color = nfc;
                cursor.enabled = true;
            } else if (up.cursor == 1) {
                cursor.color = ofc;
                cursor.enabled = true;
            } else {
                cursor.color = ofc;
                cursor.enabled = false;
            }
        }

        /// <summary>
        /// ターゲットカーソルの表示状態を変更
        /// </summary>
        /// <param name="i"></param>
        /// <param name="b"></param>
        public void SetTargetCursor(int i, bool b) {
            target[i].enabled = b;
        }

        /// <summary>
        /// 回復情報の更新
        /// </summary>
        /// <param name="up"></param>
        public void RecoveryUpdata(UnitUpdateCode up) {
            // recoveryEvent is cleared before the animation starts; recovery is read as [current,
            // max], the same as hps in UpdataHpText.
            motion.recoveryEvent = false;
            hpGauge.DOFillAmount((float)up.recovery[0] / (float)up.recovery[1], 0.5f * view.xWait).SetEase(Ease.OutExpo);
            _maxhp = up.recovery[1];
            DOTween.To(() => hp, n => hp = n, up.recovery[0], 0.5f * view.xWait).SetEase(Ease.Linear);
            // The log looks up the unit through motion.D and motion.U in calc.battleDivision, so
            // motion must have been set by SetMotionControl.
            Debug.Log(
                "<color=blue>" + calc.battleDivision[motion.D].unit[motion.U].unique + " ＋＋＋再生：[Now:" + up.recovery[0] + "/Max" + up.recovery[1] + "]</color>"
                );
        }
        public void OnPushEnemyPanel() {
            Debug.Log("！！敵ユニット選択！！　　【" + unitdata.unique + "】　" + unitdata.location + "番");
            //死亡した部隊は選択できない
            if (unitdata.DEATH) {
                return;
            }
            //敵軍師団の中から、対象インデックスを契約者操作選択状態にセット
            calc.SetEnemyTarget(calc.currentDivision[0], calc.BTL_Position(unitdata), unitdata.location);
            int continuefront = calc.BTL_Position(unitdata);
            continuefront = continuefront > DataSetDef.MAX_BATTLECALC_BATTLEDIVISION_PLAYER ? continuefront - DataSetDef.MIN_BATTLECALC_BATTLEDIVISION_ENEMY : continuefront;
            //契約者側のターゲット選択
            calc.Set2Target(DataSetDef.ENUM_BATTLE_SIDE.プレイヤー側, calc.currentDivision[0]);
            //ターゲットシグナルを表示
            main.TargetSetter();
        }

        public void OnEnterPanel() {
            // While the info card is already visible, the cursor, card and tooltip are left
            // unchanged.
            if (info.isView) {
                return;
            }
            cursor.enabled = true;
            info.Init(unitdata);
            info.Show();
            // Any tooltip coroutine still running is stopped before another may be started.
            if (!main.tipCoroutine.IsNull()) {
                StopCoroutine(main.tipCoroutine);
            }
            // A new tooltip coroutine starts only while main.tipView is false.
            if (!main.tipView) {
                main.tipCoroutine = StartCoroutine(main.CreateToolTip(unitdata));
            }
        }

        public void OnExitPanel() {
            // Hides the cursor, the info card and the tooltip.
            cursor.enabled = !true;
            info.Hide();
            main.DeleteToolTip();
        }

        public void OnLock() {
            // OnLock and OnUnLock toggle the Button on the button object between interactable and
            // not.
            button.GetComponent<Button>().interactable = false;
        }
        public void OnUnLock() {
            button.GetComponent<Button>().interactable = true;
        }

        public void SkipCompleted()
        {
            // Completes every active DOTween tween in the scene, not just this panel's, so all
            // gauges and counters jump to their end values.
            DG.Tweening.DOTween.CompleteAll();
        }
    }
}
