/*
 * Applies tactic and skill effects for the battle calculator: stat buffs and debuffs, ailment
 * infliction and cure, round reset, and area damage scaled from the caster's HP. Each routine
 * first chooses between the BTL_Player and BTL_Enemy division lists using the caster's side flag.
 * Results are written into per-unit and per-division work state (status add/sub lists,
 * buff/debuff/ailment/cure flags, BattleDamages, Absorption, panel id lists) rather than applied
 * to HP. Small switch helpers normalise tactic names and turn tactic ids into the one-character
 * labels used as keys in tacticsEffectPanel, which holds display values per side. The ailment
 * routines read the packed Player2EnemyTargetList/Enemy2PlayerTargetList entries as they stand,
 * while the damage routines call Set2Target first.
 */
using Assets.Scripts.BattleSystem;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using RandomExtension;
using RandomExtension.Collections;
using DG.Tweening;
using TMPro;

namespace BattleSystem
{
  public partial class BattleCalc : MonoBehaviour
  {
    /// <summary>
    /// Writes a stat tactic into every enabled, non-empty division of one side. It keeps the
    /// stronger of old and new values instead of stacking them, nets buffs against debuffs, and
    /// records the net value in tacticsEffectPanel. Always returns null.
    /// </summary>
    public string TacticsStatus(DataSet.DivisionData divFrom, string id, int power)
    {
      // Characters 3 to 5 of the id give the mode, e.g. "TCS094" gives 94; the id must be at least
      // six characters long and numeric there, or Parse throws.
      int mode = Int32.Parse(id.Substring(3, 3));
      // Modes 90 to 93 and 100 are buffs; 94 to 97 and 101 (and any other mode) are debuffs.
      bool flag = mode < 94 || mode == 100 ? true : false;
      List<int> target = new List<int>();
      List<string> buildup = new List<string> { "攻", "防", "速", "知" };
      if(mode < 100)
      {
        // A single stat index 0 to 3 (攻, 防, 速, 知): e.g. mode 92 gives 2 and mode 96 gives 96-94 =
        // 2. Modes 100 and above hit all four stats.
        target = new List<int> { mode < 94 ? mode - 90 : mode - 94 };
      }
      else
      {
        target = new List<int> { 0, 1, 2, 3 };
      }
      // Buffs go to the caster's own side and debuffs to the opposing side; dominion 0 means the
      // player side.
      List<DataSet.DivisionData> players = flag ? divFrom.dominion == 0 ? BTL_Player : BTL_Enemy : divFrom.dominion == 0 ? BTL_Enemy : BTL_Player;

      for (int i = 0; i < players.Count; i++)
      {
        // Divisions with no units or not ENABLE are skipped and get neither the flag nor the
        // value.
        if (players[i].CheckUnit() == 0 || !players[i].ENABLE) continue;
        // The list that is written to is the Add list for a buff and the Sub list for a debuff;
        // both lists are indexed by stat 0 to 3.
        List<int> value = flag ? players[i].work.divTacticsStatusAdd : players[i].work.divTacticsStatusSub;
        if(flag)
        {
          players[i].work.buff = true;
        }
        else
        {
          players[i].work.debuff = true;
        }
        for (int j = 0; j < target.Count; j++)
        {
          //単体時の知の場合は数値が4倍必要(1:99;4:396)

          int cp = target.Count == 1 ? target[j] == 3 ? power * 4 : power : power;
          // For a single-stat tactic, 知 (index 3) is stored at four times the power, e.g. power 25
          // gives 100. An existing value that is equal or larger is kept, so a weaker tactic
          // changes nothing.
          if (value[target[j]] >= cp) continue;

          // After writing, Add and Sub for this stat are netted so that at most one stays
          // positive. Example: Add 10 and a new Sub 30 give basis -20, Add 0 and Sub 20. Later
          // tactics are then compared against the netted value.
          value[target[j]] = cp;
          //減退による削除の処理
          int _basis = players[i].work.divTacticsStatusAdd[target[j]] - players[i].work.divTacticsStatusSub[target[j]];
          int _value = players[i].work.divTacticsStatusAdd[target[j]] - players[i].work.divTacticsStatusSub[target[j]];
          _value = _value < 0 ? 0 : _value;
          int _valueX = players[i].work.divTacticsStatusSub[target[j]] - players[i].work.divTacticsStatusAdd[target[j]];
          _valueX = _valueX < 0 ? 0 : _valueX;
          players[i].work.divTacticsStatusAdd[target[j]] = _value;
          players[i].work.divTacticsStatusSub[target[j]] = _valueX;
          //エフェクト
          if (id == "TCS100" || id == "TCS101")
          {
            // Tactics 100 and 101 show one panel entry per stat label, overwritten each time; 知 is
            // divided by 4 to undo its ×4 scaling.
            if (!tacticsEffectPanel[players[i].DOMINIONS].ContainsKey(buildup[target[j]]))
              tacticsEffectPanel[players[i].DOMINIONS].Add(buildup[target[j]], target[j] == 3 ? _basis / 4 : _basis);
            else tacticsEffectPanel[players[i].DOMINIONS][buildup[target[j]]] = target[j] == 3 ? _basis / 4 : _basis;
          }
          else
          {
            // For the single 知 tactics, the panel value is divided by 4 so that the shown number
            // matches the tactic's power rather than the stored ×4 value.
            if (id == "TCS093" || id== "TCS097")
            {
              _basis /= 4;
            }
            // The panel key is the stat label from ConvertSAW2Name; an existing key is overwritten
            // with the latest net value, which is negative while a debuff outweighs.
            if (!tacticsEffectPanel[players[i].DOMINIONS].ContainsKey(ConvertSAW2Name(id)))
              tacticsEffectPanel[players[i].DOMINIONS].Add(ConvertSAW2Name(id), _basis);
            else tacticsEffectPanel[players[i].DOMINIONS][ConvertSAW2Name(id)] = _basis;
          }
        }
      }

      return null;
    }

