/*
 * Runs the tactics stage of the battle calculation: it merges percentage effects from several
 * units into one chance, applies attribute and divine corrections to tactic damage and healing,
 * picks or refreshes each division's tactic, and turns a tactic into HP, force and presentation
 * tags. SetPlayerTactics and SetEnemyTactics choose tactics, InitTactics stores each division's
 * user snapshot and cost in tacticsUD and tacticsCost, and TacticsO001O004ExecCalc recomputes the
 * O001/O002 cost modifiers. The timing wrappers call SkillBattleTacticsExec. It checks
 * eligibility, pays the cost through its three-argument overload, applies damage and revival
 * across battleDivision, and returns the tag list. It leaves the acting and target divisions in
 * tacDivision for NextTagTactics. SkillBattleTacticsExec indexes tacticsCost and tacticsUD by
 * division, so InitTactics must fill them first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using DOUBLE = CalcConvert.DOUBLE;
using DG.Tweening;
using CoreSystem;

namespace BattleSystem
{
    public partial class BattleCalc : MonoBehaviour
    {
        /// <summary>
        /// 支援呪文(J022)の回避率計算
        /// </summary>
        /// <param name="dd"></param>
        /// <param name="targetUnit"></param>
        public void CalcJ022(DataSet.DivisionData dd, DataSet.UnitData targetUnit)
        {
            // Merges the power of every J022 skill held by the division's present units into one
            // chance and stores it on targetUnit as CalcJ022_2[0]. The J022 skills are also spent:
            // their count is zeroed and execution is locked. Unless at least one unit has a
            // positive CalcJ022[0], nothing is merged and the stored result is 0.
            DOUBLE mitri = 0;
            // miss holds the running product of the (100 - power) terms, and tmiss the matching
            // scale, 100^(n-1) after n terms. tmiss == 0 marks that nothing has been merged yet.
            ulong tmiss = 0, miss = 0;
            bool j022chk = false;
            // Pre-scan: the J022 skills are collected below only if some unit has a positive
            // CalcJ022[0].
            for (int i = 0; i < dd.divs.Count; i++)
            {
                if (dd.CheckUnit(i) && dd.unit[i].work.CalcJ022[0] > 0)
                {
                    j022chk = true;
                }
            }

            if (j022chk)
            {
                SkillConfig.SkillsControl skillctrl = new SkillConfig.SkillsControl();
                // tmiss and miss are not reset per unit, so the J022 skills of all units in the
                // division merge into one value.
                for (int i = 0; i < dd.divs.Count; i++)
                {
                    if (dd.CheckUnit(i))
                    {
                        skillctrl.skill = dd.unit[i].skills.skills.GetSkillId("J022");
                        for (int j = 0; j < skillctrl.skill.Count; j++)
                        {
                            // The first term sets the product to 100 - power, and each later term
                            // multiplies into it. Two skills of power 50 give 50, then 50 × 50 =
                            // 2500.
                            miss = (ulong)(tmiss == 0 ? (100 - skillctrl.skill[j].power) : (long)miss * (100 - skillctrl.skill[j].power));
                            tmiss = tmiss == 0 ? 1 : tmiss * 100;
                            // Each collected skill is spent here, whether or not the merged chance
                            // is used later.
                            skillctrl.skill[j].count = 0;
                            skillctrl.skill[j].LockExecActive();
                        }
                    }
                }
            }
            // Computes 100 × (1 − product of the miss fractions) as (tmiss·100 − miss)/tmiss. For
            // the two 50s this is (100·100 − 2500)/100 = 75, so two 50% sources merge to 75%, not
            // 100%.
            mitri = tmiss == 0 ? 0f : ((DOUBLE)(float)((tmiss * 100) - miss) / (DOUBLE)(float)tmiss);
            // The value is truncated toward zero when stored as an int.
            targetUnit.work.CalcJ022_2[0] = (int)(double)mitri;
        }

        public void CalcJ027028()
        {

            // For every enabled division, merges the CalcJ028 rates of its living units the same
            // way CalcJ022 does. It then gives each living unit a final CalcJ027_2 rate. At the
            // end it sets flgCalcJ027028 to mark that the pass has run.
            for(int d = 0; d < battleDivision.Count; d ++)
            {
                if (battleDivision[d].ENABLE)
                {
                    // These are reset per division, so each division's J028 rates merge only with
                    // each other.
                    ulong tmiss = 0, miss = 0;
                    for (int i = 0; i < battleDivision[d].divs.Count; i++)
                    {
                        if (battleDivision[d].CheckAlive(i) && battleDivision[d].unit[i].work.CalcJ028[0] > 0)
                        {
                            miss = (ulong)(tmiss == 0 ? (100 - battleDivision[d].unit[i].work.CalcJ028[0]) : (long)miss * (100 - battleDivision[d].unit[i].work.CalcJ028[0]));
                            tmiss = tmiss == 0 ? 1 : tmiss * 100;
                        }
                    }

                    // The raw product is stored here, not the percentage. One source of 30 stores
                    // 70; two sources of 30 store 4900.
                    battleDivision[d].work.CalcJ028[0] = (int)miss;

                    // mitri2 is the merged division chance. It is 0 when no living unit has a
                    // positive CalcJ028.
                    DOUBLE mitri2 = tmiss == 0 ? 0f : ((DOUBLE)(float)((tmiss * 100) - miss) / (DOUBLE)(float)tmiss);

                    for (int i = 0; i < battleDivision[d].divs.Count; i++)
                    {
                        if (battleDivision[d].CheckAlive(i))
                        {
                            if (battleDivision[d].unit[i].work.CalcJ027[0] > 0 || battleDivision[d].unit[i].work.CalcJ017[0] > 0)
                            {
                                // J027 and J017 are added and capped at 100, so 60 + 50 gives 100.
                                int j027j017 = battleDivision[d].unit[i].work.CalcJ027[0] + battleDivision[d].unit[i].work.CalcJ017[0] > 100 ? 100 : battleDivision[d].unit[i].work.CalcJ027[0] + battleDivision[d].unit[i].work.CalcJ017[0];

                                if (mitri2 > 0)
                                {
                                    // Merges the unit's own rate with the division chance as
                                    // independent chances. A division chance of 75 and a unit rate
                                    // of 20 give (10000 − 25 × 80)/100 = 80.
                                    battleDivision[d].unit[i].work.CalcJ027_2[0] = (10000 - ((100 - (int)(double)mitri2) * (100 - j027j017))) / 100;
                                }
                                else
                                {
                                    // With no division chance, the unit keeps its own capped sum.
                                    battleDivision[d].unit[i].work.CalcJ027_2[0] = j027j017;
                                }
                            }
                            else
                            {
                                // Units without J027 or J017 take the division chance alone,
                                // truncated.
                                battleDivision[d].unit[i].work.CalcJ027_2[0] = (int)(double)mitri2;
                            }
                        }
                    }
                }

            }

            flgCalcJ027028 = true;

        }


        /// <summary>
        /// 防御補正(O003)を求める
        /// </summary>
        /// <param name="defdd"></param>
        /// <returns></returns>
        public int CalcO003004(DataSet.DivisionData defdd)
        {
            // Returns the merged O004 rate of the defending division's living units. It returns 0
            // if the division is disabled or no unit has O004. As a side effect, it writes each
            // living unit's CalcO003_2 from its own O003 merged with that rate. GetWallDestruct
            // uses the return value, and GetTacticsDamage reads CalcO003_2.
            DOUBLE mitri = 0f;
            if (defdd.ENABLE)
            {
                ulong tmiss = 0, miss = 0;
                for (int i = 0; i < defdd.divs.Count; i++)
                {
                    if (defdd.ENABLE && defdd.CheckAlive(i) && defdd.unit[i].work.CalcO004[0] > 0)
                    {
                        miss = (ulong)(tmiss == 0 ? (100 - defdd.unit[i].work.CalcO004[0]) : (long)miss * (100 - defdd.unit[i].work.CalcO004[0]));
                        tmiss = tmiss == 0 ? 1 : tmiss * 100;
                    }
                }
                // Same merge as CalcJ022: O004 rates of 40 and 50 give (10000 − 60 × 50)/100 = 70.
                mitri = tmiss == 0 ? 0f : ((DOUBLE)(float)((tmiss * 100) - miss) / (DOUBLE)(float)tmiss);
                for (int i = 0; i < defdd.divs.Count; i++)
                {
                    if (defdd.ENABLE && defdd.CheckAlive(i))
                    {
                        if (defdd.unit[i].work.CalcO003[0] > 0)
                        {
                            if (mitri > 0)
                            {
                                // O003 is merged with the division rate. A rate of 70 and O003 of
                                // 20 give (10000 − 30 × 80)/100 = 76.
                                defdd.unit[i].work.CalcO003_2[0] = (10000 - ((100 - (int)(double)mitri) * (100 - defdd.unit[i].work.CalcO003[0]))) / 100;
                            }
                            else
                            {
                                // With no division rate, the unit's own O003 is used unchanged.
                                defdd.unit[i].work.CalcO003_2[0] =  defdd.unit[i].work.CalcO003[0];
                            }
                        }
                        else
                        {
                            // Units without O003 take the division rate alone, truncated.
                            defdd.unit[i].work.CalcO003_2[0] = (int)(double)mitri;
                        }
                    }
                }
            }
            // The caller gets the division rate truncated, not any unit's merged value.
            return (int)(double)mitri;
        }

        /// <summary>
        /// スキルによる攻撃力回復力補正値の取得
        /// </summary>
        /// <param name="effectAtr">スキルの種類</param>
        /// <param name="divineAtr">設定した神格の攻撃属性</param>
        /// <param name="sameval">合致したら返す値</param>
        /// <param name="otherval">合致しなければ返す値</param>
        /// <returns></returns>
        public int GetAttributeCorrection(int effectAtr,int divineAtr,int sameval,int otherval)
        {
            // Maps an effect attribute and a divine index to a correction. The six attributes form
            // three opposed pairs, 火/水, 風/土 and 光/闇, matched against divine indices 0/1, 2/3 and
            // 4/5. The attribute's own index returns sameval and its partner's returns otherval.
            // Any other index, or an attribute outside the six cases, returns 0. For example, 水
            // with divine 0 returns otherval.
            int value = 0;

            switch ((DataSetDef.ENUM_EFFECT_ATTRIBUTE)effectAtr)
            {
                case DataSetDef.ENUM_EFFECT_ATTRIBUTE.火:
                    if (divineAtr == 0) { value = sameval; }
                    else if(divineAtr == 1) { value = otherval; }
                    break;
                case DataSetDef.ENUM_EFFECT_ATTRIBUTE.水:
                    if (divineAtr == 1) { value = sameval; }
                    else if (divineAtr == 0) { value = otherval; }
                    break;
                case DataSetDef.ENUM_EFFECT_ATTRIBUTE.風:
                    if (divineAtr == 2) { value = sameval; }
                    else if (divineAtr == 3) { value = otherval; }
                    break;
                case DataSetDef.ENUM_EFFECT_ATTRIBUTE.土:
                    if (divineAtr == 3) { value = sameval; }
                    else if (divineAtr == 2) { value = otherval; }
                    break;
                case DataSetDef.ENUM_EFFECT_ATTRIBUTE.光:
                    if (divineAtr == 4) { value = sameval; }
                    else if (divineAtr == 5) { value = otherval; }
                    break;
                case DataSetDef.ENUM_EFFECT_ATTRIBUTE.闇:
                    if (divineAtr == 5) { value = sameval; }
                    else if (divineAtr == 4) { value = otherval; }
                    break;
            }
            return value;
        }

        /// <summary>
        /// スキルの攻撃属性に対して今週の神格の相性補正を取得
        /// </summary>
        /// <param name="atr"></param>
        /// <param name="targetud"></param>
        /// <returns></returns>
        public int GetAttackCorrection(DataSetDef.ENUM_EFFECT_ATTRIBUTE atr, DataSet.UnitData targetud)
        {
            // Sums the correction over every divine entry of the target. A divine matching the
            // attack attribute gives −75 and its partner gives +50. GetTacticsDamage adds this sum
            // to the attacker's level, so for a level-10 attacker facing one matching divine, the
            // level term 1 + 0.01 × (10 − 75) becomes 0.35 before the other factors.
            int retval = 0;
            int posVal = -75;
            int negVal = 50;
            for (int i = 0; i < targetud.divine.Count; i++)
            {
                retval += GetAttributeCorrection((int)atr, targetud.divine[i], posVal, negVal);
            }
            return retval;
        }

        /// <summary>
        /// スキルの種類に対して神格の回復属性の補正値を取得
        /// </summary>
        /// <param name="atr"></param>
        /// <param name="targetud"></param>
        /// <returns></returns>
        public int GetRecoveryCorrection(DataSetDef.ENUM_EFFECT_ATTRIBUTE atr, DataSet.UnitData targetud)
        {
            // Mirror of GetAttackCorrection for healing: a matching divine adds +50 and its
            // partner −75, summed over every divine entry. A target with no divine entries gets 0.
            int retval = 0;
            int posVal = 50;
            int negVal = -75;
            for (int i = 0; i < targetud.divine.Count; i++)
            {
                retval += GetAttributeCorrection((int)atr, targetud.divine[i], posVal, negVal);
            }
            return retval;
        }

        /// <summary>
        /// スキルの種類に対して今週の神格の回復属性の補正値を取得
        /// </summary>
        /// <param name="atr"></param>
        /// <returns></returns>
        public int GetRecoveryCorrectionWall(DataSetDef.ENUM_EFFECT_ATTRIBUTE atr)
        {
            // Uses the current week's single divine index instead of a unit's list, so the result
            // is 50, −75 or 0.
            int posVal = 50;
            int negVal = -75;
            return GetAttributeCorrection((int)atr, gamedata.weekTime.week, posVal, negVal);
        }

        /// <summary>
        /// スキルの種類に対して今週の神格の破壊補正を取得
        /// </summary>
        /// <param name="atr"></param>
        /// <returns></returns>
        public int GetDestroyCorrectionWall(DataSetDef.ENUM_EFFECT_ATTRIBUTE atr)
        {
            // Returns the same value as GetRecoveryCorrectionWall for the same attribute.
            // GetWallDestruct is its caller here.
            int posVal = 50;
            int negVal = -75;
            return GetAttributeCorrection((int)atr, gamedata.weekTime.week, posVal, negVal);
        }

        /// <summary>
        /// 戦術実行時のO系補正値計算
        /// </summary>
        public void TacticsO001O004ExecCalc()
        {

            // Works in two passes. The first zeroes every division's O001/O002 and battle damages,
            // and the O values of living units in enabled divisions. Only then does the second
            // pass run each unit's O001–O004 skills, so no reset in this call can wipe a value
            // written earlier in it.
            for(int d = 0; d < battleDivision.Count; d ++)
            {
                // O001 raises and O002 lowers the tactic cost that SkillBattleTacticsExec later
                // checks and pays.
                battleDivision[d].work.CalcO001[0] = 0;
                battleDivision[d].work.CalcO002[0] = 0;
                battleDivision[d].BattleDamagesInit();

                for (int i = 0; i < battleDivision[d].unit.Count; i++)
                {
                    if (battleDivision[d].ENABLE && battleDivision[d].CheckAlive(i))
                    {
                        battleDivision[d].unit[i].work.ClearO();
                    }
                }

            }
            for (int d = 0; d < battleDivision.Count; d ++)
            {
                for (int i = 0; i < battleDivision[d].unit.Count; i++)
                {
                    if (battleDivision[d].ENABLE && battleDivision[d].CheckAlive(i))
                    {
                        // The opponent is chosen by side. A division with DOMINIONS 0 is paired
                        // with BTL_Enemy at the same index. Any other division is paired with
                        // BTL_Player at its index minus MIN_BATTLECALC_BATTLEDIVISION_ENEMY.
                        battleDivision[d].unit[i].skills.skills.BattleO001004SkillExecCalc(battleDivision[d], battleDivision[d].DOMINIONS == 0 ? BTL_Enemy[d] : BTL_Player[d - DataSetDef.MIN_BATTLECALC_BATTLEDIVISION_ENEMY]);
                    }
                }

            }
        }

        public void InitTactics()
        {
            // Rebuilds the per-division tactic snapshot and cost arrays, one slot per battle
            // division. Divisions with no known tactic or no user keep the initial entries, so
            // their cost stays 0.
            tacticsUD = DataSetDef.SetInitialize<DataSet.UnitData>(DataSetDef.BATTLECALC_BATTLEDIVISION_COUNT);
            tacticsCost = DataSetDef.SetInitialize<int>(DataSetDef.BATTLECALC_BATTLEDIVISION_COUNT, 0);
            for (int i = 0; i < battleDivision.Count; i ++ )
            {
                // The tactic id must be found in the tactics list. A user index of NONINDEX or
                // below means no unit performs the tactic.
                var tactic = tactics.Find(a => a.id == battleDivision[i].tactics.id);
                if (tactic != null && battleDivision[i].tactics.user > DataSetDef.NONINDEX)
                {
                    // The tactic's skills are later run from this UnitData built from the user
                    // unit, not from battleDivision directly.
                    tacticsUD[i] = new DataSet.UnitData(battleDivision[i].unit[battleDivision[i].tactics.user]);
                    tacticsCost[i] = tactic.cost;
                }
            }

        }

        bool CheckAilmentTactics(DataSet.DivisionData d, int u)
        {
            // A unit can use a tactic only when it is alive and free of all six listed conditions.
            // Any one of them, or death, makes this return false.
            bool ret = true;

            if(d.CheckAlive(u))
            {
                var unit = d.unit[u];
                if (unit.work.CHECK_H104_2) { ret = false; }
                if (unit.work.CHECK_H107) { ret = false; }
                if (unit.work.CHECK_H106) { ret = false; }
                if (unit.work.CHECK_H114) { ret = false; }
                if (unit.work.CHECK_H115) { ret = false; }
                if (unit.work.CHECK_M048) { ret = false; }
            }
            else
            {
                ret = false;
            }

            return ret;
        }

        public List<string> SkillBattleTacticsExec(int att, int def, DataSetDef.ENUM_TACTICALDATA_TIMING tdst)
        {
            List<string> tag = new List<string>();

            // The effective cost is base cost plus O001 minus O002. A zero or negative result
            // deducts nothing from force. Nothing here stops force going below zero; the
            // two-argument overload checks affordability before calling this.
            int actcost = tacticsCost[att] + battleDivision[att].work.CalcO001[0] - battleDivision[att].work.CalcO002[0];
            //戦術LPコストの実行
            if (actcost > 0)
            {
                battleDivision[att].force -= actcost;
            }

            // The timing selects which skill set runs. チャージ後即発動 and any other value use the
            // charged set. Each call targets only the one division def.
            switch(tdst)
            {
                case DataSetDef.ENUM_TACTICALDATA_TIMING.ラウンド開始時のみ:
                    tag.AddRange(tacticsUD[att].skills.skills.BattleRoundStartSkillExecCalc(battleDivision[att], new List<DataSet.DivisionData>() { battleDivision[def] }));
                    break;
                case DataSetDef.ENUM_TACTICALDATA_TIMING.ラウンド終了時のみ:
                    tag.AddRange(tacticsUD[att].skills.skills.BattleRoundEndSkillExecCalc(battleDivision[att], new List<DataSet.DivisionData>() { battleDivision[def] }));
                    break;
                default:
                    tag.AddRange(tacticsUD[att].skills.skills.BattleRoundChargedSkillExecCalc(battleDivision[att], new List<DataSet.DivisionData>() { battleDivision[def] }));
                    break;
            }
            // Called after the skills run, whatever timing was used.
            battleDivision[att].SetEnableTacticsSkill();

            return tag;
        }

        public void SetEnemyTactics()
        {
            // When gamedata.atheist is set, every enemy tactic is cleared. Otherwise, a tactic
            // whose user has died is cleared, and a division left without one picks a new one
            // using both side lists.
            for(int i = 0; i < BTL_Enemy.Count; i++)
            {
                if(!gamedata.atheist)
                {
                    if(!BTL_Enemy[i].CheckAlive(BTL_Enemy[i].tactics.user))
                    {
                        BTL_Enemy[i].ClearTacticsData();
                    }
                    if (BTL_Enemy[i].tactics.id == DataSetDef.NULL)
                    {
                        BTL_Enemy[i].SetSelectTactics(BTL_Enemy, BTL_Player);
                    }
                }
                else
                {
                    BTL_Enemy[i].ClearTacticsData();
                }
            }
        }

        public void SetPlayerTactics()
        {
            // Same rules as SetEnemyTactics, applied to player divisions that hold at least one
            // unit. The difference is that an existing tactic is refreshed rather than chosen.
            int i = 0;
            while(i < BTL_Player.Count)
            {
                if(BTL_Player[i].CheckUnit() != 0)
                {
                    if (!gamedata.atheist)
                    {
                        if (!BTL_Player[i].CheckAlive(BTL_Player[i].tactics.user))
                        {
                            BTL_Player[i].ClearTacticsData();
                        }

                        // Both a non-null tactic and a non-empty id are required before the
                        // lookup.
                        if (!BTL_Player[i].tactics.IsNull() && !BTL_Player[i].tactics.id.IsEmpty())
                        {
                            // The tactic's index and name are copied from the user data set entry
                            // with the same id.
                            var inf = UserDataSet.tacticsDataSet.Find(x => x.id == BTL_Player[i].tactics.id);
                            // The tactic is aimed using the division's entry in
                            // Player2EnemyTargetList. The two values ConvertLocalLocation returns
                            // become SetTactics' last two arguments.
                            var targetLocation = ConvertLocalLocation(Player2EnemyTargetList[i], false);
                            BTL_Player[i].tactics.index = inf.index;
                            BTL_Player[i].tactics.name = inf.name;
                            BTL_Player[i].SetTactics(BTL_Player, BTL_Enemy, targetLocation[0], targetLocation[1]);
                        }
                    }
                    else
                    {
                        BTL_Player[i].ClearTacticsData();
                    }
                }
                i++;
            }
        }

        public void ResetPanelLists()
        {
            // Two lists, one per side. Later code indexes them by a division's DOMINIONS value.
            panelLists = new List<string>[2] 
            {
                new List<string>(),
                new List<string>(),
            };
        }

        /// <summary>
        /// 引数で受けた師団が上段か下段かで戦術ダメージ（支援も含む）を計算し、タグを生成する。
        /// 生成したタグは返す
        /// </summary>
        /// <param name="divi"></param>
        /// <returns></returns>
        public List<string> SkillBattleTacticsExec(int divi, DataSetDef.ENUM_TACTICALDATA_TIMING tm)
        {
            // Runs a division's tactic at a given timing. It returns an empty list unless every
            // condition below holds. Otherwise it pays the cost, runs the skills, applies the
            // resulting damage, force changes and revival, and returns the tags that play the
            // tactic out. tacDivision and tacTarget are reset on every call, so a call that fails
            // the checks leaves both slots NONINDEX.
            tacDivision = DataSetDef.SetInitialize(2, DataSetDef.NONINDEX);
            tacTarget = false;
            List<string> ret = new List<string>();
            int tf = 0;

            // targetfix is the default target: the first value of the division's chosen target
            // location. Player divisions read it from Player2EnemyTargetList. Enemy divisions read
            // it from Enemy2PlayerTargetList, offset by MIN_BATTLECALC_BATTLEDIVISION_ENEMY.
            int targetfix;
            if(divi < DataSetDef.MIN_BATTLECALC_BATTLEDIVISION_ENEMY)
            {
                targetfix = ConvertLocalLocation(Player2EnemyTargetList[divi], false)[0];
            }
            else
            {
                targetfix = ConvertLocalLocation(Enemy2PlayerTargetList[divi - DataSetDef.MIN_BATTLECALC_BATTLEDIVISION_ENEMY], false)[0];
            }

            // Five conditions must all hold: tactic skills not disabled, a tactic set, its timing
            // equal to tm, a user able to act, and an effective cost (base + O001 − O002) no
            // greater than current force.
            if (//師団の戦術無効スキル防御
                battleDivision[divi].work.enableTacticsSkill == 0
                && battleDivision[divi].tactics.index > DataSetDef.NONINDEX
                && battleDivision[divi].tactics.timing == (int)tm
                && CheckAilmentTactics(battleDivision[divi], battleDivision[divi].tactics.user)
                && tacticsCost[divi] + battleDivision[divi].work.CalcO001[0] - battleDivision[divi].work.CalcO002[0] <= battleDivision[divi].force)

            {
                // Cleared before the skills run, so only entries added during this call are read
                // below.
                targetDivision.Clear();

                List<string> display = DataSetDef.SetInitialize(2, "");

                InitAllTimingSkillExecCalc();
                // Resolves to the three-argument overload above, which pays the cost and runs the
                // timing's skills against targetfix.
                var restag = SkillBattleTacticsExec(divi, targetfix,tm);

                var data = tactics.Find(x => x.id == battleDivision[divi].tactics.id);

                //TCS000がないならdoubleTarget用の可変設定
                bool doubleTargetCheck = false;
                // Any of TCS000, TCS051, TCS052 or TCS070 among the tactic's effects forces
                // targetfix into the second slot, as does an empty targetDivision. Otherwise the
                // first division in targetDivision is used.
                for (int i = 0; i < data.effect.Count; i++)
                {
                    if (data.effect[i].id == "TCS000")
                    {
                        doubleTargetCheck = true;
                    }
                }
                //支配強度低下では指定したターゲット以外狙わない
                bool decDomin = false;
                for (int i = 0; i < data.effect.Count; i++)
                {
                    if (data.effect[i].id == "TCS051")
                    {
                        decDomin = true;
                    }
                }
                //支配強度上昇も同様
                bool addDomin = false;
                for (int i = 0; i < data.effect.Count; i++)
                {
                    if (data.effect[i].id == "TCS052")
                    {
                        addDomin = true;
                    }
                }
                //IRSでは元サモン側でACTIVATEするかもしれないので、戦術に対応したSIDを参照する
                bool setIRS = false;
                for (int i = 0; i < data.effect.Count; i++)
                {
                    if (data.effect[i].id == "TCS070")
                    {
                        setIRS = true;
                    }
                }

                battleDivision[divi].work.InitTacticsField();
                tacDivision[0] = divi;
                // tacDivision holds the acting division in slot 0 and the target in slot 1.
                // NextTagTactics advances both.
                tacDivision[1] = (targetDivision.Count == 0 | doubleTargetCheck || decDomin||addDomin || setIRS) ? targetfix : targetDivision[0];
                tf = tacDivision[1];
                // A "陣営" tag from the skills sets tacTarget.
                if (restag.FindIndex(a => a == "陣営") != -1)
                {
                    tacTarget = true;
                }

                // The cut-in is built from the user unit and the tactic record. type is 1 when
                // data.type is true.
                CutinCode cutin = new CutinCode();
                cutin.divi = divi;
                cutin.unit = battleDivision[divi].tactics.user;
                cutin.id = battleDivision[divi].unit[cutin.unit].id;
                cutin.type = data.type ? 1 : 0;
                cutin.image = data.image;
                cutin.voice = data.voice;
                cutin.text = data.text;

                for (int i = 0; i < 2; i++)
                {
                    display[i] = data.display[i];
                }

                // Records the tactic's name on the user's work data.
                battleDivision[divi].unit[cutin.unit].work.useTactics = data.name;

                //パネル文の初期化
                ResetPanelLists();

                // The panel lists were reset just before this calculation, so the tags gathered
                // below belong only to this tactic.
                AllBattleCalcTimingSkillExecCalc();

                // Reset per call with one entry per battle division. It is then filled with
                // SubHP's return for each damaged unit, indexed by GetDivisionLocation rather than
                // by i.
                barrierAbsorption = DataSetDef.SetInitialize(DataSetDef.BATTLECALC_BATTLEDIVISION_COUNT, 0);
                for (int i = 0; i < battleDivision.Count; i++)
                {

                    for(int j = 0; j < battleDivision[i].unit.Count; j++)
                    {

                        if (battleDivision[i].CheckUnit(j))
                        {
                            // Damage is applied to living units, and also to dead ones with a
                            // positive battle max HP and a pending Resuscitation.
                            if (battleDivision[i].CheckAlive(j) || (battleDivision[i].CheckUnit(j) && battleDivision[i].unit[j].MAXHPBATTLE > 0 && battleDivision[i].unit[j].work.Resuscitation > 0))
                            {
                                // HugeStature adjusts the damage before SubHP. SubHP gets the
                                // unit's own side list: BTL_Player for i up to
                                // MAX_BATTLECALC_BATTLEDIVISION_PLAYER, otherwise BTL_Enemy.
                                battleDivision[i].unit[j].work.BattleDamages = HugeStature(battleDivision[i].unit[j].work.BattleDamages, battleDivision[i].unit[j]);
                                barrierAbsorption[GetDivisionLocation(battleDivision[i], false)] += battleDivision[i].SubHP
                                    (
                                        battleDivision[i].unit[j].location,
                                        battleDivision[i].unit[j].work.BattleDamages,
                                        (i <= DataSetDef.MAX_BATTLECALC_BATTLEDIVISION_PLAYER ? BTL_Player : BTL_Enemy)
                                    );

                                // With a pending Resuscitation, Death is left unchanged.
                                if (battleDivision[i].unit[j].work.Resuscitation == 0)
                                {
                                    battleDivision[i].unit[j].work.Death = battleDivision[i].unit[j].DEATH;
                                }
                                // Only divisions 0 and 1 are counted. A death in division 0
                                // increments resultNow[3], and a death in division 1 increments
                                // resultNow[2].
                                if (battleDivision[i].unit[j].DEATH && i == 0 && battleDivision[i].unit[j].DEATH)
                                {
                                    force.resultNow[3]++;
                                }
                                if (battleDivision[i].unit[j].DEATH && i == 1)
                                {
                                    force.resultNow[2]++;
                                }
                            }
                        }

                    }

                    // Runs inside the division loop, once per pass. Each pass adds divTacticsForce
                    // to the acting and target divisions, updates the panel lists of both sides,
                    // and ends by calling InitTacticsFieldStatus on both divisions.
                    var dominationPair = new List<int>(2)
                    {
                        battleDivision[divi].DOMINIONS,
                        battleDivision[tf].DOMINIONS
                    };

                    // When the tactic targets its own division, the change is added only once.
                    if (divi == tf)
                    {
                        battleDivision[divi].force += battleDivision[divi].work.divTacticsForce;
                    }
                    else
                    {
                        battleDivision[divi].force += battleDivision[divi].work.divTacticsForce;
                        battleDivision[tf].force += battleDivision[tf].work.divTacticsForce;
                    }

                    // A gain for the actor together with a loss for the target shows TCS052 on the
                    // actor's side and TCS051 on the target's. Otherwise TCS050 marks a gain and
                    // TCS051 a loss, each on its own. A tag is added only if it is not already
                    // listed.
                    if (battleDivision[divi].work.divTacticsForce > 0 && battleDivision[tf].work.divTacticsForce < 0)
                    {
                        if (panelLists[dominationPair[0]].FindIndex(a => a == "TCS052") == -1)
                        {
                            panelLists[dominationPair[0]].Add("TCS052");
                        }
                        if (panelLists[dominationPair[1]].FindIndex(a => a == "TCS051") == -1)
                        {
                            panelLists[dominationPair[1]].Add("TCS051");
                        }
                    }
                    else
                    {
                        if (battleDivision[divi].work.divTacticsForce > 0)
                        {
                            if (panelLists[dominationPair[0]].FindIndex(a => a == "TCS050") == -1)
                            {
                                panelLists[dominationPair[0]].Add("TCS050");
                            }
                        }
                        if (battleDivision[tf].work.divTacticsForce < 0)
                        {
                            if (panelLists[dominationPair[1]].FindIndex(a => a == "TCS051") == -1)
                            {
                                panelLists[dominationPair[1]].Add("TCS051");
                            }
                        }
                    }
                    // The guard looks for the literal "D001", but the value added is the
                    // division's stored divTacticsD001 string. D002 and D003 follow the same
                    // pattern for both sides.
                    if (panelLists[dominationPair[0]].FindIndex(a => a == "D001") == -1)
                    {
                        panelLists[dominationPair[0]].Add(battleDivision[divi].work.divTacticsD001);
                    }
                    if (panelLists[dominationPair[1]].FindIndex(a => a == "D001") == -1)
                    {
                        panelLists[dominationPair[1]].Add(battleDivision[tf].work.divTacticsD001);
                    }
                    if (panelLists[dominationPair[0]].FindIndex(a => a == "D002") == -1)
                    {
                        panelLists[dominationPair[0]].Add(battleDivision[divi].work.divTacticsD002);
                    }
                    if (panelLists[dominationPair[1]].FindIndex(a => a == "D002") == -1)
                    {
                        panelLists[dominationPair[1]].Add(battleDivision[tf].work.divTacticsD002);
                    }
                    if (panelLists[dominationPair[0]].FindIndex(a => a == "D003") == -1)
                    {
                        panelLists[dominationPair[0]].Add(battleDivision[divi].work.divTacticsD003);
                    }
                    if (panelLists[dominationPair[1]].FindIndex(a => a == "D003") == -1)
                    {
                        panelLists[dominationPair[1]].Add(battleDivision[tf].work.divTacticsD003);
                    }

                    battleDivision[divi].work.InitTacticsFieldStatus();
                    battleDivision[tf].work.InitTacticsFieldStatus();
                }

                // Revival pass after damage. For each unit that CheckDeath reports, its J021
                // skills and the division's J022 skills are evaluated, and CalcJ022 merges the
                // J022 powers. RecoveryExec applies both, and any positive Recoverys is added to
                // current HP.
                for(int i = 0; i < battleDivision.Count; i ++)
                {
                    if (battleDivision[i] != null)
                    {
                        battleDivision[i].ClearJ021J022();
                    }

                    for(int j = 0; j < battleDivision[i].unit.Count; j ++)
                    {
                        if (battleDivision[i].CheckDeath(j))
                        {
                            battleDivision[i].unit[j].skills.skills.BattleJ021ExecCalc(battleDivision[i], battleDivision[i], battleDivision[i].unit[j], battleDivision[i].unit.ToList());
                            // Stops at the first present unit whose CalcJ022[0] becomes positive.
                            // One such unit is enough for CalcJ022 to collect every J022 skill in
                            // the division.
                            for (int k = 0; k < battleDivision[i].unit.Count; k++)
                            {
                                if (battleDivision[i].CheckUnit(k))
                                {
                                    battleDivision[i].unit[k].skills.skills.BattleJ022ExecCalc(battleDivision[i], battleDivision[i].unit[k]);
                                    if (battleDivision[i].unit[k].work.CalcJ022[0] > 0)
                                    {
                                        break;
                                    }
                                }

                            }
                            CalcJ022(battleDivision[i], battleDivision[i].unit[j]);
                            // The two amounts, J021 and merged J022, are paired by position with
                            // the labels and skill ids in the next two lists.
                            RecoveryExec(battleDivision[i], battleDivision[i].unit[j], new List<int>()
                                                                        {
                                                                            battleDivision[i].unit[j].work.CalcJ021[0],
                                                                            battleDivision[i].unit[j].work.CalcJ022_2[0],
                                                                        }
                                                    , new List<string>()
                                                    {
                                                        "リカバリ","リバイブ"
                                                    }
                                                    , new List<string>()
                                                    {
                                                        "J021","J022"
                                                    }

                                );
                            if (battleDivision[i].unit[j].work.Recoverys > 0)
                            {
                                battleDivision[i].unit[j].hp.now += battleDivision[i].unit[j].work.Recoverys;
                            }
                        }

                    }
                }

                // Sets the effect display and sound and refreshes all divisions before the tag
                // list is built.
                exec.SetTacticsEffects(data.display, data.sound);
                StatusDivisionAll();

                // Tags are appended in this order: modal, an optional unitOut, the cut-in, an
                // optional theWorld, defense tags, field tags, the effect panel, division plates,
                // an optional lastAttack, and restore.
                ret.Add($"modal");
                // unitOut is emitted only while ctrl.firstAttack is false; this block then sets
                // it.
                if (!ctrl.firstAttack)
                {
                    ret.Add($"unitOut");
                    ctrl.firstAttack = true;
                }
                ret.Add(cutin.Encode());
                // The full-width "Ｒ終了" tag from the skills adds "theWorld".
                if (restag.FindIndex(a => a == "Ｒ終了") != -1)
                {
                    ret.Add("theWorld");
                }

                List<DataSet.DivisionData> divisions = new List<DataSet.DivisionData>();
                // A same-side tactic shows only the target division. Otherwise both divisions get
                // defense tags.
                if (battleDivision[divi].DOMINIONS == battleDivision[tf].DOMINIONS)
                {
                    divisions.Add(battleDivision[tf]);
                }
                else
                {
                    divisions.Add(battleDivision[divi]);
                    divisions.Add(battleDivision[tf]);
                }

                ret.AddRange(exec.TagDefensAll(divisions, true));

                var fieldDivision = DataSetDef.SetInitialize(2, 0);

                // Slot 0 always holds the division whose DOMINIONS is 0, whichever side acted.
                if (battleDivision[divi].DOMINIONS == 0)
                {
                    fieldDivision[0] = divi;
                    fieldDivision[1] = tf;
                }
                else
                {
                    fieldDivision[0] = tf;
                    fieldDivision[1] = divi;
                }
                ret.AddRange(exec.SetFieldTag(fieldDivision));
                FoolsLie();
                ret.Add(exec.CreateTacticsEffectTag(tacticsEffectPanel, true));
                // Permanent tactics stay set; all others are cleared after this use.
                if (!battleDivision[divi].tactics.permanency)
                {
                    battleDivision[divi].ClearTacticsData();
                }

                ret.AddRange(exec.CreateDivisionPlate());

                // lastAttack is added once initiativeListNo has passed the end of initiativeList.
                if (initiativeListNo > initiativeList.Count)
                {
                    ret.Add("lastAttack");
                }
                ret.Add("restore");

            }

            return ret;

        }

        List<int> DivisionOutput(List<int> inDiv, int count)
        {
            // Advances each slot by one in place. It wraps a slot back by
            // BATTLECALC_BATTLEDIVISION_COUNT_ONESIDE when it passes that slot's maximum: slot 0
            // is checked against the player maximum and slot 1 against the enemy maximum. The list
            // is changed, not copied, so passing tacDivision moves tacDivision itself. count is
            // not read.
            int[] max = new int[]{ DataSetDef.MAX_BATTLECALC_BATTLEDIVISION_PLAYER ,DataSetDef.MAX_BATTLECALC_BATTLEDIVISION_ENEMY };
            for(int i = 0; i < inDiv.Count; i ++)
            {
                inDiv[i] += 1;
                if(inDiv[i] > max[i])
                {
                    // With a player maximum M, slot 0 at M becomes M + 1 −
                    // BATTLECALC_BATTLEDIVISION_COUNT_ONESIDE.
                    inDiv[i] -= DataSetDef.BATTLECALC_BATTLEDIVISION_COUNT_ONESIDE;
                }
            }

            return inDiv;
        }

        public List<string> NextTagTactics(int count)
        {
            // Builds the follow-up tags for the next pair of divisions, after DivisionOutput moves
            // both tacDivision slots on. It reads battleDivision at the advanced indices and uses
            // the same modal, defense, plate, lastAttack and restore sequence as the end of
            // SkillBattleTacticsExec.
            List<string> ret = new List<string>();

            //次の計算で戦術に関する計算を行う師団を求める
            List<int> inDiv = DivisionOutput(tacDivision, count);

            ret.Add($"modal");
            ret.AddRange(exec.TagDefensAll(new List<DataSet.DivisionData>() { battleDivision[inDiv[0]], battleDivision[inDiv[1]] }, true));
            ret.AddRange(exec.CreateDivisionPlate());

            if (initiativeListNo > initiativeList.Count)
            {
                ret.Add("lastAttack");
            }
            ret.Add("restore");

            return ret;
        }

        public List<string> SkillBattleTactics2(int div)
        {
            // Each wrapper binds one timing: 2 for charge-triggered, 3 for round start, 4 for
            // round end.
            return SkillBattleTacticsExec(div, DataSetDef.ENUM_TACTICALDATA_TIMING.チャージ後即発動);
        }

        public List<string> SkillBattleTactics3(int div)
        {
            return SkillBattleTacticsExec(div, DataSetDef.ENUM_TACTICALDATA_TIMING.ラウンド開始時のみ);
        }

        public List<string> SkillBattleTactics4(int div)
        {
            return SkillBattleTacticsExec(div, DataSetDef.ENUM_TACTICALDATA_TIMING.ラウンド終了時のみ);
        }

        /// <summary>
        /// 戦術：ダメージを計算する
        /// </summary>
        /// <param name="attud"></param>
        /// <param name="defdd"></param>
        /// <param name="defud"></param>
        /// <param name="atr"></param>
        /// <param name="skillpower"></param>
        /// <returns></returns>
        public int GetTacticsDamage(DataSet.UnitData attud, DataSet.DivisionData defdd, DataSet.UnitData defud, string atr, int skillpower)
        {
            // Damage = (skillpower + POW) × (1 + 0.01 × (LEVEL + attribute correction) − 0.02 ×
            // √DEF) × (1 − 0.02 × √wall of the defender's side) × (1 − 0.01 × CalcO003_2). For
            // power 100, POW 50, level 20, no correction, DEF 100, wall 25 and CalcO003_2 10: 150
            // × 1.0 × 0.9 × 0.9 = 121.5, stored as 121.
            DOUBLE basedamage = 0;
            // The attribute arrives as a string and becomes the enum through its index in
            // STR_EFFECT_ATTRIBUTE.
            var corval = GetAttackCorrection((DataSetDef.ENUM_EFFECT_ATTRIBUTE)DataSetDef.STR_EFFECT_ATTRIBUTE.FindIndex(a => a == atr), defud);
            //ダメージ計算（戦術では文字列から参照する
            basedamage = (skillpower + attud.POW) * (1 + 0.01 * (attud.LEVEL + corval) - 0.02 * ((DOUBLE)(float)defud.DEF).Sqrt)
                        * (1 - 0.02 * ((DOUBLE)(float)divisionField[defdd.DOMINIONS].wall).Sqrt) * (1.00 - 0.01 * defud.work.CalcO003_2[0]);

            // The result is clamped at zero only after all factors are multiplied.
            basedamage = basedamage < 0 ? 0 : basedamage;

            //防御
            if (defud.BTL_CheckBlock(0, 0))
            {
                // A successful BTL_CheckBlock(0, 0) quarters the damage and records J012 on the
                // defender's panel and sets IsBlock.
                basedamage = basedamage / 4;
                defud.work.PanelDef.Add("J012");
                defud.work.IsBlock = true;
            }
            return (int)(double)basedamage;
        }

        public int GetTacticsRecovery(DataSet.UnitData attud, DataSet.DivisionData defdd, DataSet.UnitData defud, string atr, int skillpower)
        {
            //異常時回復できないスキルはここを使用
            if(defud.skills.skills.GetAilment()[3] == 1)
            {
                // A value of 1 at index 3 of GetAilment blocks any healing of this unit.
                return 0;
            }
            // Healing = (skillpower + WIS) × (1 + 0.01 × (LEVEL + recovery correction)). For 100 +
            // 50 at level 10 with one matching divine (+50): 150 × 1.6 = 240. A unit with no
            // battle max HP gets 0, and the result is not clamped at zero.
            DOUBLE basedamage = 0;
            //回復量の取得：戦術では文字列から参照する
            if (defud.MAXHPBATTLE > 0)
            {
                basedamage = skillpower + attud.WIS;
                basedamage *= 1 + 0.01 * (attud.LEVEL + GetRecoveryCorrection(
                        (DataSetDef.ENUM_EFFECT_ATTRIBUTE)DataSetDef.STR_EFFECT_ATTRIBUTE.FindIndex(a => a == atr), defud));
            }
            return (int)(double)basedamage;
        }

        /// <summary>
        /// 壁を回復
        /// </summary>
        /// <param name="attud"></param>
        /// <param name="defdd"></param>
        /// <param name="atr"></param>
        /// <param name="skillpower"></param>
        /// <returns></returns>
        public int GetTacticsRecovery(DataSet.UnitData attud, DataSet.DivisionData defdd, string atr, int skillpower)
        {
            //回復量の取得：戦術では文字列から参照する
            DOUBLE basedamage = skillpower + attud.WIS;
            // Same formula as unit healing, but the correction comes from the week's divine index.
            // There is no ailment or HP check.
            basedamage *= (1 + 0.01 * (attud.LEVEL + 
                                GetRecoveryCorrectionWall(
                                    (DataSetDef.ENUM_EFFECT_ATTRIBUTE)DataSetDef.STR_EFFECT_ATTRIBUTE.FindIndex(a => a == atr)
                                )
                            )
                        );
            return (int)(double)basedamage;
        }

        /// <summary>
        /// 壁を破壊
        /// </summary>
        /// <param name="attud"></param>
        /// <param name="defdd"></param>
        /// <param name="atr"></param>
        /// <param name="skillpower"></param>
        /// <returns></returns>
        public int GetWallDestruct(DataSet.UnitData attud, DataSet.DivisionData defdd, string atr, int skillpower)
        {
            // Wall damage = (skillpower + POW) × (1 + 0.01 × (LEVEL + week correction)) × (1 −
            // 0.015 × √min(900, wall)) × (1 − 0.01 × CalcO003004). Calling CalcO003004 also
            // rewrites CalcO003_2 on the defender's living units.
            DOUBLE basedamage = skillpower + attud.POW;

            basedamage *= (1 + 0.01 * (attud.LEVEL + GetDestroyCorrectionWall((DataSetDef.ENUM_EFFECT_ATTRIBUTE)DataSetDef.STR_EFFECT_ATTRIBUTE.FindIndex(a => a == atr))));
            // Capping the wall at 900 caps its root at 30, so this factor never drops below 0.55.
            // A wall of 400 gives 1 − 0.3 = 0.7.
            basedamage *= (1 - 0.015 * ((DOUBLE)(float)Math.Min(900, divisionField[defdd.DOMINIONS].wall)).Sqrt);
            //壁を破壊するスキルはNDかO003か
            basedamage *= 1 - 0.01 * CalcO003004(defdd);
            // Clamped at zero after every factor has been applied.
            basedamage = basedamage < 0 ? 0 : basedamage;

            return (int)(double)basedamage;
        }

        /// <summary>
        /// ステータスを変更
        /// </summary>
        /// <param name="attud"></param>
        /// <param name="skillpower"></param>
        /// <returns></returns>
        public int GetStatusChange(DataSet.UnitData attud, int skillpower)
        {
            // Integer division: 250 plus a week coefficient of 50 gives 3, and a total of 199
            // gives 1.
            return (skillpower + gamedata.weekTime.GetWeekCoef(attud.divine)) / 100;
        }

        public string TacticsSpecials(DataSet.DivisionData divFrom,DataSet.UnitData unitFrom,string id ,string name, int power, string target, int index, SkillConfig.SkillBase.SkillTiming timing)
        {
            // id must have at least six characters with digits at positions 4–5, or Substring or
            // int.Parse throws. typeNo is that number minus 20, so "23" selects 3 and CalcKSpecial
            // slot 6.
            int typeNo = int.Parse(id.Substring(4, 2)) - 20;
            // dominion 0 selects BTL_Player; any other value selects BTL_Enemy.
            List<DataSet.DivisionData> targetDivisions = divFrom.dominion == 0 ? BTL_Player : BTL_Enemy;

            for (int i = 0; i < targetDivisions.Count; i++)
            {
                targetDivisions[i].work.buff = true;
                // A slot holding exactly 100 is overwritten by any power; otherwise only a larger
                // power replaces it. A slot of 40 with power 30 keeps 40; a slot of 100 with power
                // 30 becomes 30.
                if (targetDivisions[i].work.CalcKSpecial[typeNo * 2] == 100 || targetDivisions[i].work.CalcKSpecial[typeNo * 2] < power)
                {
                    targetDivisions[i].work.CalcKSpecial[typeNo * 2] = power;
                }
            }

            // The side's effect panel keeps the latest power under the special's name, added or
            // overwritten.
            if (!tacticsEffectPanel[divFrom.DOMINIONS].ContainsKey(ConvertSpecialID2Name(id)))
            {
                tacticsEffectPanel[divFrom.DOMINIONS].Add(ConvertSpecialID2Name(id), power);
            }
            else
            {
                tacticsEffectPanel[divFrom.DOMINIONS][ConvertSpecialID2Name(id)] = power;
            }

            // Always returns null; the effect is only the state written above.
            return null;
        }

    }
} //BattleSystem
