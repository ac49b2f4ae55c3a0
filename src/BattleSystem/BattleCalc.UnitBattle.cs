/*
 * Runs one unit's attack turn at a time from the initiative list and applies the resulting damage.
 * It also answers the counter, critical, parry and evade checks, draws a debug view of the turn
 * order, and merges per-unit skill percentages into values for each division. SkillBattleUnit
 * takes entries in order and passes each to SkillBattleUnitProc. That method picks targets, runs
 * the attacker's skills and emits display tags. DawnSkillFluctuation later removes HP from a
 * division, records barrier absorption and runs the revive skills. State that lasts across calls
 * includes initiativeListNo, the preAttack fields with attackCount and FlgJ007, the target cursors
 * and barrierAbsorption.
 */
using CoreSystem;
using DataSet;
using MyUxRD;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DOUBLE = CalcConvert.DOUBLE;
using UnityEngine;
using static DataSetDef;
using static MyExtension.MyTMPWithSprite;

/// <summary>
/// 計算系関数グループ
/// 
/// 2020/05/26 BattleExec・他部署を結構参照している状態なのでどっちにも完全に属してない。
/// 本来ここから処理はBattectrlに流れないし、Execで処理してほしくない
/// 各部署連携
/// </summary>
namespace BattleSystem
{
    public partial class BattleCalc : MonoBehaviour
    {
        /// <summary>
        /// Applies each living unit's BattleDamages to its HP. The division's Absorption is taken
        /// off unless CHECK_H105 is set, and HugeStature then adjusts the figure. Mode 0 uses
        /// Sub1HP and only trims the damage figure. Any other mode uses SubHP and also handles
        /// deaths: it updates the result counters, runs J021 and J022, and either revives the unit
        /// or adds to its death ranking. The amount each Sub call returns is added to
        /// barrierAbsorption and taken off BattleDamages, so callers see only what got through.
        /// </summary>
        private void DawnSkillFluctuation(DivisionData d, int mode)
        {
            // The division's own side list is chosen by dominion, 0 for BTL_Player and anything
            // else for BTL_Enemy; only SubHP receives it.
            List<DivisionData> vd1 = d.dominion == 0 ? BTL_Player : BTL_Enemy;
            // The J021/J022 work is cleared once for the whole division before any unit is
            // processed in this pass.
            d.ClearJ021J022();
            for (int j = 0; j < d.divs.Count; j++)
            {
                if (d.CheckAlive(j))
                {
                    if (!d.unit[j].work.CHECK_H105)
                    {
                        d.unit[j].work.BattleDamages -= d.work.Absorption;
                    }

                    // HugeStature runs after the Absorption step, so it sees the already-reduced
                    // damage.
                    d.unit[j].work.BattleDamages = HugeStature(d.unit[j].work.BattleDamages, d.unit[j]);
                    // The HP is captured before subtraction so the mode 0 branch can work out how
                    // much HP was really lost.
                    int beforeHP = d.unit[j].HP;

                    //HPの減算
                    if (mode == 0)
                    {
                        int sub = d.Sub1HP(d.unit[j].location, d.unit[j].work.BattleDamages);
                        // Player and enemy divisions share one barrierAbsorption array; enemy
                        // slots sit MIN_BATTLECALC_BATTLEDIVISION_ENEMY places later. For example,
                        // an enemy division at location 2 adds into slot 2 +
                        // MIN_BATTLECALC_BATTLEDIVISION_ENEMY.
                        barrierAbsorption[d.DOMINIONS == 0 ? GetDivisionLocation(d) : GetDivisionLocation(d) + MIN_BATTLECALC_BATTLEDIVISION_ENEMY] += sub;

                        d.unit[j].work.BattleDamages -= sub;
                        // When damage is left after the returned amount, the figure is replaced
                        // with the HP actually removed. If HP goes from 30 to 0, BattleDamages
                        // becomes 30 whatever larger value was there.
                        if (d.unit[j].work.BattleDamages > 0)
                        {
                            d.unit[j].work.BattleDamages = beforeHP - d.unit[j].HP;//おそらくKOした時の理論値ダメージ
                        }
                    }
                    else
                    {
                        int sub = d.SubHP(d.unit[j].location, d.unit[j].work.BattleDamages, vd1);
                        barrierAbsorption[d.DOMINIONS == 0 ? GetDivisionLocation(d) : GetDivisionLocation(d) + MIN_BATTLECALC_BATTLEDIVISION_ENEMY] += sub;

                        d.unit[j].work.BattleDamages -= sub;
                        // Death mirrors DEATH as it stands right after SubHP, before any revive
                        // below changes hp.now.
                        d.unit[j].work.Death = d.unit[j].DEATH;

                        // Deaths on DOMINIONS 0 count in resultNow[3] and deaths on DOMINIONS 1 in
                        // resultNow[2]; other values count nothing.
                        if (d.unit[j].DEATH && d.DOMINIONS == 0)
                        {
                            UserDataSet.Save.forceData.resultNow[3]++;
                        }
                        else if (d.unit[j].DEATH && d.DOMINIONS == 1)
                        {
                            UserDataSet.Save.forceData.resultNow[2]++;
                        }

                        if (d.unit[j].DEATH)
                        {//J021:戦闘中、一度だけ自軍全員のSpecialにスキル名を記憶させる。『リカバリ』・『リバイブ』を使用した時にスキルを使用した人が戦闘不能になったとみなす
                            // J021 runs with the fallen unit as its source and as the only target,
                            // and the same division on both sides.
                            d.unit[j].skills.skills.BattleJ021ExecCalc(d, d, d.unit[j], new List<UnitData>() { d.unit[j] });

                            // J022
                            for (int k = 0; k < d.unit.Count; k++)
                            {
                                // Every unit that passes CheckUnit tries J022 in list order. The
                                // search stops at the first one whose CalcJ022[0] comes out
                                // positive, so at most one unit supplies it.
                                if (d.CheckUnit(k))
                                {
                                    d.unit[k].skills.skills.BattleJ022ExecCalc(d, d.unit[k]);
                                    if (d.unit[k].work.CalcJ022[0] > 0) { break; } //最初に見つかって使える奴で打ち止め
                                }
                            }
                            // CalcJ022 is applied for the fallen unit only after the search above
                            // has settled which unit supplies J022.
                            CalcJ022(d, d.unit[j]); //バフ付与
                            // The three lists are parallel by index: CalcJ021[0] pairs with
                            // "リカバリ"/"J021" and CalcJ022_2[0] with "リバイブ"/"J022". Their order must
                            // stay aligned.
                            RecoveryExec(d, d.unit[j], new List<int>() { d.unit[j].work.CalcJ021[0], d.unit[j].work.CalcJ022_2[0] }, new List<string>() { "リカバリ", "リバイブ" }, new List<string>() { "J021", "J022" });//蘇生と通常回復

                            // A positive Recoverys is added straight to hp.now; zero or less
                            // leaves the unit down and adds one to ranking.death.
                            if (d.unit[j].work.Recoverys > 0)
                            {
                                d.unit[j].hp.now += d.unit[j].work.Recoverys; //蘇生
                            }
                            else { d.unit[j].ranking.death++; }//戦闘不能
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns false in two cases when the attacker has I011 or I012 active. The first is when
        /// the defending division's GetActiveSkills for "遠隔無効" returns 0. The second is when
        /// gamedata.weekTime.Day is false and the attacker's tribe contains "夜" or M062 is active.
        /// Every other case returns true. SkillBattleUnitProc applies its front-row restriction
        /// only when this returns true.
        /// </summary>
        private bool CheckLongRangeAttack(UnitData att, DivisionData def)
        {
            if (att.skills.skills.GetSkillIdActiveCount("I011") > 0 || att.skills.skills.GetSkillIdActiveCount("I012") > 0)
            {
                //遠隔無効
                if (def.GetActiveSkills(new string[] { "遠隔無効" }) == 0) { return false; }
            }

            if (att.skills.skills.GetSkillIdActiveCount("I011") > 0 || att.skills.skills.GetSkillIdActiveCount("I012") > 0)
            {
                if (!gamedata.weekTime.Day)//夜
                {
                    if (att.tribe.IndexOf("夜") != -1 || att.skills.skills.GetSkillIdActiveCount("M062") > 0) { return false; }
                }
            }
            return true;
        }

        /// <summary>
        /// Takes initiative entries from initiativeListNo onward and skips dead units. The loop
        /// stops at the first entry whose SkillBattleUnitProc call ends with cont false, which only
        /// happens after a full attack. Entries skipped early, by H104, H106 or a failed roll, let
        /// the loop go on to the next one. So one call yields at most one attack's display tags.
        /// </summary>
        public List<string> SkillBattleUnit() {
            var sw = Time.realtimeSinceStartup;//時間計測用
            List<string> display = new List<string>();
            // backDiv holds the last attacking division and the last defending division seen;
            // SkillBattleUnitProc compares against it to fire timing skills once per change. It is
            // rebuilt on every call.
            List<DivisionData> backDiv = DataSetDef.SetInitialize<DivisionData>(2);
            bool cont = false;
            // "unitOut" is emitted only on the very first call, which ctrl.firstAttack tracks.
            if (ctrl.firstAttack == false)
            {
                display.Add("unitOut");
                ctrl.firstAttack = true;
            }

            //技を受けるユニットの選抜
            while (initiativeListNo < initiativeList.Count)
            {
                // The post-increment leaves initiativeListNo pointing at the next entry, which is
                // why the debug view later highlights initiativeListNo - 1.
                InitiativeData dat = initiativeList[initiativeListNo++]; //iniテーブルから一つずつ消化
                if (dat.unit.DEATH) { continue; }
                //unit単位での戦闘終了確認

                display.AddRange(SkillBattleUnitProc(dat, ref backDiv, ref cont));
                if (!cont) { break; }
            }
            // The end flag is set once every entry has been consumed, even if the last one was
            // skipped.
            unitBattleEndFlg = initiativeListNo >= initiativeList.Count ? true : false;
            sw = Time.realtimeSinceStartup - sw;
            return display;
        }

        /// <summary>
        /// Resolves one initiative entry and returns its display tags. flgContinue is set true at
        /// the start and cleared only at the very end. Every early return therefore means "no
        /// attack, try the next entry". With flgCheckDamage true, the H104 and target-list steps
        /// are skipped: division 0 is used as the pick and Battle2BTL_Target stays NONINDEX. A unit
        /// with CalcJ014 set, I016 inactive and CheckLongRangeAttack true may only act under three
        /// conditions. Its location must equal Battle2BTL_Target[1], the target division's
        /// TOTALP010[0] must be non-zero, and J030 must be inactive.
        /// </summary>
        public List<string> SkillBattleUnitProc(InitiativeData inidat, ref List<DivisionData> backDiv, ref bool flgContinue, bool flgCheckDamage = false)
        {
            var sw = Time.realtimeSinceStartup;//時間計測用
            List<string> resultdisp = new List<string>();
            List<int> Battle2BTL_Target = new List<int>() { NONINDEX, NONINDEX };

            flgContinue = true;

            // ここで行動イベント切り替え処理
            // inidatで与えられるdivと直前の計算loopで使ってた部隊の記録を比較してイベント発生
            if (inidat.div.index != backDiv[0].index)
            {
                // Timing skills for the attacking division run only when it differs from the one
                // in backDiv[0], and backDiv[0] is then updated.
                AllBattleCalcTimingSkillExecCalc(inidat.div);
                backDiv[0] = inidat.div;
            }

            List<int> pickupBattleDivision;

            if (!flgCheckDamage)
            {
                // When CalcH104[0] exceeds 1, the H104 work and skill are removed and a tag update
                // is emitted for the unit. The turn then ends without an attack. Enemy divisions
                // are addressed with the MIN_BATTLECALC_BATTLEDIVISION_ENEMY offset.
                if (inidat.unit.work.CalcH104[0] > 1)
                {//H104 計略、1回分減算
                    inidat.unit.work.ClearH104();
                    inidat.unit.skills.skills.Del("H104");
                    resultdisp.AddRange(exec.TagUpdate(inidat.side == 0 ? inidat.dIdx : inidat.dIdx + MIN_BATTLECALC_BATTLEDIVISION_ENEMY, inidat.unit, false));
                    return resultdisp; //処理を進めず、次の人の実行へ進む
                }

                //バトル計算番号の取得。戦闘開始前のみ
                if (inidat.side == 0)
                {
                    // Side 0 reads Enemy2PlayerTargetList and side 1 reads Player2EnemyTargetList
                    // here, the opposite list from the pick below. The length check leaves
                    // Battle2BTL_Target at NONINDEX when there is no entry.
                    if (Enemy2PlayerTargetList.Count > inidat.dIdx)
                    {
                        Battle2BTL_Target = ConvertLocalLocation(Enemy2PlayerTargetList[inidat.dIdx], false);
                    }
                }
                else
                {
                    if (Player2EnemyTargetList.Count > inidat.dIdx)
                    {
                        Battle2BTL_Target = ConvertLocalLocation(Player2EnemyTargetList[inidat.dIdx], false);
                    }
                }

                // Element 0 of the converted location indexes battleDivision as the division being
                // attacked; side 0 takes it from Player2EnemyTargetList.
                pickupBattleDivision = inidat.side == 0 ? ConvertLocalLocation(Player2EnemyTargetList[inidat.dIdx], false) : ConvertLocalLocation(Enemy2PlayerTargetList[inidat.dIdx], false);
            }
            else {
                pickupBattleDivision = SetInitialize<int>(2, 0);
            }

            if (battleDivision[pickupBattleDivision[0]].index != backDiv[1].index)
            {
                // Same change check as for the attacker, applied to the defending division through
                // backDiv[1].
                AllBattleCalcTimingSkillExecCalc(battleDivision[pickupBattleDivision[0]]);
                backDiv[1] = battleDivision[pickupBattleDivision[0]];
            }

            //長距離攻撃スキル。攻撃不可の場合は処理をしない
            //長距離攻撃 遠隔無効
            //2020/09/18 夜になると効かなくなる機能とか
            //J030:除外スキルに 長距離攻撃無効 追加
            //新砲兵&長距離攻撃無効でスキル効かない
            if (inidat.unit.work.CalcJ014[0] > 0 && inidat.unit.skills.skills.GetSkillIdActiveCount("I016") == 0 && CheckLongRangeAttack(inidat.unit, battleDivision[pickupBattleDivision[0]]))
            {
                //2020/09/18 遠隔攻撃可能のユニットは行動順が回ってきてもすぐには行動をせず、
                //1つ前の自軍ユニットの1つ後ろに同居しているならば行動する仕様 
                //（行動不可のユニットがいることもあること、同部隊扱いのユニットも存在するため、
                //=遠隔ユニットは隣のユニットが死んでいても前列にいる必要がある）
                //敵対対象となる組の0番目が「同組」、1番目が「同じ番号」

                //隣のユニットが倒された場合は攻撃できない模様
                if (inidat.unit.location != Battle2BTL_Target[1] || battleDivision[pickupBattleDivision[0]].TOTALP010[0] == 0 || inidat.unit.skills.skills.GetSkillIdActiveCount("J030")>0)
                {
                    //行動不可
                    return resultdisp;
                }
            }

            //H106:戦闘速度低下　　スキルが発動したら、攻撃を行わない
            if (inidat.unit.work.CHECK_H106_1)
            {
                // An active CHECK_H106_1 ends the turn before any attack counting.
                return resultdisp;
            }

            //I028:威圧 
            if (inidat.unit.work.CalcH114[0] > 0)//大小恫喝計算
            {
                // When CalcH114[0] is positive, the turn is lost if Rand100() returns below 35.
                // This roll and the CalcH115 roll below are independent, so a unit with both faces
                // both.
                if (DataSetDef.Rand100() < 35) { return resultdisp; }
            }

            //I027恐喝
            if (inidat.unit.work.CalcH115[0] > 0)
            {
                // When CalcH115[0] is positive, the turn is lost if Rand100() returns below 50.
                if (DataSetDef.Rand100() < 50) { return resultdisp; }
            }

            //スキルIで計算上攻撃回数が増えない場合は攻撃計算をしない
            if (this.preAttackSide == inidat.side && this.preAttackDiv == inidat.dIdx && this.preAttackIndex == inidat.uIdx)
            {//計算である場合に連続攻撃扱い
                // A repeat by the same side, division and unit index counts as a follow-up attack.
                // The preAttack fields persist across calls, so this also holds when the unit's
                // next entry arrives in a later call.
                this.attackCount++;
            }
            else //初回攻撃
            {
                // A new attacker resets attackCount to 1 and clears FlgJ007, so J007 handling
                // never carries over between different units.
                this.preAttackDiv = inidat.dIdx;
                this.preAttackIndex = inidat.uIdx;
                this.preAttackSide = inidat.side;
                this.attackCount = 1;
                FlgJ007 = false;
            }

            // A follow-up attack with CalcI013[0] set stops here unless I013 is still active.
            if (attackCount > 1 && inidat.unit.work.CalcI013[0] > 0
                  && inidat.unit.skills.skills.GetSkillIdActive(new string[] { "I013" }).Count == 0)
            {
                //計算上break
                return resultdisp;
            }

            //技を受ける相手の部隊と部隊に配属されたユニット
            List<DataSet.DivisionData> dvTargets = new List<DataSet.DivisionData>(); //誰の = DivisionData 技を受ける相手の部隊
            List<DataSet.UnitData> uTargets = new List<DataSet.UnitData>();

            //技の決定

            List<BattleSelectTarget> rst;

            // The Passive1 round and round-continue assist skills run for every enabled division
            // before each attack's targets are chosen.
            foreach (DivisionData d in battleDivision)
            {
                if (d.ENABLE)
                {
                    d.AssistSkillExecCalc(SkillConfig.SkillBase.SkillHierarchy.Passive1, SkillConfig.SkillBase.SkillTiming.ラウンド);
                    d.AssistSkillExecCalc(SkillConfig.SkillBase.SkillHierarchy.Passive1, SkillConfig.SkillBase.SkillTiming.ラウンド継続);
                }
            }

            // The first attack, or any attack without CalcI005, targets from the fixed party
            // position. Follow-ups with I005 move a cursor instead.
            if (attackCount == 1 || inidat.unit.work.CalcI005[0] == 0)
            {
                //初回はパーティ位置の0番目から始める
                Set2Target((DataSetDef.ENUM_BATTLE_SIDE)(inidat.side == 0 ? 0 : 1), inidat.dIdx);
            }
            else
            {
                // A follow-up needs I005 still active; otherwise the turn ends without an attack.
                if (inidat.unit.skills.skills.GetSkillIdActive(new string[] { "I005" }).Count == 0)
                {
                    //繰り返し攻撃時、スキルが生きていない場合は攻撃計算をスキップする
                    return resultdisp;
                }
                if (inidat.side == 0)
                {
                    // On a follow-up the division cursor steps forward and wraps at the side's
                    // count. With 3 enemy divisions, a cursor at 2 becomes 3 and wraps to 0.
                    // ChangeTarget then picks the unit index in that division.
                    if (attackCount > 1) { Player2EnemyTarget[0]++; }
                    if (Player2EnemyTarget[0] >= this.BTL_Enemy_Count) { Player2EnemyTarget[0] = 0; }
                    Player2EnemyTarget[1] = BTL_Enemy[Player2EnemyTarget[0]].ChangeTarget(Player2EnemyTarget[1]);
                }
                else
                {
                    if (attackCount > 1) { Enemy2PlayerTarget[0]++; }
                    if (Enemy2PlayerTarget[0] >= this.BTL_Player_Count) { Enemy2PlayerTarget[0] = 0; }
                    Enemy2PlayerTarget[1] = BTL_Player[Enemy2PlayerTarget[0]].ChangeTarget(Enemy2PlayerTarget[1]);
                }
            }

            // The attacker's division picks targets from its own list, the opposing list and the
            // current cursor pair. The stored FlgJ007 is passed only on the first attack;
            // follow-ups always pass false.
            rst = battleDivision[inidat.gIdx].SetSelectTarget(inidat.uIdx, inidat.side == 0 ? BTL_Player : BTL_Enemy, inidat.side == 1 ? BTL_Player : BTL_Enemy, inidat.side == 1 ? Enemy2PlayerTarget[0] : Player2EnemyTarget[0], inidat.side == 1 ? Enemy2PlayerTarget[1] : Player2EnemyTarget[1], true, attackCount == 1 ? FlgJ007 : false);
            for (int i = 0; i < rst.Count; i++)
            {
                // Any result marked flgJ007 sets FlgJ007, which stays set until a different unit
                // attacks.
                if (rst[i].flgJ007)
                {
                    //useJ007のBattleSelectTargetだけが使う判定
                    FlgJ007 = true;
                    break;
                }
            }

            // For an I005 attack without J007, the cursor is moved onto rst[0]'s first target
            // unit, so the next follow-up continues from there.
            if (inidat.unit.skills.skills.GetSkillIdActive(new string[] { "I005" }).Count > 0 && !FlgJ007)
            { //全体攻撃
                if (inidat.side == 0)
                {
                    List<UnitData> targetUnits = rst[0].GetTargetUnitData(BTL_Player, BTL_Enemy, out DivisionData div);
                    Player2EnemyTarget[0] = GetDivisionLocation(div);
                    Player2EnemyTarget[1] = targetUnits[0].location;
                }
                else
                {
                    List<UnitData> targetUnits = rst[0].GetTargetUnitData(BTL_Enemy, BTL_Player, out DivisionData div);
                    Enemy2PlayerTarget[0] = GetDivisionLocation(div);
                    Enemy2PlayerTarget[1] = targetUnits[0].location;
                }
            }

            // "modal" goes to index 0 so it comes before the skill and tag output added after it.
            resultdisp.Insert(0, "modal");
            //標的からパーティを取得
            rst[0].SetToBattleSelectTarget(inidat.side, BTL_Player, BTL_Enemy, ref dvTargets, ref uTargets, false);
            // FlgJ031 is read only after SetToBattleSelectTarget has filled dvTargets and uTargets
            // from rst[0].
            FlgJ031 = rst[0].flgJ031;

            // barrierAbsorption is reset before the attacker's skills run, so DawnSkillFluctuation
            // totals are per attack.
            this.barrierAbsorption = SetInitialize<int>(BATTLECALC_BATTLEDIVISION_COUNT, 0);

            //I018 吸収 / I022 HP吸収 の掃除
            inidat.unit.work.ClearI018I022();


            //攻撃側スキルの実行要請
            resultdisp.AddRange(inidat.unit.skills.skills.BattleUnitSkillExecCalc(battleDivision[inidat.gIdx], dvTargets, inidat.unit, uTargets));

            //攻撃前処理

            List<int> nowEnemyUnit = SetInitialize<int>(2, NONINDEX);
            // nowEnemyUnit is always ordered player division first, enemy division second,
            // whichever side attacks.
            if (battleDivision[inidat.gIdx].DOMINIONS == 0)
            {
                nowEnemyUnit[0] = inidat.gIdx;
                nowEnemyUnit[1] = GetDivisionLocation(dvTargets[0], false);
            }
            else
            {
                nowEnemyUnit[0] = GetDivisionLocation(dvTargets[0], false);
                nowEnemyUnit[1] = inidat.gIdx;
            }
            resultdisp.AddRange(exec.SetFieldTag(nowEnemyUnit));

            // The debug list highlights the entry just taken, one before initiativeListNo.
            if (tagTestCtrl.initiative)
            {
                ViewInitiativeList(initiativeListNo - 1);
            }

            //テーブルがすべて解消されたら
            if (initiativeListNo >= initiativeList.Count)
            {
                // "lastAttack" is emitted when this attack used the final initiative entry.
                resultdisp.Add("lastAttack");
            }

            resultdisp.Add("restore");
            unitBattleEndFlg = initiativeListNo >= initiativeList.Count ? true : false;
            sw = Time.realtimeSinceStartup - sw;
            // Reaching here is the only way flgContinue becomes false, which stops SkillBattleUnit
            // after one completed attack.
            flgContinue = false;
            return resultdisp;
        }

        /// <summary>
        /// Writes the whole turn order as rich text into tagTestCtrl.initiativeView, one line per
        /// entry. The entry at no is bold, larger and marked with an arrow.
        /// </summary>
        public void ViewInitiativeList(int no)
        {
            StringBuilder b = new StringBuilder();

            for (int i = 0; i < initiativeList.Count; i++)
            {
                string c;
                string m;
                string r;
                string h;
                string f;

                if (i == no)
                {
                    c = "red";
                    m = "<b>→";
                    r = "</b>";
                    h = "<size=17>";
                    f = "</size>";
                }
                else
                {
                    // Colour precedence follows assignment order, so the last matching rule wins.
                    // The base is red for the current entry, white for passed entries and side
                    // colours for the rest. The H104, H106, H114 and H115 flags override it in
                    // turn, and DEATH grey overrides everything.
                    c = initiativeList[i].side == 1 ? "#bfff7f" : "#7fbfff";//左右で分けて表示
                    if (no > i) { c = "#ffffff"; }//通過済みの場合は白色
                    m = "";
                    r = "";
                    h = "";
                    f = "";
                }

                if (initiativeList[i].unit.work.CHECK_H104_1)
                {
                    //H104:連戦不可
                    c = "#ffff00";
                }
                if (initiativeList[i].unit.work.CHECK_H104_2)
                {
                    //連戦不可（破壊活動スキル）
                    c = "#ffd700";
                }
                if (initiativeList[i].unit.work.CHECK_H106_1)
                {
                    //行動スキル
                    c = "#db7093";
                }
                if (initiativeList[i].unit.work.CHECK_H106_2)
                {
                    //行動スキル（破壊工作スキル）
                    c = "#ff69b4";
                }
                if (initiativeList[i].unit.work.CHECK_H114)
                {
                    //H114詠唱
                    c = "#00ced1";
                }
                if (initiativeList[i].unit.work.CHECK_H115)
                {
                    //H115術式
                    c = "#6a5acd";
                }

                //戦闘不能をグレーに表示          
                if (initiativeList[i].unit.DEATH) { c = "#cccccc"; }

                // Fields are the index padded to two digits, side, division, unit index,
                // initiative value padded to three digits, unique, HP and MAXHPBATTLE. The size
                // and bold tags wrap the coloured text only for the current entry.
                b.Append(string.Format(
                    "{0}{1}<color={2}>{3:00}順.{4}側{5}組{6}番　値:{7:000}　【{8}(N:{9}/M:{10})】</color>{11}{12}\n",
                    h
                    , m
                    , c
                    , i
                    , initiativeList[i].side == 0 ? "自軍" : "敵軍"
                    , initiativeList[i].dIdx
                    , initiativeList[i].uIdx
                    , initiativeList[i].value 
                    , initiativeList[i].unit.unique
                    , initiativeList[i].unit.HP 
                    , initiativeList[i].unit.MAXHPBATTLE
                    , r
                    , f
                    ));
            }

            tagTestCtrl.initiativeView.text = b.ToString();
        }

        //カウンター計算　スキルの影響とか
        public bool CheckCounter()
        {
            //H007, H008(H104_2) = カウンター不可、 H106// カウンター攻撃を行わない。第2攻撃以降も同じ
            if (def.work.CHECK_H104_2 || def.work.CHECK_H106 || def.work.CHECK_H114 || def.work.CHECK_H115) { return false; }

            // An attacker with I016 active never draws a counter.
            if (att.skills.skills.GetSkillIdActiveCount("I016") > 0) { return false; }

            //部隊か、兵の(遠隔無効)でブロックされる ただしI012 はブロックすり抜ける
            //2020/03/09 I011はブロックすり抜けない

            if (att.skills.skills.GetSkillIdActiveCount("I011") > 0 || att.skills.skills.GetSkillIdActiveCount("I012") > 0)
            {
                // For I011/I012 attackers, a counter happens in two cases: when ddi's
                // GetActiveSkills for "遠隔無効" is above 0, or when the defender has I012 and adi's
                // returns 0. Every other I011/I012 case returns false.
                if (ddi.GetActiveSkills(new string[] { "遠隔無効" }) > 0) { return true; } //部隊保持
                if (def.skills.skills.GetSkillIdActiveCount("I012") > 0)
                {
                    if (adi.GetActiveSkills(new string[] { "遠隔無効" }) == 0) { return true; } //兵保持
                }

                //遠隔無効設定はあるが、それを突破できるスキルもある
                return false;
            }

            return true;
        }

        //会心計算と効果
        public bool CheckCritical()
        {
            // criticalUp keeps the raw multiplier and critical keeps whether it is positive.
            // CheckParring reads that field, so this must run first.
            bool critical = (criticalUp = att.BTL_CriticalDamageUp(def)) > 0; //会心掛け合わせて返す
            this.critical = critical;
            return critical;
        }

        //回避判定 仕様変更有。会心判定がない時のみ回避判定
        public bool CheckParring()
        {
            // The ternary binds after the ||, so a critical or a non-zero NTCountStr count for
            // STR_SPECIAL[10] gives no parry without rolling. Only otherwise does
            // BTL_CheckParrying decide. The result is also stored in isParring.
            return isParring = critical || (att.special.NTCountStr(STR_SPECIAL[10]) != 0) ? false : def.BTL_CheckParrying();
        }

        //次元斬撃回避判定
        public bool CheckEvade(string skillname, int corval)
        {
            // Only a skill named "次元斬撃" can be evaded; any other name stores and returns false
            // without a roll.
            return isEvade = skillname == "次元斬撃" ? def.BTL_CheckEvade(battleDivision[defDiv], att, corval) : false;
        }

        /// <summary>
        /// Merges every CheckUnit unit's positive CalcC001 percentage in each enabled division as
        /// 100 minus the product of the remainders. The same truncated result goes into CalcC001_2
        /// of each unit that passes CheckUnit, whether or not it holds the skill.
        /// </summary>
        public void CalcC001()
        {
            for (int i = 0; i < this.battleDivision.Count; i++)
            {
                if (battleDivision[i].ENABLE)
                {
                    ulong mul = 0;
                    ulong wdv = 0;

                    DOUBLE rw;
                    for (int j = 0; j < battleDivision[i].divs.Count; j++)
                    {
                        if (battleDivision[i].CheckUnit(j) && battleDivision[i].unit[j].work.CalcC001[0] > 0)
                        {
                            // mul keeps the product of (100 - p) and wdv the matching power of
                            // 100. With 20 and 50, mul goes 80 then 4000 and wdv goes 1 then 100.
                            mul = (ulong)(wdv == 0 ? 100 - battleDivision[i].unit[j].work.CalcC001[0] : (long)mul * (100 - battleDivision[i].unit[j].work.CalcC001[0]));
                            wdv = wdv == 0 ? 1 : wdv * 100;
                        }
                    }
                    // Continuing the example, (10000 - 4000) / 100 gives 60. A single 30 gives
                    // (100 - 70) / 1 = 30, and with no contributors wdv stays 0 and rw is 0.
                    rw = wdv == 0 ? (DOUBLE)0f : (DOUBLE)(float)(wdv * 100 - mul) / (DOUBLE)(float)wdv;

                    for (int j = 0; j < battleDivision[i].divs.Count; j++)
                    {
                        if (battleDivision[i].CheckUnit(j))
                        {
                            battleDivision[i].unit[j].work.CalcC001_2[0] = (int)rw;
                        }
                    }

                    for (int j = 0; j < battleDivision[i].unit.Count; j++)
                    {
                        battleDivision[i].unit[j].IsNull();
                    }
                }
            }
        }

        /// <summary>
        /// Adds the positive CalcC003 values of living units, for example 10 and 15 give 25. Every
        /// CheckUnit unit has CalcC003_2 reset through SetList2Val first. Only units passing
        /// CheckAlive then receive the sum, so the others keep the reset value.
        /// </summary>
        public void CalcC003()
        {
            for (int i = 0; i < this.battleDivision.Count; i++)
            {
                if (battleDivision[i].ENABLE)
                {
                    int wdv = 0;
                    for (int j = 0; j < battleDivision[i].divs.Count; j++)
                    {
                        if (battleDivision[i].CheckAlive(j) && battleDivision[i].unit[j].work.CalcC003[0] > 0)
                        {
                            wdv += battleDivision[i].unit[j].work.CalcC003[0];
                        }
                    }

                    for (int j = 0; j < battleDivision[i].divs.Count; j++)
                    {
                        if (battleDivision[i].CheckUnit(j))
                        {//気絶していても修正用
                            DataSetDef.SetList2Val(battleDivision[i].unit[j].work.CalcC003_2, 2, 0, ENUM_SETPOWVAL.代入, MIN_BATTLESKILLWORK_C);
                            if (battleDivision[i].CheckAlive(j))
                            {
                                battleDivision[i].unit[j].work.CalcC003_2[0] = wdv;
                            }
                        }
                    }

                    for (int j = 0; j < battleDivision[i].unit.Count; j++)
                    {
                        battleDivision[i].unit[j].IsNull();
                    }
                }
            }
        }

        // E001～002
        public void CalcE001002()
        {
            for (int i = 0; i < this.battleDivision.Count; i++)
            {
                if (battleDivision[i].ENABLE)
                {
                    ulong mul = 0;
                    ulong wdv = 0;

                    DOUBLE rw;
                    for (int j = 0; j < battleDivision[i].divs.Count; j++)
                    {
                        if (battleDivision[i].CheckUnit(j) && battleDivision[i].unit[j].work.CalcE002[0] > 0)
                        {
                            mul = (ulong)(wdv == 0 ? 100 - battleDivision[i].unit[j].work.CalcE002[0] : (long)mul * (100 - battleDivision[i].unit[j].work.CalcE002[0]));
                            wdv = wdv == 0 ? 1 : wdv * 100;
                        }
                    }
                    rw = wdv == 0 ? (DOUBLE)0f : (DOUBLE)(float)(wdv * 100 - mul) / (DOUBLE)(float)wdv;

                    for (int j = 0; j < battleDivision[i].divs.Count; j++)
                    {
                        if (battleDivision[i].CheckUnit(j))
                        {
                            if (battleDivision[i].unit[j].work.CalcE001[0] > 0)
                            {
                                if (rw > 0)
                                {
                                    // Both percentages are merged as 100 minus the product of
                                    // remainders. rw 60 and E001 50 give (10000 - 40 * 50) / 100 =
                                    // 80.
                                    battleDivision[i].unit[j].work.CalcE001_2[0] = (10000 - (100 - (int)rw) * (100 - battleDivision[i].unit[j].work.CalcE001[0])) / 100;
                                }
                                else
                                {
                                    // With no division value, the unit's own E001 is used
                                    // unchanged; with no own E001, rw alone is used.
                                    battleDivision[i].unit[j].work.CalcE001_2[0] = battleDivision[i].unit[j].work.CalcE001[0];
                                }
                            }
                            else
                            {
                                battleDivision[i].unit[j].work.CalcE001_2[0] = (int)rw;
                            }
                        }
                    }

                    for (int j = 0; j < battleDivision[i].unit.Count; j++)
                    {
                        battleDivision[i].unit[j].IsNull();
                    }
                }
            }
            // Marks that the E001/E002 merge has run; CalcE005006 sets the same flag.
            flgCalcE001002 = true;
        }

        /// <summary>
        /// Multiplicative merge of E003 into CalcE003_2. CalcE003 writes the same field by plain
        /// copy, so whichever runs last decides the value.
        /// </summary>
        public void CalcE003M()
        {
            for (int i = 0; i < this.battleDivision.Count; i++)
            {
                if (battleDivision[i].ENABLE)
                {
                    ulong mul = 0;
                    ulong wdv = 0;

                    DOUBLE rw;
                    for (int j = 0; j < battleDivision[i].divs.Count; j++)
                    {
                        if (battleDivision[i].CheckUnit(j) && battleDivision[i].unit[j].work.CalcE003[0] > 0)
                        {
                            mul = (ulong)(wdv == 0 ? 100 - battleDivision[i].unit[j].work.CalcE003[0] : (long)mul * (100 - battleDivision[i].unit[j].work.CalcE003[0]));
                            wdv = wdv == 0 ? 1 : wdv * 100;
                        }
                    }
                    rw = wdv == 0 ? (DOUBLE)0f : (DOUBLE)(float)(wdv * 100 - mul) / (DOUBLE)(float)wdv;

                    for (int j = 0; j < battleDivision[i].divs.Count; j++)
                    {
                        if (battleDivision[i].CheckUnit(j))
                        {
                            battleDivision[i].unit[j].work.CalcE003_2[0] = (int)rw;
                        }
                    }

                    for (int j = 0; j < battleDivision[i].unit.Count; j++)
                    {
                        battleDivision[i].unit[j].IsNull();
                    }
                }
            }
        }

        /// <summary>
        /// Copies each CheckUnit unit's own CalcE003 into CalcE003_2 without merging across the
        /// division.
        /// </summary>
        public void CalcE003()
        {
            for (int i = 0; i < this.battleDivision.Count; i++)
            {
                if (battleDivision[i].ENABLE)
                {
                    for (int j = 0; j < battleDivision[i].divs.Count; j++)
                    {
                        if (battleDivision[i].CheckUnit(j))
                        {//気絶していても修正用
                            battleDivision[i].unit[j].work.CalcE003_2[0] = battleDivision[i].unit[j].work.CalcE003[0];
                        }
                    }

                    for (int j = 0; j < battleDivision[i].unit.Count; j++)
                    {
                        battleDivision[i].unit[j].IsNull();
                    }
                }
            }
        }

        /// <summary>
        /// Like CalcE003M for E004, but it first zeroes the division-level CalcE004[0].
        /// </summary>
        public void CalcE004M()
        {
            for (int i = 0; i < this.battleDivision.Count; i++)
            {
                if (battleDivision[i].ENABLE)
                {
                    battleDivision[i].work.CalcE004[0] = 0;//赤字（部隊計算専用）
                    ulong mul = 0;
                    ulong wdv = 0;

                    DOUBLE rw;
                    for (int j = 0; j < battleDivision[i].divs.Count; j++)
                    {
                        if (battleDivision[i].CheckUnit(j) && battleDivision[i].unit[j].work.CalcE004[0] > 0)
                        {
                            mul = (ulong)(wdv == 0 ? 100 - battleDivision[i].unit[j].work.CalcE004[0] : (long)mul * (100 - battleDivision[i].unit[j].work.CalcE004[0]));
                            wdv = wdv == 0 ? 1 : wdv * 100;
                        }
                    }
                    rw = wdv == 0 ? (DOUBLE)0f : (DOUBLE)(float)(wdv * 100 - mul) / (DOUBLE)(float)wdv;


                    for (int j = 0; j < battleDivision[i].divs.Count; j++)
                    {
                        if (battleDivision[i].CheckUnit(j))
                        {
                            battleDivision[i].unit[j].work.CalcE004_2[0] = (int)rw;
                        }
                    }

                    for (int j = 0; j < battleDivision[i].unit.Count; j++)
                    {
                        battleDivision[i].unit[j].IsNull();
                    }
                }
            }
        }

        /// <summary>
        /// Plain per-unit copy of CalcE004 into CalcE004_2, overwriting any merged value.
        /// </summary>
        public void CalcE004()
        {
            for (int i = 0; i < this.battleDivision.Count; i++)
            {
                if (battleDivision[i].ENABLE)
                {
                    for (int j = 0; j < battleDivision[i].divs.Count; j++)
                    {
                        if (battleDivision[i].CheckUnit(j))
                        {//気絶していても修正用
                            battleDivision[i].unit[j].work.CalcE004_2[0] = battleDivision[i].unit[j].work.CalcE004[0];
                        }
                    }
                    for (int j = 0; j < battleDivision[i].unit.Count; j++)
                    {
                        battleDivision[i].unit[j].IsNull();
                    }

                }
            }
        }

        /// <summary>
        /// Multiplicative merge of E007 into CalcE007_2, shared with the plain copy in CalcE007.
        /// </summary>
        public void CalcE007M()
        {
            for (int i = 0; i < this.battleDivision.Count; i++)
            {
                if (battleDivision[i].ENABLE)
                {
                    ulong mul = 0;
                    ulong wdv = 0;

                    DOUBLE rw;
                    for (int j = 0; j < battleDivision[i].divs.Count; j++)
                    {
                        if (battleDivision[i].CheckUnit(j) && battleDivision[i].unit[j].work.CalcE007[0] > 0)
                        {
                            mul = (ulong)(wdv == 0 ? 100 - battleDivision[i].unit[j].work.CalcE007[0] : (long)mul * (100 - battleDivision[i].unit[j].work.CalcE007[0]));
                            wdv = wdv == 0 ? 1 : wdv * 100;
                        }
                    }
                    rw = wdv == 0 ? (DOUBLE)0f : (DOUBLE)(float)(wdv * 100 - mul) / (DOUBLE)(float)wdv;

                    for (int j = 0; j < battleDivision[i].divs.Count; j++)
                    {
                        if (battleDivision[i].CheckUnit(j))
                        {
                            battleDivision[i].unit[j].work.CalcE007_2[0] = (int)rw;
                        }
                    }

                    for (int j = 0; j < battleDivision[i].unit.Count; j++)
                    {
                        battleDivision[i].unit[j].IsNull();
                    }
                }
            }
        }

        /// <summary>
        /// Plain per-unit copy of CalcE007 into CalcE007_2.
        /// </summary>
        public void CalcE007()
        {
            for (int i = 0; i < this.battleDivision.Count; i++)
            {
                if (battleDivision[i].ENABLE)
                {
                    for (int j = 0; j < battleDivision[i].divs.Count; j++)
                    {
                        if (battleDivision[i].CheckUnit(j))
                        {//気絶していても修正用
                            battleDivision[i].unit[j].work.CalcE007_2[0] = battleDivision[i].unit[j].work.CalcE007[0];
                        }
                    }

                    for (int j = 0; j < battleDivision[i].unit.Count; j++)
                    {
                        battleDivision[i].unit[j].IsNull();
                    }
                }
            }
        }

        /// <summary>
        /// Like CalcE004M for E008, zeroing the division-level CalcE008[0] before merging into
        /// CalcE008_2.
        /// </summary>
        public void CalcE008M()
        {
            for (int i = 0; i < this.battleDivision.Count; i++)
            {
                if (battleDivision[i].ENABLE)
                {
                    battleDivision[i].work.CalcE008[0] = 0;
                    ulong mul = 0;
                    ulong wdv = 0;

                    DOUBLE rw;
                    for (int j = 0; j < battleDivision[i].divs.Count; j++)
                    {
                        if (battleDivision[i].CheckUnit(j) && battleDivision[i].unit[j].work.CalcE008[0] > 0)
                        {
                            mul = (ulong)(wdv == 0 ? 100 - battleDivision[i].unit[j].work.CalcE008[0] : (long)mul * (100 - battleDivision[i].unit[j].work.CalcE008[0]));
                            wdv = wdv == 0 ? 1 : wdv * 100;
                        }
                    }
                    rw = wdv == 0 ? (DOUBLE)0f : (DOUBLE)(float)(wdv * 100 - mul) / (DOUBLE)(float)wdv;

                    for (int j = 0; j < battleDivision[i].divs.Count; j++)
                    {
                        if (battleDivision[i].CheckUnit(j))
                        {
                            battleDivision[i].unit[j].work.CalcE008_2[0] = (int)rw;
                        }
                    }

                    for (int j = 0; j < battleDivision[i].unit.Count; j++)
                    {
                        battleDivision[i].unit[j].IsNull();
                    }
                }
            }
        }

        /// <summary>
        /// Plain per-unit copy of CalcE008 into CalcE008_2.
        /// </summary>
        public void CalcE008()
        {
            for (int i = 0; i < this.battleDivision.Count; i++)
            {
                if (battleDivision[i].ENABLE)
                {
                    for (int j = 0; j < battleDivision[i].divs.Count; j++)
                    {
                        if (battleDivision[i].CheckUnit(j))
                        {//気絶していても修正用
                            battleDivision[i].unit[j].work.CalcE008_2[0] = battleDivision[i].unit[j].work.CalcE008[0];
                        }
                    }
                    for (int j = 0; j < battleDivision[i].unit.Count; j++)
                    {
                        battleDivision[i].unit[j].IsNull();
                    }
                }
            }
        }

        //部隊バフ　負傷者対象。E005は負傷者のみ対象なのに、気絶下100%と言う仕様書記述のバグがあったので生存者のみ対象に設定 2021/12/17
        public void CalcE005006()
        {
            // Works like CalcE001002 with E006 as the division part and E005 as each unit's own
            // part. Both the merge and the writes use CheckAlive instead of CheckUnit. Units that
            // fail it are skipped and keep whatever CalcE005_2 they had.
            for (int i = 0; i < this.battleDivision.Count; i++)
            {
                if (battleDivision[i].ENABLE)
                {
                    ulong mul = 0;
                    ulong wdv = 0;

                    DOUBLE rw;
                    for (int j = 0; j < battleDivision[i].divs.Count; j++)
                    {
                        if (battleDivision[i].CheckAlive(j) && battleDivision[i].unit[j].work.CalcE006[0] > 0)
                        {
                            mul = (ulong)(wdv == 0 ? 100 - battleDivision[i].unit[j].work.CalcE006[0] : (long)mul * (100 - battleDivision[i].unit[j].work.CalcE006[0]));
                            wdv = wdv == 0 ? 1 : wdv * 100;
                        }
                    }
                    rw = wdv == 0 ? (DOUBLE)0f : (DOUBLE)(float)(wdv * 100 - mul) / (DOUBLE)(float)wdv;

                    for (int j = 0; j < battleDivision[i].divs.Count; j++)
                    {
                        if (battleDivision[i].CheckAlive(j))
                        {
                            if (battleDivision[i].unit[j].work.CalcE005[0] > 0)
                            {
                                if (rw > 0)
                                {
                                    // The same remainder formula as the E001 case. rw 50 and E005
                                    // 20 give (10000 - 50 * 80) / 100 = 60.
                                    battleDivision[i].unit[j].work.CalcE005_2[0] = (10000 - (100 - (int)rw) * (100 - battleDivision[i].unit[j].work.CalcE005[0])) / 100;
                                }
                                else
                                {
                                    battleDivision[i].unit[j].work.CalcE005_2[0] = battleDivision[i].unit[j].work.CalcE005[0];
                                }
                            }
                            else
                            {
                                battleDivision[i].unit[j].work.CalcE005_2[0] = (int)rw;
                            }
                        }
                    }

                    for (int j = 0; j < battleDivision[i].unit.Count; j++)
                    {
                        battleDivision[i].unit[j].IsNull();
                    }
                }
            }
            flgCalcE001002 = true;
        }
    }
}