    /// <summary>
    /// 戦術・ステ上昇・下降
    /// </summary>
    private string ConvertSAW2Name(string id)
    {
      // Maps a buff id (090 to 093) or debuff id (094 to 097) to its stat label; any other id
      // gives an empty string.
      switch (id)
      {
        case "TCS090":
        case "TCS094":
          return "攻";
        case "TCS091":
        case "TCS095":
          return "防";
        case "TCS092":
        case "TCS096":
          return "速";
        case "TCS093":
        case "TCS097":
          return "知";
        default:
          return "";
      }
    }

    /// <summary>
    /// 戦術・種族
    /// </summary>
    private string ConvertSpecialID2Name(string id)
    {
      // Maps tactic ids TCS020 to TCS040 to a one-character tribe label; unknown ids give an empty
      // string.
      switch (id)
      {
        case "TCS020":
          return "男";
        case "TCS021":
          return "女";
        case "TCS022":
          return "人";
        case "TCS023":
          return "魔";
        case "TCS024":
          return "神";
        case "TCS025":
          return "獣";
        case "TCS026":
          return "樹";
        case "TCS027":
          return "海";
        case "TCS028":
          return "器";
        case "TCS029":
          return "竜";
        case "TCS030":
          return "死";
        case "TCS031":
          return "蟲";
        case "TCS032":
          return "炎";
        case "TCS033":
          return "雷";
        case "TCS034":
          return "氷";
        case "TCS035":
          return "毒";
        case "TCS036":
          return "飛";
        case "TCS037":
          return "騎";
        case "TCS038":
          return "夜";
        case "TCS039":
          return "超";
        case "TCS040":
          return "全";
        default:
          return "";
      }
    }

    /// <summary>
    /// 表記差の吸収
    /// </summary>
    private string GetTacticsAilmentName(string name)
    {
      string _name = name;
      // Rewrites "…付与" names to the matching attack-ailment names used by TacticsAilment and
      // TAGAILMENTNAME; 呪い付与 becomes 呪の一撃. Any other name, including 治療付与, is returned unchanged.
      switch (name)
      {
        case "毒化付与":
          _name = "毒化攻撃";
          break;
        case "麻痺付与":
          _name = "麻痺攻撃";
          break;
        case "呪い付与":
          _name = "呪の一撃";
          break;
        case "魅了付与":
          _name = "魅了攻撃";
          break;
        case "封印付与":
          _name = "封印攻撃";
          break;
        case "解除付与":
          _name = "解除攻撃";
          break;
        case "凍結付与":
          _name = "凍結攻撃";
          break;
        case "停止付与":
          _name = "停止攻撃";
          break;
      }
      return _name;
    }

