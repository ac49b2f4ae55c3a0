/*
 * Applies the effects of individual battle skills: direct skill damage with a reflected share,
 * heals, recovery and revive setup, and buff or debuff pairs added into per-unit and per-division
 * work fields. The damage methods find their target through the side lists BTL_Player and
 * BTL_Enemy and the Set2Target target arrays. They then pick a counter unit by looking up again
 * with the two sides swapped, and add both amounts to work.BattleDamages instead of changing HP.
 * Heals subtract from that same BattleDamages accumulator. The buff and debuff methods walk a
 * division's unit slots, skip null slots, and add a {rate, value} pair through
 * DataSetDef.SetList2Val in 加算 mode into fields such as CalcL1_, CalcM1_ or CalcN1_.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using SkillConfig;

namespace BattleSystem
{
    public partial class BattleCalc : MonoBehaviour
    {
        /// <summary>
        /// Deals damage scaled from the caster's HP and a WIS comparison to one enemy target, and
        /// sends a share of it to a counter unit. Both amounts go into BattleDamages; when no
        /// target is found, the method changes nothing.
        /// </summary>
        public void SkillExecEndDawnRadiation(DataSet.DivisionData divFrom, int index, SkillBase.SkillTiming timing, DataSet.UnitData unitFrom, string id, string name, int power, bool invalid, params String[] str)
        {
            //儚きひかりスキル効果：行動不能耐性(心)[1]/巻き込まれ無効スキル[1]により攻撃を受けない
            if (unitFrom.work.CHECK_H107 == true)
            {
                // Returning here, before any targeting, means no PanelEnv entry and no damage are
                // recorded for this caster.
                return;
            }
            //儚きひかりスキル効果：クリーンヒットカウンター[1]
            if (unitFrom.work.CHECK_H106_2 == true)
            {
                // Same early exit for the second flag; both checks read the caster's own work
                // state, not the target's.
                return;
            }
            
            // Choosing the lists by divFrom.PLAYER lets one body of code serve both sides:
            // BTL_FRIEND is the caster's side and BTL_ENEMY the opposite one.
            System.Collections.Generic.List<DataSet.DivisionData> BTL_FRIEND = divFrom.PLAYER ? BTL_Player : BTL_Enemy;
            System.Collections.Generic.List<DataSet.DivisionData> BTL_ENEMY = divFrom.PLAYER ? BTL_Enemy : BTL_Player;

            // div_idx1 is looked up only when the caster's division location is greater than
            // NONINDEX; otherwise it stays NONINDEX as well.
            int div_loc0 = GetDivisionLocation(divFrom);
            int div_idx1 = (div_loc0 > DataSetDef.NONINDEX) ? BTL_FRIEND[div_loc0].GetDivsIndex(unitFrom.index) : DataSetDef.NONINDEX;

            // These start as NONINDEX so that any branch which does not fill them still passes a
            // "no position" value to SetSelectTarget.
            int div_loc1 = DataSetDef.NONINDEX;
            int div_idx2 = DataSetDef.NONINDEX;
            int div_loc2 = DataSetDef.NONINDEX;
            int div_idx3 = DataSetDef.NONINDEX;

            // Set2Target is called right before Player2EnemyTarget is read, so [0] and [1] hold
            // the enemy division location and unit index for this caster's division.
            if (divFrom.PLAYER == true)
            {
                Set2Target(DataSetDef.ENUM_BATTLE_SIDE.プレイヤー側, div_loc0);
                div_loc1 = Player2EnemyTarget[0];
                div_idx2 = Player2EnemyTarget[1];

                // divideIndex defaults to {NONINDEX, NONINDEX}; it is replaced only when div_loc0
                // is inside Enemy2PlayerTargetList, which guards the list index.
                System.Collections.Generic.List<int> divideIndex = DataSetDef.SetInitialize<int>(2, DataSetDef.NONINDEX);
                if (div_loc0 < Enemy2PlayerTargetList.Count)
                {
                    divideIndex = ConvertLocalLocation(Enemy2PlayerTargetList[div_loc0], true);
                }
                // div_loc2 and div_idx3 are the location and index used later as the destination
                // when looking up the counter unit.
                div_loc2 = divideIndex[0];
                div_idx3 = divideIndex[1];
            }
            else
            {
                // Mirror of the player branch: the enemy side reads Enemy2PlayerTarget and
                // converts from Player2EnemyTargetList.
                Set2Target(DataSetDef.ENUM_BATTLE_SIDE.敵側, div_loc0);
                div_loc1 = Enemy2PlayerTarget[0];
                div_idx2 = Enemy2PlayerTarget[1];

                System.Collections.Generic.List<int> divideIndex = DataSetDef.SetInitialize<int>(2, DataSetDef.NONINDEX);
                if (div_loc0 < Player2EnemyTargetList.Count)
                {
                    divideIndex = ConvertLocalLocation(Player2EnemyTargetList[div_loc0], true);
                }
                div_loc2 = divideIndex[0];
                div_idx3 = divideIndex[1];
            }

            // SetSelectTarget returns a list whose first entry resolves to the target units, with
            // their division placed in tdd; only targetED[0] is used below.
            List<DataSet.UnitData> targetED = divFrom.SetSelectTarget(BTL_FRIEND, BTL_ENEMY, DataSetDef.STR_EFFECT_TARGET[0],
                div_loc0, div_idx1, div_loc1, div_idx2, timing)[0].
                GetTargetUnitData(BTL_FRIEND, BTL_ENEMY, out DataSet.DivisionData tdd);
            // With no target unit, the whole effect is skipped, including the PanelEnv entry.
            if (targetED.Count > 0)
            {
                // The counter unit is found with the side lists swapped, starting from the
                // target's division location and the target's index within it, and aiming at
                // div_loc2/div_idx3.
                List<DataSet.UnitData> targetEDcot = divFrom.SetSelectTarget(BTL_ENEMY, BTL_FRIEND, DataSetDef.STR_EFFECT_TARGET[0],
                    GetDivisionLocation(tdd), tdd.GetDivsIndex(targetED[0].index), div_loc2, div_idx3, timing)[0].
                    GetTargetUnitData(BTL_ENEMY, BTL_FRIEND, out DataSet.DivisionData tdd2);

                //種族が対象外の場合のみ発動
                if (targetED[0].tribe.NTCompareStr(str))
                {
                    // When NTCompareStr matches the target's tribe against any entry of str, the
                    // effect stops here, so str lists the tribes that are exempt.
                    return;
                }

                // The skill id is added to the caster's PanelEnv at most once; the FindIndex check
                // stops duplicates when the skill fires again.
                if (unitFrom.work.PanelEnv.FindIndex(a => a == id) == -1)
                {
                    unitFrom.work.PanelEnv.Add(id);
                }
                //算出の補正値
                int coefficient = 100 + ((unitFrom.WIS - targetED[0].WIS) / 2);
                // coefficient is 100 plus half the WIS gap, using integer division. Example:
                // caster WIS 180 against target WIS 120 gives 100 + 30 = 130, which is then
                // clamped into [MIN_COEFF_START, MAX_COEFF_START].
                coefficient = Math.Min(DataSetDef.MAX_COEFF_START, Math.Max(DataSetDef.MIN_COEFF_START, coefficient));

                // Computed in double and truncated once at the end. Example: HP 2000, power 50,
                // coefficient 130 gives 2000 × 0.5 × 1.3 = 1300.
                int damage = (int)((double)unitFrom.HP * power / 100d * coefficient / 100d);

                // CalcC001_2[0] is a percent bonus to damage dealt. Example: 20 turns 1300 into
                // 1560.
                damage = (int)(damage * (1 + unitFrom.work.CalcC001_2[0] / 100f));//与ダメージ
                int damage2 = 0;
                // damage2 and the division's CalcE004 gain are both taken from damage before the
                // target's cuts are applied, so these lines must stay ahead of the reassignment.
                // Example: 1560 with E001_2 = 10, E003_2 = 20 and E004_2 = 0 gives damage2 = 312
                // and damage = 1560 × 0.9 × 0.8 = 1123.
                if (invalid == false)
                {
                    damage2 = (int)(damage * (targetED[0].work.CalcE003_2[0] / 100f));
                    tdd.work.CalcE004[0] += (int)(damage * (targetED[0].work.CalcE004_2[0] / 100f));
                    damage = (int)(damage * (1 - targetED[0].work.CalcE001_2[0] / 100f)
                                            * (1 - targetED[0].work.CalcE003_2[0] / 100f)
                                            * (1 - targetED[0].work.CalcE004_2[0] / 100f));
                }
                else//「解毒治療」の効果
                {
                    // When invalid is true, the target's percent cuts are skipped entirely; the
                    // only reduction is halving by integer division (1561 becomes 780) if tdd has
                    // 解毒治療 active.
                    if (tdd.GetActiveSkills("解毒治療") > 0)
                    {
                        damage /= 2;
                    }
                }

                // The block test gets the caster's active I027 count. A block quarters the damage
                // (1123 becomes 280) and marks J012 once in the target's PanelDef.
                if (targetED[0].BTL_CheckBlock(unitFrom.skills.skills.GetSkillIdActiveCount("I027"), 0) == true)
                {
                    damage = (int)(damage / 4f);
                    if (targetED[0].work.PanelDef.FindIndex(a => a == "J012") == -1)
                    {
                        targetED[0].work.PanelDef.Add("J012");
                    }
                }
                // The counter unit's block test uses the target's I027 count. No damage2 > 0 check
                // comes first here, so J012 can be marked even when damage2 is 0.
                if(targetEDcot[0].BTL_CheckBlock(targetED[0].skills.skills.GetSkillIdActiveCount("I027"), 0) == true)
                {
                    damage2 = (int)(damage2 / 4f);
                    if (targetEDcot[0].work.PanelDef.FindIndex(a => a == "J012") == -1)
                    {
                        targetEDcot[0].work.PanelDef.Add("J012");
                    }
                }
                // Both amounts are added, not assigned, so several effects in the same pass stack
                // in BattleDamages.
                targetED[0].work.BattleDamages += damage;
                targetEDcot[0].work.BattleDamages += damage2;
            }
        }

        /// <summary>
        /// 全体 vs 攻撃者　回復
        /// </summary>
        /// <param name="DataSetDef.UnitData unitFrom">攻撃者</param>
        /// <param name="power">威力</param>
        public void SkillHeeling(DataSet.UnitData unitFrom, DataSet.UnitData unitTo, int power, string name)
        {
            //「消滅」、「魔力喰らい」発動中は回復しない
            if (unitFrom.skills.skills.GetAilment()[5] == 1
                || unitFrom.skills.skills.GetSkillIdPowerValue("H106")[0] > 1)
            {
                // Returning before the PanelDef step means a suppressed heal leaves no panel mark
                // for the caster.
                return;
            }
            //減退の呪い状態なら回復しない
            if (unitTo.skills.skills.GetAilment()[3] == 1)
            {
                // This check is on the receiving unit, unlike the previous one, which checks the
                // caster.
                return;
            }

            //スキル発動
            DataSet.PassiveDataSet data = UserDataSet.passiveDataSet.Find(a => a.name == name);
            // If no passive has this name, the heal still happens; only the PanelDef mark is
            // skipped.
            if (data != null)
            {
                if (unitFrom.work.PanelDef.FindIndex(a => a == data.id) == -1)
                {
                    unitFrom.work.PanelDef.Add(data.id);
                }
            }

            // The amount depends only on the caster and power, not on the receiving unit.
            int value = CalcSkillHeeling(unitFrom, power);

            // A heal is stored as a negative entry in BattleDamages, so it offsets damage added to
            // the same accumulator.
            unitTo.work.BattleDamages -= value;
        }

        /// <summary>
        /// 全体 vs 協力者　回復
        /// </summary>
        /// <param name="DataSetDef.UnitData unitFrom">攻撃者</param>
        /// <param name="power">威力</param>
        public void SkillHeelingF006(DataSet.UnitData unitFrom, int power, string name)
        {
            //「消滅」、「魔力喰らい」発動中は回復しない
            if (unitFrom.skills.skills.GetAilment()[5] == 1
                || unitFrom.skills.skills.GetSkillIdPowerValue("H106")[0] > 1)
            {
                // Same caster-side suppression as SkillHeeling; when it triggers, neither the
                // division pre-effect value nor any unit heal is written.
                return;
            }

            //スキル発動
            DataSet.PassiveDataSet data = UserDataSet.passiveDataSet.Find(a => a.name == name);
            if (data != null)
            {
                if (unitFrom.work.PanelDef.FindIndex(a => a == data.id) == -1)
                {
                    unitFrom.work.PanelDef.Add(data.id);
                }
            }

            // The value is computed once and the same amount goes to every living unit on the
            // side.
            int value = CalcSkillHeeling(unitFrom, power);

            // A dominion of 0 picks BTL_Player, and any other value picks BTL_Enemy.
            List<DataSet.DivisionData> BTL_ = unitFrom.dominion == 0 ? BTL_Player : BTL_Enemy;

            // CalcF006 gets {value, 0} added for every division, even when all its units are under
            // the curse and receive nothing.
            for (int a = 0; a < BTL_.Count; a++)
            {
                //事前効果用
                BTL_[a].work.CalcF006 = DataSetDef.SetList2List(BTL_[a].work.CalcF006,
                    new List<int>() { value, 0 }, DataSetDef.ENUM_SETPOWVAL.加算);

                // Dead units are not in the list from GetAliveUnitData; the ailment check then
                // skips each cursed unit on its own.
                List<DataSet.UnitData> targetED = BTL_[a].GetAliveUnitData();
                for (int b = 0; b < targetED.Count; b++)
                {
                    //減退の呪い状態だと回復しない
                    if (targetED[b].skills.skills.GetAilment()[3] != 1)
                    {
                        targetED[b].work.BattleDamages -= value;
                    }
                }
            }
        }

        /// <summary>
        /// The heal amount is caster HP × power% × coefficient%, where coefficient is 100 + WIS
        /// clamped to the recovery range, followed by the C001_2 bonus. Example: HP 1000, power 30,
        /// WIS 50 gives 300 × 1.5 = 450, and C001_2 = 10 raises it to 495.
        /// </summary>
        private int CalcSkillHeeling(DataSet.UnitData unitFrom, int power)
        {
            //算出の補正値
            int coefficient = 100 + ((unitFrom.WIS / 1));
            // Recovery uses its own clamp bounds, separate from the MIN/MAX_COEFF_START bounds
            // used for damage.
            coefficient = Math.Min(DataSetDef.MAX_COEFF_RECOVERY, Math.Max(DataSetDef.MIN_COEFF_RECOVERY, coefficient));

            // HP × power is multiplied as int before the float division; the result is truncated
            // toward zero.
            int value = (int)(unitFrom.HP * power / 100f * coefficient / 100f);

            //与ダメージ
            value = (int)(value * (1 + unitFrom.work.CalcC001_2[0] / 100f));

            return value;
        }

        /// <summary>
        /// Raises the target to power% of its battle max HP when its hp.PER is below power. The
        /// heal is the gap from current HP, not a flat percentage.
        /// </summary>
        public void RegressionHealing(DataSet.UnitData unitFrom, DataSet.UnitData unitTo, int power, string name)
        {
            //「消滅」、「魔力喰らい」発動中は回復しない
            if (unitFrom.skills.skills.GetAilment()[5] == 1
                || unitFrom.skills.skills.GetSkillIdPowerValue("H106")[0] > 1)
            {
                // Same caster-side suppression used by the other heals.
                return;
            }
            //減退・死の呪印状態なら回復しない
            if (unitTo.skills.skills.GetAilment()[3] == 1)
            {
                // Receiver-side curse check, done before the threshold test.
                return;
            }

            // Nothing happens, panel mark included, unless hp.PER is below power.
            if (unitTo.hp.PER < power)
            {
                DataSet.PassiveDataSet data = UserDataSet.passiveDataSet.Find(a => a.name == name);
                // The null test comes first, so a name with no matching passive skips the mark
                // without reading data.id.
                if (data != null && unitFrom.work.PanelDef.FindIndex(a => a == data.id) == -1)
                {
                    unitFrom.work.PanelDef.Add(data.id);
                }
                // Example: MAXHPBATTLE 2000 and power 60 give a threshold of 1200; with HP 800,
                // BattleDamages drops by 400.
                double val = (double)unitTo.MAXHPBATTLE * (double)power / 100f;

                unitTo.work.BattleDamages -= (int)(val - unitTo.HP);
            }
        }

        /// <summary>
        /// 用途：暗技能発動用
        /// </summary>
        /// <param name="DataSetDef.DivisionData divFrom">攻撃者部隊</param>
        /// <param name="DataSetDef.UnitData unitFrom">攻撃者</param>
        /// <param name="str">対象属性</param>
        /// <param name="pow">割合</param>
        /// <param name="val">値</param>
        public void SkillExecK(DataSet.DivisionData divFrom, DataSet.UnitData unitFrom, string str, int pow, int val)
        {
            // All the work is done by SetSpecialPowVal on the caster's own CalcKSpecial; divFrom
            // is not read.
            unitFrom.work.SetSpecialPowVal(unitFrom.work.CalcKSpecial, str, pow, val);
        }

        /// <summary>
        /// 用途：自分/全体 vs 部隊　能力増加
        /// </summary>
        /// <param name="DataSetDef.DivisionData divFrom">対象部隊</param>
        /// <param name="DataSetDef.UnitData unitFrom">使用ユニット</param>
        /// <param name="str">対象属性</param>
        /// <param name="pow">割合</param>
        /// <param name="val">値</param>
        public void SkillExecL1(DataSet.DivisionData divFrom, DataSet.UnitData unitFrom, string str, int pow, int val)
        {
            // Passing false leaves the using unit out of its own buff.
            SkillExecL1(divFrom, unitFrom, str, pow, val, false);
        }

        /// <summary>
        /// 用途：自分/全体 vs 部隊　能力増加
        /// </summary>
        /// <param name="DataSetDef.DivisionData divFrom">対象部隊</param>
        /// <param name="DataSetDef.UnitData unitFrom">使用ユニット</param>
        /// <param name="str">対象属性</param>
        /// <param name="pow">割合</param>
        /// <param name="val">値</param>
        public void SkillExecL1(DataSet.DivisionData divFrom, DataSet.UnitData unitFrom, string str, int pow, int val, bool allFlg)
        {
            // Each slot is visited, including slots of dead units; null slots and dead units are
            // skipped inside the loop.
            for (int a = 0; a < divFrom.unit.Count; a++)
            {
                // tmpPow is reset for each unit, so a unit that does not match still receives val
                // with a rate of 0.
                int tmpPow = 0;

                if (divFrom.unit[a] != null)
                {
                    // allFlg true includes the using unit; false skips the slot whose index equals
                    // unitFrom.index.
                    if (allFlg == true || divFrom.unit[a].index != unitFrom.index)
                    {
                        //儚きひかりスキル効果：行動不能耐性(心)[1]/巻き込まれ無効スキル[1]により発動しない
                        if (divFrom.unit[a].work.CHECK_H108 == false && divFrom.unit[a].DEATH == false)
                        {
                            // The rate applies when the unit has flg_M055, its tribe contains str,
                            // or str is null or DataSetDef.NULL.
                            if (divFrom.unit[a].work.flg_M055 // M055:対象の種族を「全てが敵だ」として扱う
                                || divFrom.unit[a].tribe.NTCountStr(str) > 0
                                || str == null || str == DataSetDef.NULL)
                            {
                                tmpPow = pow;
                            }

                            // Example: pow 20 and val 50 add {20, 50} to a matching unit and {0,
                            // 50} to a non-matching one. Repeated calls add up.
                            DataSetDef.SetList2Val(divFrom.unit[a].work.CalcL1_, 2, 0, DataSetDef.ENUM_SETPOWVAL.加算, new int[] { tmpPow, val });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 用途：自分 vs 自分部隊　デバフ付与予防
        /// </summary>
        /// <param name="DataSetDef.DivisionData divFrom">対象部隊</param>
        /// <param name="DataSetDef.UnitData unitFrom">使用ユニット</param>
        /// <param name="typ">対象ステータスタイプ 0:POW/1:DEF/2:WIS/3:SPD</param>
        /// <param name="pow">割合</param>
        /// <param name="val">値</param>
        public void SkillExecL2(DataSet.DivisionData divFrom, DataSet.UnitData unitFrom, int typ, int pow, int val)
        {
            // The buff is applied only when divFrom.CheckAlive() returns more than 3; otherwise no
            // unit is touched.
            if (divFrom.CheckAlive() > 3)
            {
                for (int a = 0; a < divFrom.unit.Count; a++)
                {
                    if (divFrom.unit[a] != null)
                    {
                        //儚きひかりスキル効果：行動不能耐性(心)[1]/巻き込まれ無効スキル[1]により発動しない
                        if (divFrom.unit[a].work.CHECK_H108 == false)
                        {
                            // The third argument places the pair at typ × 2, so each status type
                            // owns two slots. Example: typ 2 writes slots 4 and 5. There is no
                            // DEATH check here, and the using unit is included.
                            DataSetDef.SetList2Val(divFrom.unit[a].work.CalcL03Status, 2, typ * 2, DataSetDef.ENUM_SETPOWVAL.加算, new int[] { pow, val });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 用途：味方全体 vs ○○属性 状態異常予防
        /// </summary>
        /// <param name="DataSetDef.DivisionData divFrom">対象部隊</param>
        /// <param name="DataSetDef.UnitData unitFrom">使用ユニット</param>
        /// <param name="typ">対象ステータスタイプ 0:POW/1:DEF/2:WIS/3:SPD</param>
        /// <param name="pow">割合</param>
        /// <param name="val">値</param>
        public void SkillExecL3(DataSet.DivisionData divFrom, DataSet.UnitData unitFrom, int typ, int pow, int val)
        {
            // The using unit is excluded. Matching is by the unit's divine list, not by tribe.
            for (int a = 0; a < divFrom.unit.Count; a++)
            {
                if (divFrom.unit[a] != null
                    && divFrom.unit[a].index != unitFrom.index)
                {
                    //儚きひかりスキル効果：行動不能耐性(心)[1]/巻き込まれ無効スキル[1]により発動しない
                    if (divFrom.unit[a].work.CHECK_H108 == false)
                    {
                        // The pair is added once for each divine entry equal to typ, so a value
                        // listed twice adds the pair twice. The target field is CalcL1_, the same
                        // one SkillExecL1 fills.
                        for (int b = 0; b < divFrom.unit[a].divine.Count; b++)
                        {
                            if (divFrom.unit[a].divine[b] == typ)
                            {
                                DataSetDef.SetList2Val(divFrom.unit[a].work.CalcL1_, 2, 0, DataSetDef.ENUM_SETPOWVAL.加算, new int[] { pow, val });
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 用途：自分味方 vs 自分部隊　ステータス増加
        /// </summary>
        /// <param name="DataSetDef.DivisionData divFrom">対象部隊</param>
        /// <param name="DataSetDef.UnitData unitFrom">使用ユニット</param>
        /// <param name="typ">対象ステータスタイプ</param>
        /// <param name="pow">割合</param>
        /// <param name="val">値</param>
        public void SkillExecL4(DataSet.DivisionData divFrom, DataSet.UnitData unitFrom, int typ, int pow, int val)
        {
            // Nothing is added when the using unit is dead.
            if (unitFrom.DEATH == false)
            {
                // The status is read from a separate UnitData built from unitFrom and refreshed
                // with its DOMINIONS, not from unitFrom's own fields.
                DataSet.UnitData unit = new DataSet.UnitData(unitFrom);
                unit.GetStatusRefresh(unit.DOMINIONS);

                int status = 0;
                // This switch maps 0 to POW, 1 to DEF, 2 to SPD, and any other value to WIS.
                switch (typ)
                {
                    case 0: status = unit.POW; break;
                    case 1: status = unit.DEF; break;
                    case 2: status = unit.SPD; break;
                    default: status = unit.WIS; break;
                }

                // Enum.Parse accepts the digit string, so the ENUM_STATUS member chosen is the one
                // whose numeric value equals typ. The added rate is status × pow / RATE100 in
                // integer math, and it goes into the division's CalcL04Status rather than into
                // each unit's.
                divFrom.work.CalcStatusPowVal(divFrom.work.CalcL04Status,
                    (DataSetDef.ENUM_STATUS)Enum.Parse(typeof(DataSetDef.ENUM_STATUS), typ.ToString(), true),
                    DataSetDef.ENUM_SETPOWVAL.加算, status * pow / DataSetDef.RATE100, val);
            }
        }

        /// <summary>
        /// 用途：自分/全体 vs 部隊　能力増加（防御力のみ差し引き）
        /// </summary>
        /// <param name="DataSetDef.DivisionData divFrom">対象部隊</param>
        /// <param name="DataSetDef.UnitData unitFrom">使用ユニット</param>
        /// <param name="str">対象属性</param>
        /// <param name="pow">割合</param>
        /// <param name="val">値</param>
        public void SkillExecL1L(DataSet.DivisionData divFrom, DataSet.UnitData unitFrom, string str, int pow, int val, bool allFlg = false)
        {
            // Same selection rules as SkillExecL1 (self excluded unless allFlg, H108 and dead
            // units skipped), but it accumulates into CalcL1L.
            for (int a = 0; a < divFrom.unit.Count; a++)
            {
                // Reset per unit, so non-matching units still receive {0, val}.
                int tmpPow = 0;

                if (divFrom.unit[a] != null)
                {
                    if (allFlg == true || divFrom.unit[a].index != unitFrom.index)
                    {
                        //儚きひかりスキル効果：行動不能耐性(心)[1]/巻き込まれ無効スキル[1]により発動しない
                        if (divFrom.unit[a].work.CHECK_H108 == false && divFrom.unit[a].DEATH == false)
                        {
                            // The M055 test reads the cached work.flg_M055.
                            if (divFrom.unit[a].work.flg_M055 // M055:対象の種族を「全てが敵だ」として扱う
                                || divFrom.unit[a].tribe.NTCountStr(str) > 0
                                || str == null || str == DataSetDef.NULL)
                            {
                                tmpPow = pow;
                            }

                            // CalcL1L is a separate field from CalcL1_, so the two buff kinds do
                            // not mix.
                            DataSetDef.SetList2Val(divFrom.unit[a].work.CalcL1L, 2, 0, DataSetDef.ENUM_SETPOWVAL.加算, new int[] { tmpPow, val });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 用途：自分/全体 vs 部隊　能力増加（防御力のみ差し引き/単体の装飾パネルがM055所持時に適用）
        /// </summary>
        /// <param name="DataSetDef.DivisionData divFrom">対象部隊</param>
        /// <param name="DataSetDef.UnitData unitFrom">使用ユニット</param>
        /// <param name="str">対象属性</param>
        /// <param name="pow">割合</param>
        /// <param name="val">値</param>
        public void SkillExecL1L2(DataSet.DivisionData divFrom, DataSet.UnitData unitFrom, string str, int pow, int val, bool allFlg = false)
        {
            // Same as SkillExecL1L except for how M055 is detected.
            for (int a = 0; a < divFrom.unit.Count; a++)
            {
                int tmpPow = 0;

                if (divFrom.unit[a] != null)
                {
                    if (allFlg == true || divFrom.unit[a].index != unitFrom.index)
                    {
                        //儚きひかりスキル効果：行動不能耐性(心)[1]/巻き込まれ無効スキル[1]により発動しない
                        if (divFrom.unit[a].work.CHECK_H108 == false && divFrom.unit[a].DEATH == false)
                        {
                            // Here M055 is found with skills.CheckSkillId instead of the
                            // work.flg_M055 flag used by the neighbouring methods.
                            if (divFrom.unit[a].skills.skills.CheckSkillId("M055") // M055:対象の種族を「全てが敵だ」として扱う
                                || divFrom.unit[a].tribe.NTCountStr(str) > 0
                                || str == null || str == DataSetDef.NULL)
                            {
                                tmpPow = pow;
                            }

                            // Writes to the same CalcL1L field as SkillExecL1L, so effects from
                            // both methods add together.
                            DataSetDef.SetList2Val(divFrom.unit[a].work.CalcL1L, 2, 0, DataSetDef.ENUM_SETPOWVAL.加算, new int[] { tmpPow, val });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 用途：自分 vs 自分部隊　背水
        /// </summary>
        /// <param name="DataSetDef.DivisionData divFrom">対象部隊</param>
        /// <param name="DataSetDef.UnitData unitFrom">使用ユニット</param>
        /// <param name="pow">割合</param>
        /// <param name="val">値</param>
        public void SkillExecL5(DataSet.DivisionData divFrom, DataSet.UnitData unitFrom, int pow, int val)
        {
            // No filter at all: every non-null slot gets the pair, including the using unit, dead
            // units and units flagged CHECK_H108.
            for (int a = 0; a < divFrom.unit.Count; a++)
            {
                if (divFrom.unit[a] != null)
                {
                    // The same {pow, val} goes to each unit, with no tribe or divine test.
                    DataSetDef.SetList2Val(divFrom.unit[a].work.CalcL050, 2, 0, DataSetDef.ENUM_SETPOWVAL.加算, new int[] { pow, val });
                }
            }
        }

        /// <summary>
        /// 用途：敵側/こちら vs 部隊　能力減少（防御力のみ差し引き）
        /// </summary>
        /// <param name="DataSetDef.DivisionData divFrom">対象部隊</param>
        /// <param name="DataSetDef.UnitData unitFrom">使用ユニット</param>
        /// <param name="str">対象属性</param>
        /// <param name="pow">割合</param>
        /// <param name="val">値</param>
        public void SkillExecM1(DataSet.DivisionData divFrom, DataSet.UnitData unitFrom, string str, int pow, int val)
        {
            // Passing false leaves the using unit out.
            SkillExecM1(divFrom, unitFrom, str, pow, val, false);
        }

        /// <summary>
        /// 用途：敵側/こちら vs 部隊　能力減少（防御力のみ差し引き）
        /// </summary>
        /// <param name="DataSetDef.DivisionData divFrom">対象部隊</param>
        /// <param name="DataSetDef.UnitData unitFrom">使用ユニット</param>
        /// <param name="str">対象属性</param>
        /// <param name="pow">割合</param>
        /// <param name="val">値</param>
        public void SkillExecM1(DataSet.DivisionData divFrom, DataSet.UnitData unitFrom, string str, int pow, int val, bool allFlg)
        {
            // Like SkillExecL1, but dead units are not skipped, and the pair goes into CalcM1_.
            for (int a = 0; a < divFrom.unit.Count; a++)
            {
                // Reset per unit, so a non-matching unit still receives {0, val}.
                int tmpPow = 0;

                if (divFrom.unit[a] != null)
                {
                    if (allFlg == true || divFrom.unit[a].index != unitFrom.index)
                    {
                        //儚きひかりスキル効果：行動不能耐性(心)[1]/巻き込まれ無効スキル[1]により発動しない
                        if (divFrom.unit[a].work.CHECK_H108 == false)
                        {
                            // flg_M055, a tribe match, or a null or NULL str all let the rate
                            // apply.
                            if (divFrom.unit[a].work.flg_M055 // M055:対象の種族を「全てが敵だ」として扱う
                                || divFrom.unit[a].tribe.NTCountStr(str) > 0
                                || str == null || str == DataSetDef.NULL)
                            {
                                tmpPow = pow;
                            }

                            // The pair is added into CalcM1_; repeated calls accumulate.
                            DataSetDef.SetList2Val(divFrom.unit[a].work.CalcM1_, 2, 0, DataSetDef.ENUM_SETPOWVAL.加算, new int[] { tmpPow, val });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 用途：敵側/こちら vs 部隊　能力減少（防御力のみ差し引き/単体に「気圧」または「背水」装飾時65%減算）
        /// </summary>
        /// <param name="DataSetDef.DivisionData divFrom">対象部隊</param>
        /// <param name="DataSetDef.UnitData unitFrom">使用ユニット</param>
        /// <param name="str">対象属性</param>
        /// <param name="pow">割合</param>
        /// <param name="val">値</param>
        public void SkillExecM1_M046(DataSet.DivisionData divFrom, DataSet.UnitData unitFrom, string str, int pow, int val)
        {
            // The using unit is always excluded here, as there is no allFlg.
            for (int a = 0; a < divFrom.unit.Count; a++)
            {

                if (divFrom.unit[a] != null)
                {
                    if (divFrom.unit[a].index != unitFrom.index)
                    {//儚きひかりスキル効果：行動不能耐性(心)[1]/巻き込まれ無効スキル[1]により発動しない
                        if (divFrom.unit[a].work.CHECK_H108 == false)
                        {
                            // There is no M055 test, and a non-matching unit gets nothing at all,
                            // rather than the {0, val} that SkillExecM1 gives.
                            if (divFrom.unit[a].tribe.NTCountStr(str) > 0
                                || str == null || str == DataSetDef.NULL)
                            {
                                // Matching units receive the full {pow, val} in CalcM1_.
                                DataSetDef.SetList2Val(divFrom.unit[a].work.CalcM1_, 2, 0, DataSetDef.ENUM_SETPOWVAL.加算, new int[] { pow, val });
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 用途：敵側/こちら vs 敵側部隊ステータス増減
        /// </summary>
        /// <param name="DataSetDef.DivisionData divFrom">対象部隊</param>
        /// <param name="DataSetDef.UnitData unitFrom">使用ユニット</param>
        /// <param name="typ">対象ステータスタイプ 0:POW/1:DEF/2:WIS/3:SPD</param>
        /// <param name="pow">割合</param>
        /// <param name="val">値</param>
        public void SkillExecM2(DataSet.DivisionData divFrom, DataSet.UnitData unitFrom, int typ, int pow, int val)
        {
            // As in SkillExecL2, this runs only when CheckAlive() returns more than 3.
            if (divFrom.CheckAlive() > 3)
            {
                for (int a = 0; a < divFrom.unit.Count; a++)
                {
                    if (divFrom.unit[a] != null)
                    {
                        //儚きひかりスキル効果：行動不能耐性(心)[1]/巻き込まれ無効スキル[1]により発動しない
                        if (divFrom.unit[a].work.CHECK_H108 == false)
                        {
                            // The pair is placed at typ × 2 in CalcM03Status; the using unit is
                            // included.
                            DataSetDef.SetList2Val(divFrom.unit[a].work.CalcM03Status, 2, typ * 2, DataSetDef.ENUM_SETPOWVAL.加算, new int[] { pow, val });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 用途：敵側 vs ○○属性　能力減少（防御力のみ差し引き・影響100255/気圧非適用・侵略時65減少）
        /// </summary>
        /// <param name="DataSetDef.DivisionData divFrom">対象部隊</param>
        /// <param name="DataSetDef.UnitData unitFrom">使用ユニット</param>
        /// <param name="str">対象属性</param>
        /// <param name="pow">割合</param>
        /// <param name="val">値</param>
        public void SkillExecM1L(DataSet.DivisionData divFrom, DataSet.UnitData unitFrom, string str, int pow, int val, bool allFlg = false)
        {
            // Same rules as SkillExecM1, writing to CalcM1L; allFlg defaults to false.
            for (int a = 0; a < divFrom.unit.Count; a++)
            {
                // Reset per unit, so non-matching units get {0, val}.
                int tmpPow = 0;

                if (divFrom.unit[a] != null)
                {
                    if (allFlg == true || divFrom.unit[a].index != unitFrom.index)
                    {
                        //儚きひかりスキル効果：行動不能耐性(心)[1]/巻き込まれ無効スキル[1]により発動しない
                        if (divFrom.unit[a].work.CHECK_H108 == false)
                        {
                            // The M055 flag, a tribe match, or an empty str gives the full rate.
                            if (divFrom.unit[a].work.flg_M055 // M055:対象の種族を「全てが敵だ」として扱う
                                || divFrom.unit[a].tribe.NTCountStr(str) > 0
                                || str == null || str == DataSetDef.NULL)
                            {
                                tmpPow = pow;
                            }

                            // Kept in CalcM1L, apart from CalcM1_.
                            DataSetDef.SetList2Val(divFrom.unit[a].work.CalcM1L, 2, 0, DataSetDef.ENUM_SETPOWVAL.加算, new int[] { tmpPow, val });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 回復処理
        /// </summary>
        /// <param name="DataSetDef.DivisionData divFrom">対象部隊</param>
        /// <param name="DataSetDef.UnitData unitFrom">使用ユニット</param>
        /// <param name="power">回復量・復活量</param>
        /// <param name="name">名称</param>
        /// <param name="id">ID</param>
        public string RecoveryExec(DataSet.DivisionData divFrom, DataSet.UnitData unitFrom,
            System.Collections.Generic.List<int> power, List<string> name, List<string> id)
        {
            // Returns "" when nothing is applied, "Recovery" for a heal, and "Revive" when a
            // revive amount is present.
            string act = "";

            //戦場を駆ける風スキル効果：「夢殿」「強制送還」の戦闘不能獲得無効
            if (unitFrom.skills.skills.GetSkillIdActiveCount("H105") > 0)
            {
                // power[0] is the recovery amount and power[1] the revive amount. With H105
                // active, both are replaced by a new {0, 0} list, so nothing below runs.
                power = DataSetDef.SetInitialize<int>(2, 0);
            }
            //僥倖の片翼スキル効果：「消滅」「魔力喰らい」発動中、＆回復量低減中、回系統スキル発動時の回復量0
            if (power[0] > 0)
            {
                // Setting power[0] changes the list the caller passed in, unless it was replaced
                // above.
                if (unitFrom.skills.skills.GetSkillIdActiveCount("H107") > 0
                    || unitFrom.skills.skills.GetSkillIdPowerValue("H106")[0] > 1)
                {
                    power[0] = 0;
                }
            }

            // The amount uses the sum of both entries, so a revive-only call still sets Recoverys.
            if (power.Sum() > 0)
            {
                // Example: MAXHPBATTLE 2000 with a sum of 15 gives 300.
                double val = (double)((float)(unitFrom.MAXHPBATTLE * power.Sum()) / 100f);
                // Recoverys is assigned, not added. Any positive value below 1 is raised to 1.
                // Example: MAXHPBATTLE 50 with a sum of 1 gives 0.5, stored as 1.
                unitFrom.work.Recoverys = (val >= 1) ? (int)val : (val > 0) ? 1 : 0;
                // A heal clears CalcJ021[0].
                if (power[0] > 0)
                {
                    unitFrom.work.CalcJ021[0] = 0;
                    act = "Recovery";
                }
                // Checked after the recovery step, so when both entries are positive, act ends as
                // "Revive". This step also clears CalcJ022_2[0] and sets Revive.
                if (power[1] > 0)
                {
                    unitFrom.work.CalcJ022_2[0] = 0;
                    unitFrom.work.Revive = true;
                    act = "Revive";
                }
            }

            return act;
        }

        /// <summary>
        /// 用途：自分/○○属性 vs 自分部隊　能力増加 　自分以外
        /// </summary>
        /// <param name="DataSetDef.DivisionData divFrom">対象部隊</param>
        /// <param name="DataSetDef.UnitData unitFrom">使用ユニット</param>
        /// <param name="typ">対象ステータスタイプ 0:POW/1:DEF/2:WIS/3:SPD</param>
        /// <param name="pow">割合</param>
        /// <param name="val">値</param>
        public void SkillExecM3(DataSet.DivisionData divFrom, DataSet.UnitData unitFrom, int typ, int pow, int val)
        {
            // The using unit is excluded. The match is by divine entry equal to typ, and the pair
            // goes into CalcM1_.
            for (int a = 0; a < divFrom.unit.Count; a++)
            {
                if (divFrom.unit[a] != null && divFrom.unit[a].index != unitFrom.index)
                {//儚きひかりスキル効果：行動不能耐性(心)[1]/巻き込まれ無効スキル[1]により発動しない
                    if (divFrom.unit[a].work.CHECK_H108 == false)
                    {
                        // The pair is added once for each matching divine entry.
                        for (int b = 0; b < divFrom.unit[a].divine.Count; b++)
                        {
                            if (divFrom.unit[a].divine[b] == typ)
                            {
                                DataSetDef.SetList2Val(divFrom.unit[a].work.CalcM1_, 2, 0, DataSetDef.ENUM_SETPOWVAL.加算, new int[] { pow, val });
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 主に呪印用
        /// </summary>
        /// <param name="divTo"></param>
        /// <param name="unitFrom"></param>
        /// <param name="str"></param>
        /// <param name="pow"></param>
        /// <param name="val"></param>
        public void SkillExecN1(DataSet.DivisionData divTo, DataSet.UnitData unitFrom, string str, int pow, int val)
        {
            // There is no self-exclusion, DEATH check or CHECK_H108 check; only the tribe test
            // filters.
            for (int a = 0; a < divTo.unit.Count; a++)
            {
                if (divTo.unit[a] != null)
                {
                    // A null or NULL str matches every unit.
                    if (divTo.unit[a].tribe.NTCountStr(str) > 0
                        || str == null || str == DataSetDef.NULL)
                    {
                        // Accumulates in CalcN1_.
                        DataSetDef.SetList2Val(divTo.unit[a].work.CalcN1_, 2, 0, DataSetDef.ENUM_SETPOWVAL.加算, new int[] { pow, val });
                    }
                }
            }
        }

        /// <summary>
        /// 主に呪印用
        /// </summary>
        /// <param name="DataSetDef.DivisionData divFrom">攻撃者部隊</param>
        /// <param name="DataSetDef.UnitData unitFrom">攻撃者</param>
        /// <param name="typ">対象ステータスタイプ 0:POW/1:DEF/2:WIS/3:SPD</param>
        /// <param name="pow">割合</param>
        /// <param name="val">値</param>
        public void SkillExecN2(DataSet.DivisionData divTo, DataSet.UnitData unitFrom, int typ, int pow, int val)
        {
            // Every non-null slot of divTo gets the pair, with no further filter.
            for (int a = 0; a < divTo.unit.Count; a++)
            {
                if (divTo.unit[a] != null)
                {
                    // Placed at typ × 2 in CalcN03Status; for example, typ 3 writes slots 6 and 7.
                    DataSetDef.SetList2Val(divTo.unit[a].work.CalcN03Status, 2, typ * 2, DataSetDef.ENUM_SETPOWVAL.加算, new int[] { pow, val });
                }
            }
        }

        /// <summary>
        /// 用途：対象 vs ○○属性　能力減少
        /// </summary>
        /// <param name="DataSetDef.DivisionData divFrom">攻撃者部隊</param>
        /// <param name="DataSetDef.UnitData unitFrom">攻撃者</param>
        /// <param name="typ">対象ステータスタイプ 0:POW/1:DEF/2:WIS/3:SPD</param>
        /// <param name="pow">割合</param>
        /// <param name="val">値</param>
        public void SkillExecN3(DataSet.DivisionData divTo, DataSet.UnitData unitFrom, int typ, int pow, int val)
        {
            // Matching is by divine entries; each match adds the pair into CalcN1_ again.
            for (int a = 0; a < divTo.unit.Count; a++)
            {
                if (divTo.unit[a] != null)
                {
                    for (int b = 0; b < divTo.unit[a].divine.Count; b++)
                    {
                        if (divTo.unit[a].divine[b] == typ)
                        {
                            DataSetDef.SetList2Val(divTo.unit[a].work.CalcN1_, 2, 0, DataSetDef.ENUM_SETPOWVAL.加算, new int[] { pow, val });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 用途：「閃光の威笏」専用 バフ解除耐性
        /// </summary>
        /// <param name="DataSetDef.DivisionData divFrom">攻撃者部隊</param>
        /// <param name="DataSetDef.UnitData unitFrom">攻撃者</param>
        /// <param name="str">対象属性</param>
        /// <param name="pow">割合</param>
        /// <param name="val">値</param>
        public void SkillExecN1L(DataSet.DivisionData divTo, DataSet.UnitData unitFrom, string str, int pow, int val)
        {
            // Same as SkillExecN1, but into CalcN1L.
            for (int a = 0; a < divTo.unit.Count; a++)
            {
                if (divTo.unit[a] != null)
                {
                    // A null or NULL str matches every unit.
                    if (divTo.unit[a].tribe.NTCountStr(str) > 0
                        || str == null || str == DataSetDef.NULL)
                    {
                        DataSetDef.SetList2Val(divTo.unit[a].work.CalcN1L, 2, 0, DataSetDef.ENUM_SETPOWVAL.加算, new int[] { pow, val });
                    }
                }
            }
        }

        /// <summary>
        /// 用途：スティグマ用専用 ○○属性のみ以外
        /// </summary>
        /// <param name="DataSetDef.DivisionData divFrom">攻撃者部隊</param>
        /// <param name="DataSetDef.UnitData unitFrom">攻撃者</param>
        /// <param name="str">対象属性</param>
        /// <param name="pow">割合</param>
        /// <param name="val">値</param>
        public void SkillExecN1L2(DataSet.DivisionData divTo, DataSet.UnitData unitFrom, int pow, int val, params String[] str)
        {
            // tf records whether a living unit in divTo carries M055 among its legion passives.
            bool tf = false;
            // The first pass checks only living slots, through CheckAlive(a).
            for (int a = 0; a < divTo.unit.Count; a++)
            {
                if (divTo.CheckAlive(a))
                {
                    // A single M055 holder cancels the whole effect for the division, so the loop
                    // stops at the first one found.
                    if (divTo.unit[a].skills.skills.GetLegionPassiveSkill().Find(x => x.id == "M055") != null)
                    {
                        tf = true;
                        break;
                    }
                }
            }

            // Nothing is written when M055 was found.
            if (tf == false)
            {
                for (int a = 0; a < divTo.unit.Count; a++)
                {
                    // The second pass checks only for null, so dead units that are not null can
                    // still receive the pair.
                    if (divTo.unit[a] != null)
                    {//R006・J030・M048のいずれも所持せず、対象属性以外のユニットがバフ解除耐性の対象になる
                        // A unit qualifies when it has none of the passives R006, J030 or M048 and
                        // its tribe does not match any entry of str.
                        if (divTo.unit[a].skills.skills.GetPassiveSkill().Find(x => x.id == "R006" || x.id == "J030" || x.id == "M048") == null
                            && !divTo.unit[a].tribe.NTCompareStr(str))
                        {
                            DataSetDef.SetList2Val(divTo.unit[a].work.CalcN1L, 2, 0, DataSetDef.ENUM_SETPOWVAL.加算, new int[] { pow, val });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same targeting as SkillExecEndDawnRadiation, except ConvertLocalLocation gets false.
        /// Z003 and Z004 hit the one selected target; every other id hits each living enemy unit
        /// through SkillExecZ1Proc.
        /// </summary>
        public void SkillExecZ1(DataSet.DivisionData divFrom, int index, SkillBase.SkillTiming timing, DataSet.UnitData unitFrom, string id, string name, int power, bool invalid, params String[] str)
        {
            //儚きひかりスキル効果：行動不能耐性(心)[1]/巻き込まれ無効スキル[1]により攻撃を受けない
            if (unitFrom.work.CHECK_H107)
            {
                // The caster-side flags stop the skill before any targeting or marking.
                return;
            }
            //儚きひかりスキル効果：クリーンヒットカウンター[1]
            if (unitFrom.work.CHECK_H106_2)
            {
                return;
            }

            // Side lists are chosen from the caster's side, as in the other damage skill.
            System.Collections.Generic.List<DataSet.DivisionData> BTL_FRIEND = divFrom.PLAYER ? BTL_Player : BTL_Enemy;
            System.Collections.Generic.List<DataSet.DivisionData> BTL_ENEMY = divFrom.PLAYER ? BTL_Enemy : BTL_Player;

            // A division location of NONINDEX leaves div_idx1 at NONINDEX as well.
            int div_loc0 = GetDivisionLocation(divFrom);
            int div_idx1 = (div_loc0 > DataSetDef.NONINDEX) ? BTL_FRIEND[div_loc0].GetDivsIndex(unitFrom.index) : DataSetDef.NONINDEX;

            int div_loc1 = DataSetDef.NONINDEX;
            int div_idx2 = DataSetDef.NONINDEX;
            int div_loc2 = DataSetDef.NONINDEX;
            int div_idx3 = DataSetDef.NONINDEX;

            // Set2Target fills Player2EnemyTarget right before it is read.
            if (divFrom.PLAYER == true)
            {
                Set2Target(DataSetDef.ENUM_BATTLE_SIDE.プレイヤー側, div_loc0);
                div_loc1 = Player2EnemyTarget[0];
                div_idx2 = Player2EnemyTarget[1];

                System.Collections.Generic.List<int> divideIndex = DataSetDef.SetInitialize<int>(2, DataSetDef.NONINDEX);
                if (div_loc0 < Enemy2PlayerTargetList.Count)
                {
                    // Guarded by the list count; otherwise both values stay NONINDEX.
                    divideIndex = ConvertLocalLocation(Enemy2PlayerTargetList[div_loc0], false);
                }
                div_loc2 = divideIndex[0];
                div_idx3 = divideIndex[1];
            }
            else
            {
                // Enemy-side mirror of the branch above.
                Set2Target(DataSetDef.ENUM_BATTLE_SIDE.敵側, div_loc0);
                div_loc1 = Enemy2PlayerTarget[0];
                div_idx2 = Enemy2PlayerTarget[1];

                System.Collections.Generic.List<int> divideIndex = DataSetDef.SetInitialize<int>(2, DataSetDef.NONINDEX);
                if (div_loc0 < Player2EnemyTargetList.Count)
                {
                    divideIndex = ConvertLocalLocation(Player2EnemyTargetList[div_loc0], false);
                }
                div_loc2 = divideIndex[0];
                div_idx3 = divideIndex[1];
            }

            // Only the first selected entry and its first unit are used to anchor targeting.
            List<DataSet.UnitData> targetED = divFrom.SetSelectTarget(BTL_FRIEND, BTL_ENEMY, DataSetDef.STR_EFFECT_TARGET[0],
                div_loc0, div_idx1, div_loc1, div_idx2, timing)[0].
                GetTargetUnitData(BTL_FRIEND, BTL_ENEMY, out DataSet.DivisionData tdd);
            // With no target, the skill ends without a PanelEnv entry.
            if (targetED.Count == 0)
            {
                return;
            }
            // The counter unit is found once from the first target and then shared by every call
            // below, including those made in the all-enemies loop.
            List<DataSet.UnitData> targetEDcot = divFrom.SetSelectTarget(BTL_ENEMY, BTL_FRIEND, DataSetDef.STR_EFFECT_TARGET[0],
                GetDivisionLocation(tdd), tdd.GetDivsIndex(targetED[0].index), div_loc2, div_idx3, timing)[0].
                GetTargetUnitData(BTL_ENEMY, BTL_FRIEND, out DataSet.DivisionData tdd2);


            // Z003 and Z004 are the ids that hit only the selected target.
            if (id.NTCompareStr(new string[] { "Z003", "Z004" }))
            {
                // tdd and targetED[0] are passed as the division and the unit to damage.
                SkillExecZ1Proc(divFrom, index, timing, unitFrom, id, name, power, invalid, tdd, targetED[0], targetEDcot, str);
            }
            else
            {
                //全員対象なので一人ずつ処理
                for (int a = 0; a < BTL_ENEMY.Count; a++)
                {
                    // The loop walks divs.Count for each division, but reads the unit through
                    // unit[b].
                    for (int b = 0; b < BTL_ENEMY[a].divs.Count; b++)
                    {
                        // Dead slots are skipped, so every living enemy is processed separately
                        // with its own division.
                        if (BTL_ENEMY[a].CheckAlive(b))
                        {
                            // Each call recomputes damage against that unit's stats, while damage2
                            // for every enemy goes to the same counter unit.
                            SkillExecZ1Proc(divFrom, index, timing, unitFrom, id, name, power, invalid, BTL_ENEMY[a], BTL_ENEMY[a].unit[b], targetEDcot, str);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Damages tud and sends a share to tud2[0]. The stat comparison and the reduction fields
        /// both depend on whether timing is 開幕.
        /// </summary>
        public void SkillExecZ1Proc(DataSet.DivisionData divFrom, int index, SkillBase.SkillTiming timing, DataSet.UnitData unitFrom, string id, string name, int power, bool invalid, DataSet.DivisionData tdd, DataSet.UnitData tud, List<DataSet.UnitData> tud2, params String[] str)
        {
            //種族が対象外の場合、ダメージ
            if (!tud.tribe.NTCompareStr(str))
            {
                // The id is recorded once in PanelEnv, even when the all-enemies loop calls this
                // method many times.
                if (unitFrom.work.PanelEnv.FindIndex(a => a == id) == -1)
                {
                    unitFrom.work.PanelEnv.Add(id);
                }
                //算出の補正値
                int statDiff = 0;
                // At 開幕 the gap is the caster's POW minus the target's DEF; at any other timing it
                // is WIS minus WIS.
                if (timing == SkillBase.SkillTiming.開幕)
                {
                    statDiff = unitFrom.POW - tud.DEF;
                }
                else
                {
                    statDiff = unitFrom.WIS - tud.WIS;
                }
                // Halved with integer division and then clamped. Example: POW 250 against DEF 200
                // gives 100 + 25 = 125.
                int coefficient = 100 + (statDiff / 2);
                coefficient = Math.Min(DataSetDef.MAX_COEFF_START, Math.Max(DataSetDef.MIN_COEFF_START, coefficient));

                // Pure int arithmetic, truncating at each division. Example: HP 999 and power 33
                // give 32967 / 100 = 329; with coefficient 125 that gives 41125 / 100 = 411.
                int damage = unitFrom.HP * power / 100 * coefficient / 100;

                // The percent bonus is applied as a float and truncated.
                damage = (int)(damage * (1 + unitFrom.work.CalcC001_2[0] / 100f));//与ダメージ
                int damage2 = 0;
                if (invalid == false)
                {
                    // At 開幕 the reductions read E005–E008; at other timings they read E001–E004.
                    // Example at 開幕: 1250 with E005_2 = 10 and E007_2 = 20 gives damage2 = 250 and
                    // damage = 1250 × 0.9 × 0.8 = 900.
                    if (timing == SkillBase.SkillTiming.開幕)
                    {
                        damage2 = (int)(damage * (tud.work.CalcE007_2[0] / 100f));
                        // The same absorbed amount is added both to the unit and to its division,
                        // computed from damage before the cuts.
                        tud.work.Absorption += (int)(damage * (tud.work.CalcE008_2[0] / 100f));
                        tdd.work.Absorption += (int)(damage * (tud.work.CalcE008_2[0] / 100f));
                        damage = (int)(damage * (1 - tud.work.CalcE005_2[0] / 100f)
                                            * (1 - tud.work.CalcE006_2[0] / 100f)
                                            * (1 - tud.work.CalcE007_2[0] / 100f)
                                            * (1 - tud.work.CalcE008_2[0] / 100f));
                    }
                    else
                    {
                        // At other timings, damage2 comes from E003 and absorption from E004; all
                        // four E001–E004 cuts then reduce damage.
                        damage2 = (int)(damage * (tud.work.CalcE003_2[0] / 100f));
                        tud.work.Absorption += (int)(damage * (tud.work.CalcE004_2[0] / 100f));
                        tdd.work.Absorption += (int)(damage * (tud.work.CalcE004_2[0] / 100f));
                        damage = (int)(damage * (1 - tud.work.CalcE001_2[0] / 100f)
                                                * (1 - tud.work.CalcE002_2[0] / 100f)
                                                * (1 - tud.work.CalcE003_2[0] / 100f)
                                                * (1 - tud.work.CalcE004_2[0] / 100f));
                    }
                }
                else//「解毒治療」の効果
                {
                    // When invalid is true, all cuts are skipped; only 解毒治療 on tdd halves the
                    // damage.
                    if (tdd.GetActiveSkills("解毒治療") > 0)
                    {
                        damage /= 2;
                    }
                }


                // The damage > 0 test means J012 is marked only when there is damage to block.
                if (damage > 0 && tud.BTL_CheckBlock(unitFrom.skills.skills.GetSkillIdActiveCount("I027"), 0) == true)
                {
                    damage = (int)(damage / 4f);
                    if (tud.work.PanelDef.FindIndex(a => a == "J012") == -1)
                    {
                        tud.work.PanelDef.Add("J012");
                    }
                }
                // The counter unit's block uses the target's I027 count and is tested only for a
                // positive damage2.
                if (damage2 > 0 && tud2[0].BTL_CheckBlock(tud.skills.skills.GetSkillIdActiveCount("I027"), 0) == true)
                {
                    damage2 = (int)(damage2 / 4f);
                    if (tud2[0].work.PanelDef.FindIndex(a => a == "J012") == -1)
                    {
                        tud2[0].work.PanelDef.Add("J012");
                    }
                }
                // Both amounts are added to BattleDamages; tud2[0] collects damage2 from every
                // call made in one skill use.
                tud.work.BattleDamages += damage;
                tud2[0].work.BattleDamages += damage2;
            }
        }
    }
}
