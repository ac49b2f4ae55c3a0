/*
 * Decides which status ailments an attacking unit puts on a defending unit, rolls the chance for
 * them, and drives pre-battle setup and status recalculation for the battle divisions.
 * SetAilmentBefore and SetAilmentAfter first copy into the caller's list every ailment tag the
 * defender already has active, then add new ailment skills and record trigger codes in panelAtt;
 * CheckAilment and GetAilmentDivine decide each roll. SetBattleData fills battleDivision from the
 * saved battle data, resets work state, adds wall bonuses, then sets skills, leaders and round
 * state in that order. The StatusDivisionAll and InitAllTimingSkillExecCalc overloads recompute
 * statuses for all divisions, one division or one unit, and the target-list methods store each
 * target as a division index times DIVISIONDATASET_DIVS plus a unit slot.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using DOUBLE = CalcConvert.DOUBLE;

using CoreSystem;
using Battle;
using Battle.Object;
using DataSet;
using UnityEngine;

using SkillConfig;
using static SkillConfig.SkillBase;

namespace BattleSystem
{
    public partial class BattleCalc : MonoBehaviour
    {
        //=======================================================================================
        /**
        * @brief <付与されているかの状態異常を引き渡し>
        **/
        public List<string> SetAilmentAfter(List<string> ret, int type, UnitData unitFrom, UnitData unitTo, DivisionData divTo, int i, ref List<string> panelAtt, ref List<string> panelDef)
        {
            // For every ailment tag the defender already has active, the matching ret slot is set
            // to that tag, so ret needs at least STR_TAGAILMENT.Count entries; slots for inactive
            // ailments keep whatever the caller put there.
            for (int aili = 0; aili < DataSetDef.STR_TAGAILMENT.Count; aili++)
            {
                if (unitTo.skills.skills.GetSkillIdActiveCount(DataSetDef.STR_TAGAILMENT[aili]) > 0)
                {
                    ret[aili] = DataSetDef.STR_TAGAILMENT[aili];
                }
            }

            // With type 0 the method stops after the scan only when the defender's CalcG006[0]
            // plus CalcJ034[0] is positive; with any other type it also stops whenever i is above
            // zero, so in that mode new ailments are added only for i == 0.
            if (type == 0)
            {
                if ((unitTo.work.CalcG006[0] + unitTo.work.CalcJ034[0]) > 0)
                {
                    return ret;
                }
            }
            else
            {
                if (i > 0 || (unitTo.work.CalcG006[0] + unitTo.work.CalcJ034[0]) > 0)
                {
                    return ret;
                }
            }

            // The H006 effect needs the attacker's CalcH006[0] above zero, both CHECK_J030 and
            // CHECK_M048 false on the defender, no active "勇猛果敢" skill, and NTCompareStr returning
            // false for the defender's tribe against "炎" and "超".
            if (unitFrom.work.CalcH006[0] > 0 && !unitTo.work.CHECK_J030 && !unitTo.work.CHECK_M048 && unitTo.skills.skills.GetSkillNameActiveCount("勇猛果敢") == 0 && !unitTo.tribe.NTCompareStr(new string[] { "炎", "超" }))
            {
                // Only a "男"/"女" pairing in either direction takes this branch; any other pair
                // falls to the else branch. Example: attacker and defender both "男" gets
                // paralysis, not charm.
                if ((unitFrom.tribe.NTCompareStr(new string[] { "男" }) && unitTo.tribe.NTCompareStr(new string[] { "女" })) || (unitFrom.tribe.NTCompareStr(new string[] { "女" }) && unitTo.tribe.NTCompareStr(new string[] { "男" })))
                {
                    // The charm ailment keeps the attacker's CalcH006[0] as its value, and
                    // SetG001005 is called on the defender's division whenever charm is applied.
                    unitTo.skills.AddSkillsId(DataSetDef.TAGAILMENTNAME["魅了攻撃"], unitFrom.work.CalcH006[0]);
                    divTo.SetG001005();
                    // The FindIndex check keeps each trigger code in panelAtt at most once,
                    // however many times the effect fires.
                    if (panelAtt.FindIndex(a => a == "H006") == -1)
                    {
                        panelAtt.Add("H006");
                    }
                    // ret is indexed by the TagAilment enum, so the enum order must match
                    // STR_TAGAILMENT.
                    ret[(int)DataSetDef.TagAilment.魅了状態] = DataSetDef.STR_TAGAILMENT[(int)DataSetDef.TagAilment.魅了状態];

                }
                else
                {
                    // The fallback reuses the H006 trigger but applies 麻痺攻撃 with a fixed value of
                    // 1 and logs H004 rather than H006.
                    unitTo.skills.AddSkillsId(DataSetDef.TAGAILMENTNAME["麻痺攻撃"], 1);
                    if (panelAtt.FindIndex(a => a == "H004") == -1)
                    {
                        panelAtt.Add("H004");
                    }
                    ret[(int)DataSetDef.TagAilment.麻痺状態] = DataSetDef.STR_TAGAILMENT[(int)DataSetDef.TagAilment.麻痺状態];
                }
            }
            // The H007 seal is checked separately from the H006 branch, so one call can apply
            // both; it skips the CHECK_J030 and CHECK_M048 tests and exempts only the "超" tribe.
            if (unitFrom.work.CalcH007[0] > 0 && unitTo.skills.skills.GetSkillNameActiveCount("勇猛果敢") == 0 && !unitTo.tribe.NTCompareStr(new string[] { "超" }))
            {
                // Unlike charm and paralysis, the seal is added with no value argument.
                unitTo.skills.AddSkillsId(DataSetDef.TAGAILMENTNAME["封印攻撃"]);
                divTo.SetG001005();
                if (panelAtt.FindIndex(a => a == "H007") == -1)
                {
                    panelAtt.Add("H007");
                }
                ret[(int)DataSetDef.TagAilment.封印状態] = DataSetDef.STR_TAGAILMENT[(int)DataSetDef.TagAilment.封印状態];
            }
            return ret;
        }

        /**
        * @brief <付与する状態異常>
        **/
        public List<string> SetAilmentBefore(List<string> ret, int type, UnitData unitFrom, UnitData unitTo, DivisionData divTo, int i, ref List<string> panelAtt, ref List<string> panelDef)
        {
            // Same pre-scan as in SetAilmentAfter: tags already active on the defender are copied
            // into ret before any new ailment is tried.
            for (int aili = 0; aili < DataSetDef.STR_TAGAILMENT.Count; aili++)
            {
                if (unitTo.skills.skills.GetSkillIdActiveCount(DataSetDef.STR_TAGAILMENT[aili]) > 0)
                {
                    ret[aili] = DataSetDef.STR_TAGAILMENT[aili];
                }
            }

            // With type 0, calls with i above zero go on only when the attacker has an active
            // "複数異常" skill, and H050 is logged whenever that skill is active; with other types
            // only i == 0 goes on. There is no early stop on the G006/J034 sum here, because
            // CheckAilment tests it on its direct path.
            if (type == 0)
            {
                if (i > 0 && unitFrom.skills.skills.GetSkillNameActiveCount("複数異常") == 0)
                {
                    return ret;
                }
                if (unitFrom.skills.skills.GetSkillNameActiveCount("複数異常") > 0)
                {
                    if (panelAtt.FindIndex(a => a == "H050") == -1)
                    {
                        panelAtt.Add("H050");
                    }
                }
            }
            else
            {
                if (i > 0)
                {
                    return ret;
                }
            }

            // 毒攻撃   
            if (CheckAilment(unitFrom, unitTo, divTo, unitFrom.work.CalcH003[0], divTo.work.CalcG001[0], new string[] { "死", "毒", "超" }))
            {
                // Poison passes CalcH003[0] as the attacker power, divTo's CalcG001[0] as the
                // guard and "死", "毒", "超" as exempt tribes to CheckAilment, then stores that power
                // as the ailment's value.
                unitTo.skills.AddSkillsId(DataSetDef.TAGAILMENTNAME["毒化攻撃"], unitFrom.work.CalcH003[0]);
                if (panelAtt.FindIndex(a => a == "H003") == -1)
                {
                    panelAtt.Add("H003");
                }
                ret[(int)DataSetDef.TagAilment.毒化状態] = DataSetDef.STR_TAGAILMENT[(int)DataSetDef.TagAilment.毒化状態];
            }
            // 痺れ攻撃   
            if (CheckAilment(unitFrom, unitTo, divTo, unitFrom.work.CalcH004[0], divTo.work.CalcG003[0], new string[] { "雷", "超" }))
            {
                // Paralysis uses CalcH004[0] against the division guard CalcG003[0], with "雷" and
                // "超" exempt.
                unitTo.skills.AddSkillsId(DataSetDef.TAGAILMENTNAME["麻痺攻撃"], unitFrom.work.CalcH004[0]);
                // After paralysis lands, the division's plate is removed when the defender's H104
                // power value is above 1, the division has a real index, and the division's
                // tactics user is this unit's location.
                if (unitTo.skills.skills.GetSkillIdPowerValue("H104")[0] > 1 && divTo.index > DataSetDef.NONINDEX && divTo.tactics.user == unitTo.location)
                {
                    // In status mode 0 the name panel is first given the division data and then
                    // deleted; in any other mode the status panel at the same location is deleted.
                    if (view.statusMode == 0)
                    {
                        main.divisionNamePanels[GetDivisionLocation(divTo, false)].GetComponent<DivisionPlateControl>().SetDiviData(divTo, this);
                        main.divisionNamePanels[GetDivisionLocation(divTo, false)].GetComponent<DivisionPlateControl>().DivisionPlateDelete();
                    }
                    else
                    {
                        main.statusDiviPanels[GetDivisionLocation(divTo, false)].GetComponent<DivisionStatusController>().DivisionPlateDelete();
                    }
                }
                if (panelAtt.FindIndex(a => a == "H004") == -1)
                {
                    panelAtt.Add("H004");
                }
                ret[(int)DataSetDef.TagAilment.麻痺状態] = DataSetDef.STR_TAGAILMENT[(int)DataSetDef.TagAilment.麻痺状態];
            }
            // 呪の一撃   
            if (CheckAilment(unitFrom, unitTo, divTo, unitFrom.work.CalcH005[0], divTo.work.CalcG002[0], new string[] { "神", "超" }))
            {
                unitTo.skills.AddSkillsId(DataSetDef.TAGAILMENTNAME["呪の一撃"]);
                if (panelAtt.FindIndex(a => a == "H005") == -1)
                {
                    panelAtt.Add("H005");
                }
                ret[(int)DataSetDef.TagAilment.呪い状態] = DataSetDef.STR_TAGAILMENT[(int)DataSetDef.TagAilment.呪い状態];
            }
            // 解除攻撃   
            if (CheckAilment(unitFrom, unitTo, divTo, unitFrom.work.CalcH008[0], divTo.work.CalcG004[0], new string[] { "超" }))
            {
                // The dispel is applied when the defender's CHECK_M048 is false, or when it is
                // true and the attacker's CalcH052[0] is positive; otherwise CheckAilment may pass
                // but nothing is added.
                if (!unitTo.work.CHECK_M048 || (unitTo.work.CHECK_M048 && unitFrom.work.CalcH052[0] > 0))
                {
                    unitTo.skills.AddSkillsId(DataSetDef.TAGAILMENTNAME["解除攻撃"]);
                    if (panelAtt.FindIndex(a => a == "H008") == -1)
                    {
                        panelAtt.Add("H008");
                    }
                    ret[(int)DataSetDef.TagAilment.除去状態] = DataSetDef.STR_TAGAILMENT[(int)DataSetDef.TagAilment.除去状態];
                }
            }
            // ステータスデバフ「攻撃削減」
            if (CheckAilment(unitFrom, unitTo, divTo, unitFrom.work.CalcHStatus[0], divTo.work.CalcG004[0], new string[] { "超" }))
            {
                // The four stat debuffs read CalcHStatus slots 0, 2, 4 and 6 in turn, all share
                // the division's CalcG004[0] guard with the dispel, and exempt only "超"; the odd
                // slots are not read here.
                unitTo.skills.AddSkillsId(DataSetDef.TAGAILMENTNAME["攻撃削減"], unitFrom.work.CalcHStatus[0]);
                if (panelAtt.FindIndex(a => a == "H009") == -1)
                {
                    panelAtt.Add("H009");
                }
                ret[(int)DataSetDef.TagAilment.攻撃削減状態] = DataSetDef.STR_TAGAILMENT[(int)DataSetDef.TagAilment.攻撃削減状態];
            }
            // ステータスデバフ「防御削減」
            if (CheckAilment(unitFrom, unitTo, divTo, unitFrom.work.CalcHStatus[2], divTo.work.CalcG004[0], new string[] { "超" }))
            {
                // Defence reduction reads CalcHStatus[2] and logs H010.
                unitTo.skills.AddSkillsId(DataSetDef.TAGAILMENTNAME["防御削減"], unitFrom.work.CalcHStatus[2]);
                if (panelAtt.FindIndex(a => a == "H010") == -1)
                {
                    panelAtt.Add("H010");
                }
                ret[(int)DataSetDef.TagAilment.防御削減状態] = DataSetDef.STR_TAGAILMENT[(int)DataSetDef.TagAilment.防御削減状態];
            }
            // ステータスデバフ「速度削減」
            if (CheckAilment(unitFrom, unitTo, divTo, unitFrom.work.CalcHStatus[4], divTo.work.CalcG004[0], new string[] { "超" }))
            {
                unitTo.skills.AddSkillsId(DataSetDef.TAGAILMENTNAME["速度削減"], unitFrom.work.CalcHStatus[4]);
                if (panelAtt.FindIndex(a => a == "H011") == -1)
                {
                    panelAtt.Add("H011");
                }
                ret[(int)DataSetDef.TagAilment.速度削減状態] = DataSetDef.STR_TAGAILMENT[(int)DataSetDef.TagAilment.速度削減状態];
            }
            // ステータスデバフ「知力削減」
            if (CheckAilment(unitFrom, unitTo, divTo, unitFrom.work.CalcHStatus[6], divTo.work.CalcG004[0], new string[] { "超" }))
            {
                unitTo.skills.AddSkillsId(DataSetDef.TAGAILMENTNAME["知力削減"], unitFrom.work.CalcHStatus[6]);
                if (panelAtt.FindIndex(a => a == "H012") == -1)
                {
                    panelAtt.Add("H012");
                }
                ret[(int)DataSetDef.TagAilment.知力削減状態] = DataSetDef.STR_TAGAILMENT[(int)DataSetDef.TagAilment.知力削減状態];
            }
            // 凍結   
            if (CheckAilment(unitFrom, unitTo, divTo, unitFrom.work.CalcH014[0], divTo.work.CalcG005[0], new string[] { "氷", "超" }) && DataSetDef.Rand100() < unitFrom.work.CalcH014[0])
            {
                // Freeze and stop need a second roll after CheckAilment passes: Rand100() must
                // come in below the power, so a CalcH014[0] of 30 passes only on rolls below 30.
                unitTo.skills.AddSkillsId(DataSetDef.TAGAILMENTNAME["凍結攻撃"]);
                if (panelAtt.FindIndex(a => a == "H014") == -1)
                {
                    panelAtt.Add("H014");
                }
                ret[(int)DataSetDef.TagAilment.凍結状態] = DataSetDef.STR_TAGAILMENT[(int)DataSetDef.TagAilment.凍結状態];
            }
            // 停止攻撃   
            if (CheckAilment(unitFrom, unitTo, divTo, unitFrom.work.CalcH015[0], 0, new string[] { }) && DataSetDef.Rand100() < unitFrom.work.CalcH015[0])
            {
                // Stop passes a guard of 0 and no exempt tribes, so on CheckAilment's direct path
                // only a positive power and a zero G006 plus J034 sum decide it.
                unitTo.skills.AddSkillsId(DataSetDef.TAGAILMENTNAME["停止攻撃"]);
                if (panelAtt.FindIndex(a => a == "H015") == -1)
                {
                    panelAtt.Add("H015");
                }
                ret[(int)DataSetDef.TagAilment.停止状態] = DataSetDef.STR_TAGAILMENT[(int)DataSetDef.TagAilment.停止状態];
            }

            // ret holds both the pre-existing ailments and the ones added in this call.
            return ret;
        }

        // 相性取得
        float GetAilmentDivine(List<int> from, List<int> to)
        {
            // Starts at the neutral multiplier 1; values pair up as 0 with 1, 2 with 3 and 4 with
            // 5, where the same value gives 0.5 and the partner gives 2.
            float ret = 1;
            // Each match overwrites ret instead of multiplying it, so the result comes from the
            // last matching pair in loop order. Example: from [0] and to [1, 0] sets 2 at k = 0,
            // then 0.5 at k = 1, and returns 0.5.
            for (int j = 0; j < from.Count; j++)
            {
                // NON_DIVINE entries, and any value outside 0 to 5, leave ret unchanged.
                if (from[j] != DataSetDef.NON_DIVINE)
                {
                    switch (from[j])
                    {
                        case 0:
                            for (int k = 0; k < to.Count; k++)
                            {
                                if (to[k] == 0)
                                {
                                    ret = 0.5f;
                                }
                                if (to[k] == 1)
                                {
                                    ret = 2f;
                                }
                            }
                            break;
                        case 1:
                            for (int k = 0; k < to.Count; k++)
                            {
                                if (to[k] == 1)
                                {
                                    ret = 0.5f;
                                }
                                if (to[k] == 0)
                                {
                                    ret = 2f;
                                }
                            }
                            break;
                        case 2:
                            for (int k = 0; k < to.Count; k++)
                            {
                                if (to[k] == 2)
                                {
                                    ret = 0.5f;
                                }
                                if (to[k] == 3)
                                {
                                    ret = 2f;
                                }
                            }
                            break;
                        case 3:
                            for (int k = 0; k < to.Count; k++)
                            {
                                if (to[k] == 3)
                                {
                                    ret = 0.5f;
                                }
                                if (to[k] == 2)
                                {
                                    ret = 2f;
                                }
                            }
                            break;
                        case 4:
                            for (int k = 0; k < to.Count; k++)
                            {
                                if (to[k] == 4)
                                {
                                    ret = 0.5f;
                                }
                                if (to[k] == 5)
                                {
                                    ret = 2f;
                                }
                            }
                            break;
                        case 5:
                            for (int k = 0; k < to.Count; k++)
                            {
                                if (to[k] == 5)
                                {
                                    ret = 0.5f;
                                }
                                if (to[k] == 4)
                                {
                                    ret = 2f;
                                }
                            }
                            break;
                    }
                }
            }
            return ret;
        }

        /**
        * @brief <判定>
        * @param [unitFrom]     : 攻撃者
        * @param [unitTo]       : 守備者
        * @param [divTo]        : 守備者部隊
        * @param [ailmentPower] : 攻撃者の状態異常攻撃能力
        * @param [ailmentGuard] : 守備者の状態異常防御能力
        * @param [tribe]        : 属性
        **/
        bool CheckAilment(UnitData unitFrom, UnitData unitTo, DivisionData divTo, int ailmentPower, int ailmentGuard, params string[] tribe)
        {
            // Returns false whenever the power is zero or less, because both paths need a positive
            // ailmentPower.
            bool ret = false;
            // The attacker's CalcH052[0] is the base success chance of the rolled path and also
            // its gate.
            int ailmentFrom = unitFrom.work.CalcH052[0];
            // Direct success needs a positive power, a guard of exactly zero, a zero G006 plus
            // J034 sum on the defender, and no tribe match; if any of these fails, the roll below
            // can still succeed.
            if (ailmentPower > 0 && ailmentGuard == 0 && (unitTo.work.CalcG006[0] + unitTo.work.CalcJ034[0]) == 0 && !unitTo.tribe.NTCompareStr(tribe))
            {
                ret = true;
            }
            else if (ailmentFrom > 0 && ailmentPower > 0)
            {
                // The speed difference is floored at zero, so a slower attacker adds nothing to
                // the chance.
                DOUBLE spd = (DOUBLE)(float)(unitFrom.SPD - unitTo.SPD < 0 ? 0 : (unitFrom.SPD - unitTo.SPD));        // SPD差成功率参照
                // The affinity multiplier from GetAilmentDivine scales the whole sum, halving or
                // doubling the chance.
                float Divine = GetAilmentDivine(unitFrom.divine, unitTo.divine);                                      // 相性
                // Resistance: 10 for each active "異常耐性" skill, 15 for each "超" tribe match, and 10
                // for each active "絶対治療" skill in the defender's division.
                int Tolerancetheta = unitTo.skills.skills.GetSkillNameActiveCount("異常耐性") * 10 + unitTo.tribe.NTCountStr("超") * 15 + divTo.GetActiveSkills("絶対治療") * 10;     // 相手異常耐性獲得数*10成功率低下
                // The level difference is defender minus attacker, clamped to the H016 minimum and
                // maximum, so a higher-level defender lowers the chance.
                int LevelAil = Math.Min(DataSetDef.MAX_BATTLESKILLWORK_H016, Math.Max(DataSetDef.MIN_BATTLESKILLWORK_H016, unitTo.LEVEL - unitFrom.LEVEL));  // レベル差

                // Worked example: base 40, speed difference 16 (square root 4), resistance 10,
                // level term 5 and affinity 2 give (40 + 4 - 10 - 5) * 2 = 58; the power's size
                // only gates this path and does not enter the sum.
                int ret2 = (int)((ailmentFrom + spd.Sqrt - Tolerancetheta - LevelAil) * Divine);
                int rand = DataSetDef.Rand100();
                // Succeeds when the computed chance is strictly greater than the Rand100() roll; a
                // chance of zero or below never succeeds.
                if (ret2 > rand)
                {
                    ret = true;
                    // H052 goes into the attacker's own work.PanelAtt, not into the panelAtt list
                    // that the callers pass around.
                    if (!unitFrom.work.PanelAtt.Contains("H052"))
                    {
                        unitFrom.work.PanelAtt.Add("H052");
                    }
                }
                else
                {
                    ret = false;
                }
            }
            return ret;
        }
        //=======================================================================================
        // 戦闘部隊のセット
        //=======================================================================================
        /**
        * @brief <戦闘部隊のセット>
        **/
		public void SetBattleData()
        {
            // Slot 0 onward holds player divisions and slots from
            // MIN_BATTLECALC_BATTLEDIVISION_ENEMY onward hold enemy divisions.
            int i, j;
            // player
            for (i = 0; i < gamedata.battleData.player.Count; i++)
            {
                // NONINDEX entries are skipped, so those battleDivision slots keep their previous
                // contents.
                if (gamedata.battleData.player[i] != DataSetDef.NONINDEX)
                {
                    battleDivision[i] = divisions.player[gamedata.battleData.player[i]];
                    battleDivision[i].SetBattleHPAll();
                }
            }
            // enemy
            for (i = DataSetDef.MIN_BATTLECALC_BATTLEDIVISION_ENEMY, j = 0; i < DataSetDef.MIN_BATTLECALC_BATTLEDIVISION_ENEMY + gamedata.battleData.enemy.Count; i++, j++)
            {
                // i walks battleDivision from the enemy offset while j walks
                // gamedata.battleData.enemy from 0.
                if (gamedata.battleData.enemy[j] != DataSetDef.NONINDEX)
                {
                    battleDivision[i] = divisions.enemy[gamedata.battleData.enemy[j]];
                    battleDivision[i].SetBattleHPAll();
                }
            }
            // クリア
            ClearBTLWork();
            // 難易度設定
            if (!gamedata.selecter)
            {
                // Walls are added only when gamedata.selecter is false, and they are increased
                // with += rather than set. When the AI attacks, difficulty 3, turn 16 and
                // difficulty2 1 add 3 * 2 * 4 + 50 = 74 to the enemy wall.
                if (gamedata.battleData.attacker == 0)
                {
                    // プレイヤーが攻撃側
                    divisionField[1].wall += UserDataSet.geographDataSet[UserDataSet.Save.gameData.battleData.battleField].GetWallEnemy(gamedata.difficulty, gamedata.difficulty2);
                    // With the player attacking, field 1 takes the terrain's enemy wall for the
                    // difficulties and field 0 takes resource[5].add directly.
                    divisionField[0].wall += UserDataSet.Save.forceData.resource[5].add;
                }
                else
                {
                    // AIが攻撃側
                    divisionField[1].wall += (int)((gamedata.difficulty * 2) * Mathf.Sqrt(gamedata.turn)) + (gamedata.difficulty2 * 50);
                    // With the AI attacking, field 0's bonus comes from the terrain's
                    // GetWallPlayer applied to resource[5].add.
                    divisionField[0].wall += UserDataSet.geographDataSet[UserDataSet.Save.gameData.battleData.battleField].GetWallPlayer(UserDataSet.Save.forceData.resource[5].add);
                }
            }
            // Every enemy division that has units gets its tactics data cleared before the battle
            // starts.
            foreach (DivisionData item in BTL_Enemy)
            {
                if (item.CheckUnit() != 0)
                {
                    item.ClearTacticsData();
                }
            }
            // Above debug level 1, every occupied division's force is set to 500.
            if (CoreSystem.GameDatas.debugLevel > 1)
            {
                for (i = 0; i < battleDivision.Count; i++)
                {
                    if (battleDivision[i].CheckUnit() != 0)
                    {
                        battleDivision[i].force = 500;
                    }
                }
            }
            // Order matters: base skills and active flags first, then the leader skill, then each
            // unit's round-start state.
            SetSkillExecActiveAll();
            SetLeader();
            InitUnitDataBattleAll();

            // The leader backup is taken only after all of the initialisation above.
            BackUpDivLeaderPush();
        }
        // 各種作業パラメータ初期化
        public void ClearBTLWork()
        {
            // Only divisions for which CheckUnit() is non-zero are reset; the others keep their
            // work state.
            for (int i = 0; i < battleDivision.Count; i++)
            {
                if (battleDivision[i].CheckUnit() != 0)
                {
                    // Division work is reset before its units, and each unit's work is reset
                    // before its status is refreshed for the division's dominion.
                    battleDivision[i].work.Init();
                    List<UnitData> unit = battleDivision[i].GetUnitData();
                    for (int j = 0; j < unit.Count; j++)
                    {
                        unit[j].work.Init();
                        unit[j].GetStatusRefresh(battleDivision[i].dominion);
                    }
                }
            }
        }
        // スキルリストの初期化
        public void SetSkillExecActiveAll()
        {
            // Iterates over divs.Count, using CheckUnit(j) to skip empty slots.
            for (int i = 0; i < battleDivision.Count; i++)
            {
                for (int j = 0; j < battleDivision[i].divs.Count; j++)
                {
                    if (battleDivision[i].CheckUnit(j))
                    {
                        // Base skills are rebuilt from the unit's unitDatas for the division's
                        // dominion before all skills are marked active.
                        battleDivision[i].unit[j].SetBaseSkill(battleDivision[i].unit[j].unitDatas, battleDivision[i].dominion);
                        battleDivision[i].unit[j].skills.skills.SetExecActiveAll();
                    }
                }
            }
        }
        // 指揮官登録
        public void SetLeader()
        {
            // Only the slot named by each division's leader gets the leader skill, and it receives
            // the battleDivision index i.
            for (int i = 0; i < battleDivision.Count; i++)
            {
                if (battleDivision[i].CheckUnit(battleDivision[i].leader))
                {
                    battleDivision[i].unit[battleDivision[i].leader].SetLeaderSkill(i);
                }
            }
        }
        //---------------------------------------------------------------------------------------
        // 戦闘計算
        //---------------------------------------------------------------------------------------
        public void InitUnitDataBattleAll()
        {
            // Sets round-start state for every occupied unit slot in every division.
            for (int i = 0; i < battleDivision.Count; i++)
            {
                for (int j = 0; j < battleDivision[i].divs.Count; j++)
                {
                    if (battleDivision[i].CheckUnit(j))
                    {
                        battleDivision[i].unit[j].BTL_InitBattleRoundStart();
                    }
                }
            }
        }
        // ユニットの状態計算
        public void InitStatusUnit(DivisionData divFrom, DivisionData divTo, UnitData ud)
        {
            // divTo may be null; the StatusDivisionAll overloads always pass null.
            ud.SetBattleStatusAll(divFrom, divTo, battleDivision);
        }
        // 部隊ユニットの状態計算
        public void InitStatusDivisionUnitAll(DivisionData dd, DivisionData dd2)
        {
            for (int i = 0; i < dd.unit.Count; i++)
            {
                if (dd.CheckUnit(i))
                {
                    InitStatusUnit(dd, dd2, dd.unit[i]);
                }
            }
        }
        /// <summary>
        /// Returns true only for the exact ids Z033 to Z037; any other id, including null, returns
        /// false.
        /// </summary>
        public bool CheckAssist(string id)
        {
            if (id != "Z033" && id != "Z034" && id != "Z035" && id != "Z036" && id != "Z037")
            {
                return false;
            }
            return true;
        }

        // 戦闘部隊のステータスと毎ユニット戦闘前状態付与スキル計算
        public void StatusDivisionAll()
        {
            float start = Time.realtimeSinceStartup;
            // Timing skills are recomputed for all divisions before any unit status, so statuses
            // read fresh skill results.
            InitAllTimingSkillExecCalc();
            // 毎ユニット状態付与スキルの計算
            for (int i = 0; i < battleDivision.Count; i++)
            {
                InitStatusDivisionUnitAll(battleDivision[i], null);
            }
            float shortended = Time.realtimeSinceStartup - start;
        }
        // 戦闘部隊のステータスと毎ユニット戦闘前状態付与スキル計算（配置部隊のみ）
        public void StatusDivisionAll(int dominions)
        {
            float start = Time.realtimeSinceStartup;
            // A dominions value of 0 picks the player list; any other value picks the enemy list.
            List<DivisionData> div = dominions == 0 ? BTL_Player : BTL_Enemy;
            for (int i = 0; i < div.Count; i++)
            {
                StatusDivisionAll(div[i]);
            }
            float shortended = Time.realtimeSinceStartup - start;
        }
        public void StatusDivisionAll(DivisionData dd)
        {
            float start = Time.realtimeSinceStartup;
            // For one division, timing skills are recomputed first, then that division's unit
            // statuses.
            InitAllTimingSkillExecCalc(dd);
            InitStatusDivisionUnitAll(dd, null);
            float shortended = Time.realtimeSinceStartup - start;
        }
        public void StatusDivisionAll(DivisionData dd, UnitData ud)
        {
            float start = Time.realtimeSinceStartup;
            // For one unit, the unit-specific timing recalculation runs before that unit's status.
            InitAllTimingSkillExecCalc(dd, ud);
            InitStatusUnit(dd, null, ud);
            float shortended = Time.realtimeSinceStartup - start;
        }
        public void StatusDivisionAll(DivisionData dd, List<UnitData> udl)
        {
            float start = Time.realtimeSinceStartup;
            // Each unit in the list gets its own timing recalculation followed by its status, so
            // the timing pass runs once per unit.
            for (int i = 0; i < udl.Count; i++)
            {
                InitAllTimingSkillExecCalc(dd, udl[i]);
                InitStatusUnit(dd, null, udl[i]);
            }
            float shortended = Time.realtimeSinceStartup - start;
        }
        // ラウンドの移動数計算
        public void CalcMovement()
        {
            // movement is not reset here, so this adds to whatever value it already holds before
            // adding the total to battleRound.
            for (int i = 0; i < battleDivision.Count; i++)
            {
                if (battleDivision[i].ENABLE)
                {
                    for (int j = 0; j < battleDivision[i].unit.Count; j++)
                    {
                        if (battleDivision[i].CheckAlive(j))
                        {
                            // P001 raises the round movement and P002 lowers it: units with P001
                            // values 3 and 2 and one unit with P002 value 1 add 4.
                            movement += battleDivision[i].unit[j].work.CalcP001[0];
                            movement -= battleDivision[i].unit[j].work.CalcP002[0];

                            // P001 and P002 are logged at most once per side, in the panel list
                            // chosen by the division's DOMINIONS.
                            if (battleDivision[i].unit[j].work.CalcP001[0] > 0)
                            {
                                if (panelLists[battleDivision[i].DOMINIONS].FindIndex(a => a == "P001") == -1)
                                {
                                    panelLists[battleDivision[i].DOMINIONS].Add("P001");
                                }
                            }
                            if (battleDivision[i].unit[j].work.CalcP002[0] > 0)
                            {
                                if (panelLists[battleDivision[i].DOMINIONS].FindIndex(a => a == "P002") == -1)
                                {
                                    panelLists[battleDivision[i].DOMINIONS].Add("P002");
                                }
                            }

                        }
                    }
                }
            }
            // The round counter takes the accumulated movement, which may be negative.
            gamedata.battleRound += movement;
        }
        // 戦闘部隊のステータスと状態付与スキル計算（同じスキルは一つにまとめて）＆戦場スキル、軍団スキル計算
        public void InitStatusDivisionAll()
        {
            // Statuses are computed first, then field skills: field 0 for the player side and
            // field 1 for the enemy side.
            StatusDivisionAll();
            divisionField[0].ExecSkillD(BTL_Player);    // 戦場スキルの計算
            divisionField[1].ExecSkillD(BTL_Enemy);     // 戦場スキルの計算
        }
        // 配置スキルの計算
        public void ProcSkillQ()
        {
            // 配置前の部隊を配置スキルで編成
            for (int i = 0; i < battleDivision.Count; i++)
            {
                // Only occupied divisions run their placement skill; the result is kept in
                // shift[i] and used to reorder divs.
                if (battleDivision[i].CheckUnit() > 0)
                {
                    shift[i] = battleDivision[i].ExecSkillQ();
                    battleDivision[i].ShiftDivs(shift[i]);
                }
            }
        }
        // 戦闘部隊の補給
        public void BTL_InitCalcL1M1N1()
        {
            // Only battleDivision slots 0 and 1 are resupplied here.
            battleDivision[0].BTL_InitCalcL1M1N1();
            battleDivision[1].BTL_InitCalcL1M1N1();
        }
        public void BTL_InitCalcCE()
        {
            battleDivision[0].BTL_InitCalcCE();
            battleDivision[1].BTL_InitCalcCE();
        }

        // 戦闘前ユニット情報をバックアップ
        public void BackUpDivision()
        {
            // Replaces the backup with a fresh list of BATTLECALC_BATTLEDIVISION_COUNT entries, so
            // earlier backups are dropped.
            battleDivisionBackup = DataSetDef.SetInitialize<UnitBackUp>(DataSetDef.BATTLECALC_BATTLEDIVISION_COUNT);
            for (int i = 0; i < battleDivision.Count; i++)
            {
                for (int j = 0; j < battleDivision[i].divs.Count; j++)
                {
                    if (battleDivision[i].CheckUnit(j))
                    {
                        // Only occupied slots are copied; empty slots keep the fresh initial
                        // backup.
                        battleDivisionBackup[i].unit[j].Set(battleDivision[i].unit[j]);
                    }
                }
            }
        }
        // 戦闘前ユニット情報のHPを更新
        public void BackUpHpNow()
        {
            // Writes into the backup built by BackUpDivision, so that method has to run first;
            // only hp.now is changed.
            for (int i = 0; i < battleDivision.Count; i++)
            {
                for (int j = 0; j < battleDivision[i].divs.Count; j++)
                {
                    if (battleDivision[i].CheckUnit(j))
                    {
                        battleDivisionBackup[i].unit[j].hp.now = battleDivision[i].unit[j].HP;
                    }
                }
            }
        }

        // 戦闘前スキル計算1
        public int InitStatusBattleInitSkillExecCalc()
        {
            // Runs the first pre-battle skill pass for live units in enabled divisions and always
            // returns 0.
            for (int i = 0; i < battleDivision.Count; i++)
            {
                if (battleDivision[i].ENABLE)
                {
                    for (int j = 0; j < battleDivision[i].divs.Count; j++)
                    {
                        if (battleDivision[i].CheckAlive(j))
                        {
                            battleDivision[i].unit[j].skills.skills.BattleInitSkillExecCalc(battleDivision[i].unit[j]);
                        }
                    }
                }
            }
            // The return value is always 0.
            return 0;
        }
        // 戦闘前スキル計算2
        public int InitStatusBattleInitSkillExecCalc2()
        {
            for (int i = 0; i < battleDivision.Count; i++)
            {
                if (battleDivision[i].ENABLE)
                {
                    for (int j = 0; j < battleDivision[i].divs.Count; j++)
                    {
                        if (battleDivision[i].CheckAlive(j))
                        {
                            battleDivision[i].unit[j].skills.skills.BattleInitSkillExecCalc2(battleDivision[i].unit[j]);
                        }
                    }
                }
            }
            return 0;
        }

        //==================================================
        // 毎ユニット状態付与スキルの計算
        //==================================================
        public void InitAllTimingSkillExecCalc()
        {
            // The first loop finishes resetting L1M1N1 for every occupied division before the
            // second loop runs any skill calculation.
            for (int i = 0; i < battleDivision.Count; i++)
            {
                if (battleDivision[i].CheckUnit() > 0)
                {
                    battleDivision[i].BTL_InitCalcL1M1N1();
                }
            }
            // For each enabled division: battle-calc timing skills, then assist skills for the 計算
            // and オール timings, then the all-timing skills against the opposing side.
            for (int i = 0; i < battleDivision.Count; i++)
            {
                if (battleDivision[i].ENABLE)
                {
                    battleDivision[i].AllBattleCalcTimingSkillExecCalc(); // ネガリロードした後
                    battleDivision[i].AssistSkillExecCalc(SkillHierarchy.Passive1, SkillTiming.計算);
                    battleDivision[i].AssistSkillExecCalc(SkillHierarchy.Passive1, SkillTiming.オール);
                    // Indices below COUNT_ONESIDE count as player divisions and receive BTL_Enemy
                    // as opponents; the others receive BTL_Player.
                    battleDivision[i].AllTimingSkillExecCalc(i < DataSetDef.BATTLECALC_BATTLEDIVISION_COUNT_ONESIDE ? BTL_Enemy : BTL_Player); // それ以外の場合
                }
            }
        }
        // 特定部隊のみ
        public void InitAllTimingSkillExecCalc(DivisionData dd)
        {
            // dd is reset and recalculated, but the assist pass below runs for every enabled
            // division, not just dd.
            if (dd.CheckUnit() > 0)
            {
                dd.BTL_InitCalcL1M1N1();
            }
            if (dd.ENABLE)
            {
                dd.AllBattleCalcTimingSkillExecCalc(); // ネガリロードした後
                for (int i = 0; i < battleDivision.Count; i++)
                {
                    if (battleDivision[i].ENABLE)
                    {
                        battleDivision[i].AssistSkillExecCalc(SkillHierarchy.Passive1, SkillTiming.計算);
                        battleDivision[i].AssistSkillExecCalc(SkillHierarchy.Passive1, SkillTiming.オール);
                    }
                }
                List<DivisionData> opp;
                List<DivisionData> own;
                if (dd.PLAYER)
                {
                    opp = BTL_Enemy;
                    own = BTL_Player;
                }
                else
                {
                    opp = BTL_Player;
                    own = BTL_Enemy;
                }
                // The opposing division is the one at dd's location in the opposing list; after dd
                // runs against that list, the opposing division runs against dd's own side.
                DivisionData op = opp[GetDivisionLocation(dd)];
                dd.AllTimingSkillExecCalc(opp); // それ以外の場合
                // The second call applies the opposing division's range-type per-unit skills back
                // onto dd's side.
                op.AllTimingSkillExecCalc(own); // 対象に毎ユニット状態付与スキル（範囲配下）
            }
        }
        // 特定ユニットのみ
        public void InitAllTimingSkillExecCalc(DivisionData dd, UnitData ud)
        {
            if (dd.CheckUnit() > 0)
            {
                dd.BTL_InitCalcL1M1N1();
            }
            if (dd.ENABLE)
            {
                // Same sequence as the division overload, except that the battle-calc timing pass
                // receives ud.
                dd.AllBattleCalcTimingSkillExecCalc(ud); // ネガリロードした後
                for (int i = 0; i < battleDivision.Count; i++)
                {
                    if (battleDivision[i].ENABLE)
                    {
                        battleDivision[i].AssistSkillExecCalc(SkillHierarchy.Passive1, SkillTiming.計算);
                        battleDivision[i].AssistSkillExecCalc(SkillHierarchy.Passive1, SkillTiming.オール);
                    }
                }
                List<DivisionData> opp;
                List<DivisionData> own;
                if (dd.PLAYER)
                {
                    opp = BTL_Enemy;
                    own = BTL_Player;
                }
                else
                {
                    opp = BTL_Player;
                    own = BTL_Enemy;
                }
                DivisionData op = opp[GetDivisionLocation(dd)];
                dd.AllTimingSkillExecCalc(opp); // それ以外の場合
                op.AllTimingSkillExecCalc(own); // 対象に毎ユニット状態付与スキル（範囲配下）
            }
        }
        //==================================================
        /**
        * @brief <毎ユニット状態付与スキルの計算>
        **/
 		public void AllBattleCalcTimingSkillExecCalc()
        {
            float start = Time.realtimeSinceStartup;
            // Two passes: every enabled division recomputes its battle-calc timing skills before
            // any assist skill runs, and only the 計算 timing is used here.
            for (int i = 0; i < battleDivision.Count; i++)
            {
                if (battleDivision[i].ENABLE)
                {
                    battleDivision[i].AllBattleCalcTimingSkillExecCalc(); // ネガリロードした後
                }
            }
            // Assist skills run only after the first pass has finished for all divisions.
            for (int i = 0; i < battleDivision.Count; i++)
            {
                if (battleDivision[i].ENABLE)
                {
                    battleDivision[i].AssistSkillExecCalc(SkillHierarchy.Passive1, SkillTiming.計算);
                }
            }
            float shortended = Time.realtimeSinceStartup - start;
        }
        // 特定部隊のみ
        public void AllBattleCalcTimingSkillExecCalc(DivisionData dd)
        {
            // For one division, the assist pass covers that division's own side only, without
            // checking ENABLE on each entry.
            if (dd.ENABLE)
            {
                dd.AllBattleCalcTimingSkillExecCalc(); // ネガリロードした後
                // PLAYER chooses which side list gets its assist skills recomputed.
                List<DivisionData> dvl = dd.PLAYER ? BTL_Player : BTL_Enemy;
                for (int i = 0; i < dvl.Count; i++)
                {
                    dvl[i].AssistSkillExecCalc(SkillHierarchy.Passive1, SkillTiming.計算);
                }
            }
        }

        //----------------------------------------------------------------------
        //  軍団スキル計算
        //----------------------------------------------------------------------
        public void InitLegionAllTimingSkillExecCalc()
        {
            // Legion values for every enabled division are reset before any legion skill is
            // recalculated.
            for (int i = 0; i < battleDivision.Count; i++)
            {
                if (battleDivision[i].ENABLE)
                {
                    battleDivision[i].BTL_InitCalcLegion();
                }
            }
            // Uses the same side split as InitAllTimingSkillExecCalc: indices below COUNT_ONESIDE
            // receive the enemy list.
            for (int i = 0; i < battleDivision.Count; i++)
            {
                if (battleDivision[i].ENABLE)
                {
                    battleDivision[i].LegionAllTimingSkillExecCalc(i < DataSetDef.BATTLECALC_BATTLEDIVISION_COUNT_ONESIDE ? BTL_Enemy : BTL_Player);  // それ以外の場合
                }
            }
        }

        public void CheckLegionDeathUnit(UnitData ud) {
            // All legion skills are recalculated only when the given unit has a legion skill;
            // otherwise nothing is done.
            if (ud.CheckLegionSkill()) {
                InitLegionAllTimingSkillExecCalc();
            }
        }

        public void CreateTargetList(List<DivisionData> pleg, List<DivisionData> eleg)
        {
            {
                // correct[0] counts enabled player divisions and correct[1] counts enabled enemy
                // divisions; these counts set the length of the two target lists.
                List<int> correct = DataSetDef.SetInitialize<int>(2, 0);
                for (int i = 0; i < pleg.Count; i++)
                {
                    if (pleg[i].ENABLE)
                    {
                        correct[0]++;
                    }
                }
                for (int i = 0; i < eleg.Count; i++)
                {
                    if (eleg[i].ENABLE)
                    {
                        correct[1]++;
                    }
                }
                // One entry per enabled division on each side, all starting at -1 before
                // SetTargetList resolves them.
                Player2EnemyTargetList = DataSetDef.SetInitialize<int>(correct[0], DataSetDef.NONINDEX);
                // Must be followed by SetTargetList, which reads these lists by division index.
                Enemy2PlayerTargetList = DataSetDef.SetInitialize<int>(correct[1], DataSetDef.NONINDEX);
                SetTargetList();
            }
        }
        public void SetTargetList()
        {
            // player 
            for (int i = 0; i < BTL_Player.Count; i++)
            {
                if (BTL_Player[i].CheckUnit() > 0)
                {
                    // The stored code is split into division and unit by ConvertLocalLocation, and
                    // the enemy offset is removed so the division indexes BTL_Enemy.
                    List<int> bms = ConvertLocalLocation(Player2EnemyTargetList[i], false);
                    // Example: code (1 + E) * D + 2, where E is the enemy offset and D is
                    // DIVISIONDATASET_DIVS, becomes division 1, unit 2 after subtracting E.
                    bms[0] -= DataSetDef.MIN_BATTLECALC_BATTLEDIVISION_ENEMY;
                    List<int> bme = BTL_Player[i].CheckTargetDivUnit(BTL_Enemy, i, bms[0], bms[1]);
                    // The chosen enemy target is re-encoded with the enemy offset added back.
                    Player2EnemyTargetList[i] = (bme[0] + DataSetDef.MIN_BATTLECALC_BATTLEDIVISION_ENEMY) * DataSetDef.DIVISIONDATASET_DIVS + bme[1];
                }
            }
            // enemy
            for (int i = 0; i < BTL_Enemy.Count; i++)
            {
                if (BTL_Enemy[i].CheckUnit() > 0)
                {
                    List<int> bms = ConvertLocalLocation(Enemy2PlayerTargetList[i], false);
                    // Enemy-to-player codes are stored without an offset, because player divisions
                    // start at battleDivision slot 0.
                    List<int> bme = BTL_Enemy[i].CheckTargetDivUnit(BTL_Player, i, bms[0], bms[1]);
                    Enemy2PlayerTargetList[i] = bme[0] * DataSetDef.DIVISIONDATASET_DIVS + bme[1];
                }
            }
        }
        /**
        * @brief <敵の攻撃対象を「敵目標部隊, 部隊内の目標兵士」に変更>
        **/
        public void SetEnemyTarget(int current, int target, int unit)
        {
            // In collective view every player division gets the same target; otherwise only the
            // division at index current is changed.
            if (view.collective)
            {
                for (int i = 0; i < Player2EnemyTargetList.Count; i++)
                {
                    // All entries hold the same encoded value afterwards.
                    Player2EnemyTargetList[i] = target * DataSetDef.DIVISIONDATASET_DIVS + unit;
                }
            }
            else
            {
                // target is multiplied by 6 as given, without the +3 that SetTargetList adds.
                Player2EnemyTargetList[current] = target * DataSetDef.DIVISIONDATASET_DIVS + unit;
            }
        }
        public int GetPlayer2EnemyTarget(int d)
        {
            // Returns the stored code minus (d + enemy offset) * DIVISIONDATASET_DIVS: a stored (1
            // + E) * D + 2 with d = 1 returns 2.
            return Player2EnemyTargetList[d] - (d + DataSetDef.MIN_BATTLECALC_BATTLEDIVISION_ENEMY) * DataSetDef.DIVISIONDATASET_DIVS;
        }
        /**
        * @brief <一部隊戦闘スキルの毎ラウンド開始時点での初期化>
        **/
        public void RoundBattleSkillInitialize()
        {
        }
    }
}