    /// <summary>
    /// 状態異常ガード
    /// </summary>
    private int GetAntiAilment(string name, DataSet.BattleSkillWork anti)
    {
      int _anti = 0;
      // Only poison, curse, paralysis and release have a guard value, taken from element 0 of
      // CalcG001 to CalcG004; every other ailment gets 0, which means unguarded.
      switch (name)
      {
        case "毒化攻撃":
          _anti = anti.CalcG001[0];
          break;
        case "呪の一撃":
          _anti = anti.CalcG002[0];
          break;
        case "麻痺攻撃":
          _anti = anti.CalcG003[0];
          break;
        case "解除攻撃":
          _anti = anti.CalcG004[0];
          break;
      }
      return _anti;
    }

    /// <summary>
    /// Applies an ailment or cure tactic and returns a short result label: "治療" for cure and "異常"
    /// in every other case, including names it does not handle.
    /// </summary>
    public string TacticsAilment(DataSet.DivisionData divFrom, DataSet.UnitData unitFrom, string id, string name, int power, string target, int index, SkillConfig.SkillBase.SkillTiming timing, params string[] tribes)
    {
      int location = GetDivisionLocation(divFrom);

      // Names are normalised first so that both the "付与" and "攻撃" spellings reach the same case
      // below.
      name = GetTacticsAilmentName(name);

      // Default label; only the cure branch replaces it.
      string _return = "異常";
      switch (name)
      {
        case "毒化攻撃":
        case "麻痺攻撃":
        case "呪の一撃":
        case "解除攻撃":
        case "凍結攻撃":
          {
            List<DataSet.DivisionData> players = divFrom.DOMINIONS == 0 ? BTL_Player : BTL_Enemy;
            List<DataSet.DivisionData> enemys = divFrom.DOMINIONS == 0 ? BTL_Enemy : BTL_Player;
            // Each target list entry packs division and slot as division * DIVISIONDATASET_DIVS +
            // slot. Division is found by / and slot by %. On the player side,
            // MIN_BATTLECALC_BATTLEDIVISION_ENEMY is subtracted to get an index into the enemy
            // list.
            List<DataSet.BattleSelectTarget> targets = divFrom.SetSelectTarget(players, enemys, target, location, index, divFrom.DOMINIONS == 0 ? Player2EnemyTargetList[location] / DataSetDef.DIVISIONDATASET_DIVS - DataSetDef.MIN_BATTLECALC_BATTLEDIVISION_ENEMY : Enemy2PlayerTargetList[location] / DataSetDef.DIVISIONDATASET_DIVS, divFrom.DOMINIONS == 0 ? Player2EnemyTargetList[location] % DataSetDef.DIVISIONDATASET_DIVS : Enemy2PlayerTargetList[location] % DataSetDef.DIVISIONDATASET_DIVS, timing);
            for (int i = 0; i < targets.Count; i++)
            {
              List<DataSet.UnitData> unitTo = targets[i].GetTargetUnitData(players, enemys, out DataSet.DivisionData divTo);
              // The guard is read from the target division's work state, so it blocks the ailment
              // for every unit in that division.
              int _anti = GetAntiAilment(name, divTo.work);
              for (int j = 0; j < unitTo.Count; j++)
              {
                bool tobaku = false;
                // The release ailment does not land on a unit whose 狂戦士化 skill is active.
                if (name == "解除攻撃" && unitTo[j].skills.skills.GetSkillNameActiveCount("狂戦士化") > 0) tobaku = true;
                // The ailment lands only if the unit's own G006 and J034 values sum to 0, the
                // division's G005 is 0, the guard is 0, and the unit's tribe is not in the
                // excluded tribes.
                if ((unitTo[j].work.CalcG006[0] + unitTo[j].work.CalcJ034[0]) == 0 && divTo.work.CalcG005[0] == 0 && _anti == 0 && !tobaku && !unitTo[j].tribe.NTCompareStr(tribes))
                {
                  // The ailment skill gets power, 0, the caster's location, the caster's side and
                  // MAXCOUNT as its parameters.
                  unitTo[j].skills.AddSkillsId(DataSetDef.TAGAILMENTNAME[name], new int[] { power, 0, unitFrom.location, divFrom.DOMINIONS, SkillConfig.SkillBase.MAXCOUNT });
                  unitTo[j].work.ailment = true;
                }
              }
            }
            break;
          }
        case "封印攻撃":
        case "停止攻撃":
          {
            List<DataSet.DivisionData> players = divFrom.DOMINIONS == 0 ? BTL_Player : BTL_Enemy;
            List<DataSet.DivisionData> enemys = divFrom.DOMINIONS == 0 ? BTL_Enemy : BTL_Player;
            List<DataSet.BattleSelectTarget> targets = divFrom.SetSelectTarget(players, enemys, target, location, index, divFrom.DOMINIONS == 0 ? Player2EnemyTargetList[location] / DataSetDef.DIVISIONDATASET_DIVS - DataSetDef.MIN_BATTLECALC_BATTLEDIVISION_ENEMY : Enemy2PlayerTargetList[location] / DataSetDef.DIVISIONDATASET_DIVS, divFrom.DOMINIONS == 0 ? Player2EnemyTargetList[location] % DataSetDef.DIVISIONDATASET_DIVS : Enemy2PlayerTargetList[location] % DataSetDef.DIVISIONDATASET_DIVS, timing);

            for (int i = 0; i < targets.Count; i++)
            {
              List<DataSet.UnitData> unitTo = targets[i].GetTargetUnitData(players, enemys, out DataSet.DivisionData divTo);

              //封印付与
              for (int j = 0; j < unitTo.Count; j++)
              {
                // 勇猛果敢 blocks seal only; stop ignores it. This branch checks neither the division
                // guard nor G005.
                if (name == "封印攻撃" && unitTo[j].skills.skills.GetSkillNameActiveCount("勇猛果敢") > 0) continue;
                // Only the unit's own G006+J034 value and the tribe exclusion decide whether seal
                // or stop lands.
                if ((unitTo[j].work.CalcG006[0] + unitTo[j].work.CalcJ034[0]) == 0 && !unitTo[j].tribe.NTCompareStr(tribes))
                {
                  unitTo[j].skills.AddSkillsId(DataSetDef.TAGAILMENTNAME[name], new int[] { power, 0, unitFrom.location, divFrom.DOMINIONS, SkillConfig.SkillBase.MAXCOUNT });
                  unitTo[j].work.ailment = true;
                }
              }
            }
            break;
          }
        case "魅了攻撃":
          {
            List<DataSet.DivisionData> players = divFrom.DOMINIONS == 0 ? BTL_Player : BTL_Enemy;
            List<DataSet.DivisionData> enemys = divFrom.DOMINIONS == 0 ? BTL_Enemy : BTL_Player;
            List<DataSet.BattleSelectTarget> targets = divFrom.SetSelectTarget(players, enemys, target, location, index, divFrom.DOMINIONS == 0 ? Player2EnemyTargetList[location] / DataSetDef.DIVISIONDATASET_DIVS - DataSetDef.MIN_BATTLECALC_BATTLEDIVISION_ENEMY : Enemy2PlayerTargetList[location] / DataSetDef.DIVISIONDATASET_DIVS, divFrom.DOMINIONS == 0 ? Player2EnemyTargetList[location] % DataSetDef.DIVISIONDATASET_DIVS : Enemy2PlayerTargetList[location] % DataSetDef.DIVISIONDATASET_DIVS, timing);

            for (int i = 0; i < targets.Count; i++)
            {
              List<DataSet.UnitData> unitTo = targets[i].GetTargetUnitData(players, enemys, out DataSet.DivisionData divTo);

              //魅了付与
              for (int j = 0; j < unitTo.Count; j++)
              {
                // Charm is refused if the unit has any G006/J034 value, or if any of 思考停止, 狂戦士化 or
                // 勇猛果敢 is active, or if its tribe is excluded.
                if ((unitTo[j].work.CalcG006[0] + unitTo[j].work.CalcJ034[0]) == 0 && unitTo[j].skills.skills.GetSkillNameActiveCount("思考停止") == 0 && unitTo[j].skills.skills.GetSkillNameActiveCount("狂戦士化") == 0 && unitTo[j].skills.skills.GetSkillNameActiveCount("勇猛果敢") == 0 && !unitTo[j].tribe.NTCompareStr(tribes))
                {
                  // True charm needs opposite sexes: a 男 caster on a 女 target or a 女 caster on a 男
                  // target.
                  if (unitFrom.tribe.NTCompareStr(new string[] { "男" }) && unitTo[j].tribe.NTCompareStr(new string[] { "女" }) || (unitFrom.tribe.NTCompareStr(new string[] { "女" }) && unitTo[j].tribe.NTCompareStr(new string[] { "男" })))
                  {
                    unitTo[j].skills.AddSkillsId(DataSetDef.TAGAILMENTNAME[name], new int[] { power, 0, unitFrom.location, divFrom.DOMINIONS, SkillConfig.SkillBase.MAXCOUNT });
                    unitTo[j].work.ailment = true;
                  }
                  else
                  {
                    // Every other pairing, including same-sex units or units with no sex tribe,
                    // gets H104 with a single parameter 1. It still counts as an ailment for the
                    // flag.
                    unitTo[j].skills.AddSkillsId("H104", new int[] { 1 });
                    unitTo[j].work.ailment = true;
                  }
                }
              }
            }
            break;
          }
        case "治療付与":
          {
            // Cure affects the caster's own side only and ignores the target arguments.
            List<DataSet.DivisionData> players = divFrom.DOMINIONS == 0 ? BTL_Player : BTL_Enemy;
            {
              for (int i = 0; i < players.Count; i++)
              {
                // Divisions with no units are skipped; unlike TacticsStatus, this loop does not
                // check ENABLE.
                if (players[i].CheckUnit() == 0) continue;

                //治療アップ
                for (int j = 0; j < players[i].unit.Count; j++)
                {
                  // Only the first living unit of each division gets G005, with its count set to
                  // 1, so each division gets one cure boost.
                  if (players[i].CheckAlive(j))
                  {
                    players[i].unit[j].skills.AddSkillsId("G005", new int[] { power, 0, unitFrom.location, divFrom.DOMINIONS, 1 })
                      .SetCount(1);
                    break;
                  }
                }
                // Clears every unit's ailments and stores the per-unit result in cure, but only
                // for slots where CheckUnit passes.
                var status = players[i].DelAilment2All();
                for (int j = 0; j < players[i].unit.Count; j++)
                {
                  if (!players[i].CheckUnit(j)) continue;
                  players[i].unit[j].work.cure = status[j];
                }
                players[i].work.cure = true;
              }
              _return = "治療";
              // The panel shows 治 once with value 1; a second cure while the key exists leaves it
              // unchanged.
              if (!tacticsEffectPanel[divFrom.DOMINIONS].ContainsKey("治"))
                tacticsEffectPanel[divFrom.DOMINIONS].Add("治", 1);
            }
            break;
          }
        // Unhandled names change nothing and still return "異常".
        default:
          break;
      }
      return _return;
    }

    /// <summary>
    /// Moves the initiative cursor to the end of initiativeList and sets theWorld, then returns the
    /// round-end label.
    /// </summary>
    public string ResetRound()
    {
      string _return = "Ｒ終了";
      initiativeListNo = initiativeList.Count;
      theWorld = true;
      return _return;
    }

    /// <summary>
    /// 部隊外から参照
    /// </summary>
    public void SkillExecEndDawnSuper(DataSet.DivisionData divFrom, int index, SkillConfig.SkillBase.SkillTiming timing, DataSet.UnitData unitFrom, string id, string name, int power, bool invalid, params string[] str)
    {
      // Units flagged with H107 or H106_2 cannot use this skill; it returns before any damage is
      // recorded.
      if (unitFrom.work.CHECK_H107) return;
      if (unitFrom.work.CHECK_H106_2) return;
      // Applies HP-scaled damage to every living, non-excluded unit in every enemy division. Part
      // of it can come back to one unit on the caster's side.
      List<DataSet.DivisionData> players = divFrom.PLAYER ? BTL_Player : BTL_Enemy;
      List<DataSet.DivisionData> enemys = divFrom.PLAYER ? BTL_Enemy : BTL_Player;
      int location = GetDivisionLocation(divFrom);
      int _index = location > DataSetDef.NONINDEX ? players[location].GetDivsIndex(unitFrom.index) : DataSetDef.NONINDEX;
      int target1 = DataSetDef.NONINDEX;
      int target2 = DataSetDef.NONINDEX;

      int locationDf_ = DataSetDef.NONINDEX;
      int indexDf_ = DataSetDef.NONINDEX;
      if (divFrom.PLAYER)
      {
        Set2Target(DataSetDef.ENUM_BATTLE_SIDE.プレイヤー側, location);
        target1 = Player2EnemyTarget[0];
        target2 = Player2EnemyTarget[1];
        List<int> localLocation = DataSetDef.SetInitialize<int>(2, DataSetDef.NONINDEX);
        // The reverse target list gives the enemy-side target for the caster's location, split by
        // ConvertLocalLocation into division and slot. If the location has no entry, both stay
        // NONINDEX.
        if (location < Enemy2PlayerTargetList.Count) localLocation = ConvertLocalLocation(Enemy2PlayerTargetList[location]);
        locationDf_ = localLocation[0];
        indexDf_ = localLocation[1];
      }
      else
      {
        Set2Target(DataSetDef.ENUM_BATTLE_SIDE.敵側, location);
        target1 = Enemy2PlayerTarget[0];
        target2 = Enemy2PlayerTarget[1];
        List<int> localLocation = DataSetDef.SetInitialize<int>(2, DataSetDef.NONINDEX);
        if (location < Player2EnemyTargetList.Count) localLocation = ConvertLocalLocation(Player2EnemyTargetList[location]);
        locationDf_ = localLocation[0];
        indexDf_ = localLocation[1];
      }


      DataSet.DivisionData divTo;

      // The lists are passed swapped, so the pick is made from the enemy's point of view and lands
      // on the caster's side. units[0] is the unit that receives reflected damage2.
      List<DataSet.UnitData> units = divFrom.SetSelectTarget(enemys, players, DataSetDef.STR_EFFECT_TARGET[0], GetDivisionLocation(divFrom), divFrom.GetDivsIndex(unitFrom.index), locationDf_, indexDf_, timing)[0]
        .GetTargetUnitData(enemys, players, out divTo);

      for (int i = 0; i < enemys.Count; i++)
      {
        for (int j = 0; j < enemys[i].divs.Count; j++)
        {
          // Dead slots and units of an excluded tribe take no damage.
          if (!enemys[i].CheckAlive(j) || enemys[i].unit[j].tribe.NTCompareStr(str)) continue;

          // The skill id is added to the caster's PanelEnv at most once, however many units are
          // hit.
          if (unitFrom.work.PanelEnv.FindIndex(a => a == id) == -1) unitFrom.work.PanelEnv.Add(id);

          int valueWis;
          // At opening (開幕), POW is compared against the target's DEF; at any other timing, WIS is
          // compared against WIS.
          if (timing == SkillConfig.SkillBase.SkillTiming.開幕)
            valueWis = unitFrom.POW - enemys[i].unit[j].DEF;
          else
            valueWis = unitFrom.WIS - enemys[i].unit[j].WIS;
          // Half of the stat gap is added to 100, then clamped between MIN_COEFF_START and
          // MAX_COEFF_START. Example: 120 vs 80 gives 100 + 40/2 = 120.
          int coeff_ = 100 + valueWis / 2;
          coeff_ = Math.Min(DataSetDef.MAX_COEFF_START, Math.Max(DataSetDef.MIN_COEFF_START, coeff_));
          // Integer steps in order: HP 1000, power 30, coeff 120 give 1000*30/100 = 300, then
          // 300*120/100 = 360.
          int damage1 = unitFrom.HP * power / 100 * coeff_ / 100;

          // The caster's C001_2 percentage raises damage: 10 turns 360 into (int)(360*1.10) = 396.
          damage1 = (int)(damage1 * (1 + (float)unitFrom.work.CalcC001_2[0] / 100));
          int damage2 = 0;

          // When not invalid, at opening the target reflects E007_2% as damage2 and absorbs
          // E008_2%. Damage1 is then reduced by each of E005_2 to E008_2 in turn. At other timings
          // E001_2 to E004_2 play these roles, with E003_2 reflecting and E004_2 absorbing. When
          // invalid, damage2 stays 0, and damage1 is halved only if the enemy division has 解毒治療
          // active.
          if (!invalid)
          {
            if (timing == SkillConfig.SkillBase.SkillTiming.開幕)
            {
              damage2 = (int)(damage1 * ((float)enemys[i].unit[j].work.CalcE007_2[0] / 100));
              enemys[i].unit[j].work.Absorption += (int)(damage1 * ((float)enemys[i].unit[j].work.CalcE008_2[0] / 100));
              enemys[i].work.Absorption += (int)(damage1 * ((float)enemys[i].unit[j].work.CalcE008_2[0] / 100));
              // The four reductions multiply: 396 with E005 20 and the rest 0 gives (int)(396*0.8)
              // = 316.
              damage1 = (int)(damage1 * (1 - (float)enemys[i].unit[j].work.CalcE005_2[0] / 100) * (1 - (float)enemys[i].unit[j].work.CalcE006_2[0] / 100) * (1 - (float)enemys[i].unit[j].work.CalcE007_2[0] / 100) * (1 - (float)enemys[i].unit[j].work.CalcE008_2[0] / 100));
            }
            else
            {
              damage2 = (int)(damage1 * ((float)enemys[i].unit[j].work.CalcE003_2[0] / 100));
              enemys[i].unit[j].work.Absorption += (int)(damage1 * ((float)enemys[i].unit[j].work.CalcE004_2[0] / 100));
              enemys[i].work.Absorption += (int)(damage1 * ((float)enemys[i].unit[j].work.CalcE004_2[0] / 100));
              damage1 = (int)(damage1 * (1 - (float)enemys[i].unit[j].work.CalcE001_2[0] / 100) * (1 - (float)enemys[i].unit[j].work.CalcE002_2[0] / 100) * (1 - (float)enemys[i].unit[j].work.CalcE003_2[0] / 100) * (1 - (float)enemys[i].unit[j].work.CalcE004_2[0] / 100));
            }
          }
          else if (enemys[i].GetActiveSkills("解毒治療") > 0) damage1 /= 2;

          if (damage1 > 0)
          {
            // A successful block, weighted by how many I027 skills the caster has active, cuts
            // damage to a quarter and adds J012 to the target's PanelDef once.
            if (enemys[i].unit[j].BTL_CheckBlock(unitFrom.skills.skills.GetSkillIdActiveCount("I027")))
            {
              damage1 = (int)(damage1 / 4.0f);
              if (enemys[i].unit[j].work.PanelDef.FindIndex(a => a == "J012") == -1) enemys[i].unit[j].work.PanelDef.Add("J012");
            }
          }
          if (damage2 > 0)
          {
            // Reflected damage can be blocked the same way by units[0], here weighted by the
            // target's active I027 count.
            if (units[0].BTL_CheckBlock(enemys[i].unit[j].skills.skills.GetSkillIdActiveCount("I027")))
            {
              damage2 = (int)(damage2 / 4.0f);
              if (units[0].work.PanelDef.FindIndex(a => a == "J012") == -1) units[0].work.PanelDef.Add("J012");
            }
          }
          // Damage is only added up in BattleDamages; each unit hit adds its own reflected damage2
          // to units[0].
          enemys[i].unit[j].work.BattleDamages += damage1;
          units[0].work.BattleDamages += damage2;
        }
      }
    }

    /// <summary>
    /// 部隊外から参照
    /// </summary>
    public void SkillExecEndDawnTeam(DataSet.DivisionData divFrom, int index, SkillConfig.SkillBase.SkillTiming timing, DataSet.UnitData unitFrom, string id, string name, int power, bool invalid, params string[] str)
    {
      // Same gate and damage formula as SkillExecEndDawnSuper, but it hits only the living units
      // of the one enemy division picked as the primary target.
      if (unitFrom.work.CHECK_H107) return;
      if (unitFrom.work.CHECK_H106_2) return;
      List<DataSet.DivisionData> players = divFrom.PLAYER ? BTL_Player : BTL_Enemy;
      List<DataSet.DivisionData> enemys = divFrom.PLAYER ? BTL_Enemy : BTL_Player;
      int location = GetDivisionLocation(divFrom);
      int _index = location > DataSetDef.NONINDEX ? players[location].GetDivsIndex(unitFrom.index) : DataSetDef.NONINDEX;
      int target1 = DataSetDef.NONINDEX;
      int target2 = DataSetDef.NONINDEX;

      int locationDf_ = DataSetDef.NONINDEX;
      int indexDf_ = DataSetDef.NONINDEX;
      if (divFrom.PLAYER)
      {
        Set2Target(DataSetDef.ENUM_BATTLE_SIDE.プレイヤー側, location);
        target1 = Player2EnemyTarget[0];
        target2 = Player2EnemyTarget[1];
        List<int> localLocation = DataSetDef.SetInitialize<int>(2, DataSetDef.NONINDEX);
        if (location < Enemy2PlayerTargetList.Count) localLocation = ConvertLocalLocation(Enemy2PlayerTargetList[location]);
        locationDf_ = localLocation[0];
        indexDf_ = localLocation[1];
      }
      else
      {
        Set2Target(DataSetDef.ENUM_BATTLE_SIDE.敵側, location);
        target1 = Enemy2PlayerTarget[0];
        target2 = Enemy2PlayerTarget[1];
        List<int> localLocation = DataSetDef.SetInitialize<int>(2, DataSetDef.NONINDEX);
        if (location < Player2EnemyTargetList.Count) localLocation = ConvertLocalLocation(Player2EnemyTargetList[location]);
        locationDf_ = localLocation[0];
        indexDf_ = localLocation[1];
      }


      DataSet.DivisionData divTo;
      DataSet.DivisionData divTo_;

      // First picks the primary target for the caster from location, slot and the Set2Target
      // results; its division becomes divTo.
      List<DataSet.UnitData> unitss = divFrom.SetSelectTarget(players, enemys, DataSetDef.STR_EFFECT_TARGET[0], location, _index, target1, target2, timing)[0]
        .GetTargetUnitData(players, enemys, out divTo);

      // Then picks, from divTo's point of view and starting at the slot of unitss[0], the unit on
      // the caster's side that takes reflected damage.
      List<DataSet.UnitData> units = divFrom.SetSelectTarget(enemys, players, DataSetDef.STR_EFFECT_TARGET[0], GetDivisionLocation(divTo), divTo.GetDivsIndex(unitss[0].index), locationDf_, indexDf_, timing)[0]
        .GetTargetUnitData(enemys, players, out divTo_);

      // The loop runs over divTo's slots only, so other enemy divisions are not touched.
      for (int i = 0; i < divTo.divs.Count; i++)
      {
        if (!divTo.CheckAlive(i) || divTo.unit[i].tribe.NTCompareStr(str)) continue;

        if (unitFrom.work.PanelEnv.FindIndex(a => a == id) == -1) unitFrom.work.PanelEnv.Add(id);

        int valueWis;
        if (timing == SkillConfig.SkillBase.SkillTiming.開幕)
          valueWis = unitFrom.POW - divTo.unit[i].DEF;
        else
          valueWis = unitFrom.WIS - divTo.unit[i].WIS;
        int coeff_ = 100 + valueWis / 2;
        coeff_ = Math.Min(DataSetDef.MAX_COEFF_START, Math.Max(DataSetDef.MIN_COEFF_START, coeff_));
        int damage1 = unitFrom.HP * power / 100 * coeff_ / 100;

        damage1 = (int)(damage1 * (1 + (float)unitFrom.work.CalcC001_2[0] / 100));
        int damage2 = 0;

        // Reductions, reflection, absorption and the 解毒治療 halving match SkillExecEndDawnSuper; the
        // division values are read from divTo.
        if (!invalid)
        {
          if (timing == SkillConfig.SkillBase.SkillTiming.開幕)
          {
            damage2 = (int)(damage1 * ((float)divTo.unit[i].work.CalcE007_2[0] / 100));
            divTo.unit[i].work.Absorption += (int)(damage1 * ((float)divTo.unit[i].work.CalcE008_2[0] / 100));
            divTo.work.Absorption += (int)(damage1 * ((float)divTo.unit[i].work.CalcE008_2[0] / 100));
            damage1 = (int)(damage1 * (1 - (float)divTo.unit[i].work.CalcE005_2[0] / 100) * (1 - (float)divTo.unit[i].work.CalcE006_2[0] / 100) * (1 - (float)divTo.unit[i].work.CalcE007_2[0] / 100) * (1 - (float)divTo.unit[i].work.CalcE008_2[0] / 100));
          }
          else
          {
            damage2 = (int)(damage1 * ((float)divTo.unit[i].work.CalcE003_2[0] / 100));
            divTo.unit[i].work.Absorption += (int)(damage1 * ((float)divTo.unit[i].work.CalcE004_2[0] / 100));
            divTo.work.Absorption += (int)(damage1 * ((float)divTo.unit[i].work.CalcE004_2[0] / 100));
            damage1 = (int)(damage1 * (1 - (float)divTo.unit[i].work.CalcE001_2[0] / 100) * (1 - (float)divTo.unit[i].work.CalcE002_2[0] / 100) * (1 - (float)divTo.unit[i].work.CalcE003_2[0] / 100) * (1 - (float)divTo.unit[i].work.CalcE004_2[0] / 100));
          }
        }
        else if (divTo.GetActiveSkills("解毒治療") > 0) damage1 /= 2;

        if (damage1 > 0)
        {
          if (divTo.unit[i].BTL_CheckBlock(unitFrom.skills.skills.GetSkillIdActiveCount("I027")))
          {
            damage1 = (int)(damage1 / 4.0f);
            if (divTo.unit[i].work.PanelDef.FindIndex(a => a == "J012") == -1) divTo.unit[i].work.PanelDef.Add("J012");
          }
        }
        if (damage2 > 0)
        {
          if (units[0].BTL_CheckBlock(divTo.unit[i].skills.skills.GetSkillIdActiveCount("I027")))
          {
            damage2 = (int)(damage2 / 4.0f);
            if (units[0].work.PanelDef.FindIndex(a => a == "J012") == -1) units[0].work.PanelDef.Add("J012");
          }
        }
        divTo.unit[i].work.BattleDamages += damage1;
        units[0].work.BattleDamages += damage2;
      }
    }

  }
}
