/*
 * Decides whether a mission entry, given as a DataSet.MissionDataSet, is available now, with
 * GetConditions returning true or false. The entry's display string drives the decision. Its first
 * character picks a branch, its second character (for x and z entries) picks the heroine record
 * whose advId matches, and the whole string picks a case in a large switch. Cases combine chapter
 * windows from _userData.gameData.chapter, heroine love values, joinedAdv flags from
 * UserDataSet.Save.heroineData, and lookups through checkSceneLog. The _Flg entries
 * lastMainScenario and openIndeviScenario gate most entries.
 */
namespace CoreSystem.Conditions
{
    /// <summary>
    /// Condition rules for mission entries. _Flg and _userData are not declared in this class, so
    /// they come from ConditionsBase. In these comments, requiring a key means checkSceneLog
    /// returns true for it, and excluding a key means it returns false.
    /// </summary>
    class MissionConditions : ConditionsBase
    {
        /// <summary>
        /// Does no setup. Everything GetConditions reads lives in inherited members or static
        /// types, so a new instance can be used at once.
        /// </summary>
        public MissionConditions()
        {

        }


        /// <summary>
        /// Returns whether the entry passed as id is available. id must be a non-null
        /// DataSet.MissionDataSet, because it is cast directly and its fields are read at once. The
        /// checks run in a fixed order: the optional console line, basic validation, the debug
        /// shortcut, the lastMainScenario flag, the one-shot check on the entry's own key, then the
        /// branch chosen by the first character of display. Any first character other than s, x, z
        /// or o falls through to false.
        /// </summary>
        public override bool GetConditions(object id)
        {
            var dataSet = (DataSet.MissionDataSet)id;
            // ident is only tested for presence and length during validation and is not used after
            // that.
            var adrid = dataSet.ident;
            // A loop over a one-element array that works as an equality test. When display is
            // oDebug, it writes display, preScenario and openScenario to the Unity console. This
            // happens before any validation and at any debug level.
            foreach (var line in new string[] { "oDebug" })
            {
                if (line == dataSet.display)
                {
                    UnityEngine.Debug.Log("display:" + dataSet.display +", preScenario:" + dataSet.preScenario +", openScenario:"+dataSet.openScenario);
                    // Stops after the first match. With a single element, this only skips further
                    // comparisons that would find nothing.
                    break;
                }
            }
            // display must be non-empty because its first character is read below. An ident of one
            // character, such as "a", fails here even when display is valid.
            if (string.IsNullOrEmpty(adrid) || adrid.Length < 2 || string.IsNullOrEmpty(dataSet.display))
                return false;

            // With a positive debugLevel, the oDebug entry is accepted before the flag and log
            // checks. At zero or below, it continues: it starts with o but is not osystem, so it
            // ends at the final return false.
            if (0 < GameDatas.debugLevel && dataSet.display == "oDebug")
                return true;
            // Without lastMainScenario in _Flg, every entry except the debug shortcut is rejected,
            // osystem included. The stored value is cast to string below, so it must hold a string
            // or null.
            if (!_Flg.ContainsKey("lastMainScenario"))
                return false;

            // The main story position. s entries and the sendroot path compare against it.
            string lastScenario = (string)_Flg["lastMainScenario"];
            // The branch selector uses only the first character, so "sSLG02" goes to the s branch
            // and "zb01h" to the z branch. The untrimmed display is used here and in the one-shot
            // check, while the s switch trims it.
            string cnst = dataSet.display[0].ToString();

            // Makes s, x and z entries one-shot: once the entry's own display key checks true, it
            // is rejected no matter what its case says. o entries are not covered, so osystem
            // follows only its own rule.
            if ((cnst == "s" || cnst == "x" || cnst == "z") && checkSceneLog(dataSet.display))
                return false;

            // s entries are gated by the main story flag, not by any heroine record.
            if (cnst == "s")
            {
                // A non-empty preScenario must equal lastMainScenario exactly, and an empty one
                // skips the test. preScenario must be non-null because its Length is read.
                // Example: preScenario s0102_0 with lastMainScenario s0102_1 returns false before
                // any case is tried.
                if (dataSet.preScenario.Length > 0 && dataSet.preScenario != lastScenario)
                    return false;
                // Trimmed before matching, so a display with surrounding spaces still reaches its
                // case. Unlisted s entries hit default and return true, so they depend only on the
                // checks above.
                switch (dataSet.display.Trim())
                {
                    // Requires both xb01_0 and xh01_0, and closes once s0102_0 checks true.
                    case "sSLG02":
                        return checkSceneLog("xb01_0") && checkSceneLog("xh01_0") && !checkSceneLog("s0102_0");
                    // Requires xb02_0 and closes once s0102_2 checks true.
                    case "sSLG03":
                        return checkSceneLog("xb02_0") && !checkSceneLog("s0102_2");
                    // Requires zc03h and closes once s0103_3 checks true.
                    case "sSLG05":
                        return checkSceneLog("zc03h") && !checkSceneLog("s0103_3");
                    // Requires xl07_0. The exclusion of sSLG20 repeats the one-shot check already
                    // made above.
                    case "sSLG20":
                        return checkSceneLog("xl07_0") && !checkSceneLog("sSLG20");
                    // Opens after either s0503_2 or s0503_9, and is excluded by sBTL28 rather than
                    // by its own key. The one-shot check still closes it once sBTL25 checks true.
                    case "sBTL25":
                        return (checkSceneLog("s0503_2") || checkSceneLog("s0503_9")) && !checkSceneLog("sBTL28");
                    // Each of these cases accepts either of two prerequisite keys. For example,
                    // s0505_2 alone is enough here when s0506_0 is false.
                    case "sBTL27":
                        return (checkSceneLog("s0505_2") || checkSceneLog("s0506_0")) && !checkSceneLog("sBTL27");
                    case "sBTL28":
                        return (checkSceneLog("s0505_3") || checkSceneLog("s0506_1")) && !checkSceneLog("sBTL28");
                    case "sSLG28":
                        return (checkSceneLog("s0601_1") || checkSceneLog("s0601_9")) && !checkSceneLog("sSLG28");
                    case "sSLG29":
                        return (checkSceneLog("s0602_1") || checkSceneLog("s0602_9")) && !checkSceneLog("sSLG29");
                    // Reads UserDataSet.Save.heroineData by fixed index, so the list must have at
                    // least 35 entries. Entry 34 must have joinedAdv set, along with s0603_1.
                    case "s0603_9":
                        return checkSceneLog("s0603_1") && UserDataSet.Save.heroineData[34].joinedAdv && !checkSceneLog("s0603_9");
                    // && binds tighter than ||. So this reads as (s0603_1 and heroine 2 joined) or
                    // (s0603_9 and zw03h and either zc11h or zw02h), all then requiring sSLG30 to
                    // be false. Example: s0603_9, zw02h and zw03h true, s0603_1 false, sSLG30
                    // false gives true even when zc11h is false.
                    case "sSLG30":
                        return (checkSceneLog("s0603_1")
                                && UserDataSet.Save.heroineData[2].joinedAdv
                                || checkSceneLog("s0603_9")
                                && (checkSceneLog("zc11h")
                                    && checkSceneLog("zw03h")
                                    || checkSceneLog("zw02h")
                                    && checkSceneLog("zw03h"))) && !checkSceneLog("sSLG30");
                    // Needs all four keys xb07_0, xc14_0, xd13_0 and xe13_0 after s0704_2, and
                    // closes once s0704_4 checks true.
                    case "s0705_0":
                        return checkSceneLog("s0704_2") && checkSceneLog("xb07_0") && checkSceneLog("xc14_0") && checkSceneLog("xd13_0") && checkSceneLog("xe13_0") && !checkSceneLog("s0704_4") && !checkSceneLog("s0705_0");
                    // The only s case with no exclusion of its own key. The one-shot check at the
                    // top already rejects send once it checks true. Any one of sendf, sendroot or
                    // sSLG57 opens it.
                    case "send":
                        return checkSceneLog("sendf") || checkSceneLog("sendroot") || checkSceneLog("sSLG57");
                    default:
                        return true;
                }
            }
            else if (cnst == "x" || cnst == "z")
            {
                // The second character names the owning heroine: "c" for "xc01_0", "d" for
                // "zd04h". display must have at least two characters at this point.
                var unitAdvId = dataSet.display[1].ToString();
                // List.Find returns the first non-null heroine whose SetStatusData(0).advId equals
                // that letter, or null when none does. SetStatusData(0) is called on each element
                // tested until a match is found.
                var dtas = _userData.heroineData.Find(a => a != null && a.SetStatusData(0).advId == unitAdvId);
                // Needs both the openIndeviScenario key and a matching heroine. A display whose
                // second letter matches no heroine is rejected.
                if (!_Flg.ContainsKey("openIndeviScenario") || dtas == null)
                    return false;
                // Fixed-letter lookups used by love thresholds and sums below. They run on every x
                // or z call, before either sub-branch. Each can be null when no heroine has that
                // letter; only the cases that read them touch their love.
                var dtab = _userData.heroineData.Find(a => a != null && a.SetStatusData(0).advId == "b");
                var dtac = _userData.heroineData.Find(a => a != null && a.SetStatusData(0).advId == "c");
                var dtad = _userData.heroineData.Find(a => a != null && a.SetStatusData(0).advId == "d");
                var dtae = _userData.heroineData.Find(a => a != null && a.SetStatusData(0).advId == "e");
                var dtaf = _userData.heroineData.Find(a => a != null && a.SetStatusData(0).advId == "f");
                var dtai = _userData.heroineData.Find(a => a != null && a.SetStatusData(0).advId == "i");
                var dtaj = _userData.heroineData.Find(a => a != null && a.SetStatusData(0).advId == "j");
                var dtag = _userData.heroineData.Find(a => a != null && a.SetStatusData(0).advId == "g");
                var dtah = _userData.heroineData.Find(a => a != null && a.SetStatusData(0).advId == "h");
                var dtal = _userData.heroineData.Find(a => a != null && a.SetStatusData(0).advId == "l");
                var dtar = _userData.heroineData.Find(a => a != null && a.SetStatusData(0).advId == "r");
                // When openIndeviScenario is false, x and z entries can open only while
                // lastMainScenario is sendroot, and only through the inner switch. The flag must
                // hold a bool because it is unboxed directly.
                if (!(bool)_Flg["openIndeviScenario"])
                {
                    if (lastScenario == "sendroot")
                    {
                        // Here preScenario is compared with the owning heroine's lastScenario, not
                        // with lastMainScenario.
                        if (0 < dataSet.preScenario.Length && dataSet.preScenario != dtas.lastScenario)
                            return false;

                        // This inner switch defaults to false, unlike the main switch below, so
                        // only the listed entries open through the sendroot path.
                        switch (dataSet.display.Trim())
                        {
                            // Every case in this switch excludes sendf, so none opens once sendf
                            // checks true.
                            case "zb07h":
                                return checkSceneLog("s0706_0") && !checkSceneLog("sendf") && !checkSceneLog("zb07h");
                            // The 12h entries for c, d and e each need s0755_2 plus the same
                            // heroine's 54 or 55 x entry.
                            case "zc12h":
                                return checkSceneLog("xc55_0") && checkSceneLog("s0755_2") && !checkSceneLog("zc12h")
                                       && !checkSceneLog("sendf");
                            // Opens after xc14_0 once either s0704_4 or s0706_0 checks true.
                            case "zc14h":
                                return checkSceneLog("xc14_0") && (checkSceneLog("s0704_4") || checkSceneLog("s0706_0")) &&
                                       !checkSceneLog("zc14h") && !checkSceneLog("sendf");
                            case "zd07h":
                                return checkSceneLog("xd13_0") && (checkSceneLog("s0704_4") || checkSceneLog("s0706_0")) &&
                                       !checkSceneLog("zd07h") && !checkSceneLog("sendf");
                            case "zd12h":
                                return checkSceneLog("xd54_0") && checkSceneLog("s0755_2") && !checkSceneLog("zd12h")
                                       && !checkSceneLog("sendf");
                            case "ze07h":
                                return checkSceneLog("xe13_0") && (checkSceneLog("s0704_4") || checkSceneLog("s0706_0")) &&
                                       !checkSceneLog("ze07h") && !checkSceneLog("sendf");
                            case "ze12h":
                                return checkSceneLog("xe54_0") && checkSceneLog("s0755_2") && !checkSceneLog("ze12h")
                                       && !checkSceneLog("sendf");
                            case "zf04h":
                                return checkSceneLog("xf07_0") && (checkSceneLog("s0704_4") || checkSceneLog("s0706_0")) &&
                                       !checkSceneLog("zf04h") && !checkSceneLog("sendf");
                            case "zg04h":
                                return checkSceneLog("xg07_0") && (checkSceneLog("s0704_4") || checkSceneLog("s0706_0")) &&
                                       !checkSceneLog("zg04h") && !checkSceneLog("sendf");
                            case "zh05h":
                                return checkSceneLog("xh07_0") && (checkSceneLog("s0704_4") || checkSceneLog("s0706_0")) &&
                                       !checkSceneLog("zh05h") && !checkSceneLog("sendf");
                            // Opens after any one of s0704_4, s0706_0 or s0755_2, together with
                            // xl09_0.
                            case "zl05h":
                                return (checkSceneLog("s0704_4")
                                        || checkSceneLog("s0706_0")
                                        || checkSceneLog("s0755_2")) &&
                                       checkSceneLog("xl09_0") && !checkSceneLog("zl05h") && !checkSceneLog("sendf");
                            // Needs s0704_4 itself; s0706_0 does not stand in for it here.
                            case "zr03h":
                                return checkSceneLog("s0704_4") && checkSceneLog("xr05_0") && !checkSceneLog("zr03h")
                                       && !checkSceneLog("sendf");
                            // Sums love over the heroines found for b, c, d, e, f, g, h and l, and
                            // the total must reach 30. Example: all eight at 4 gives 32 and
                            // passes, while all at 3 gives 24 and fails.
                            case "zw01h":
                                return checkSceneLog("s0755_2")
                                       && dtab.love + dtac.love + dtad.love + dtae.love + dtaf.love + dtag.love + dtah.love +
                                       dtal.love >= 30
                                       && !checkSceneLog("zw01h")
                                       && !checkSceneLog("sendf");
                            default:
                                return false;
                        }
                    }
                    // Reached when lastMainScenario is anything other than sendroot.
                    return false;
                }

                // From here openIndeviScenario is true, and the owning heroine must also have
                // scenarioSelectable set.
                if (!dtas.scenarioSelectable)
                    return false;

                // A non-empty openScenario names a key that must already check true; an empty one
                // adds no prerequisite. openScenario must be non-null because its Length is read.
                var openScenario = dataSet.openScenario;
                if (0 < dataSet.openScenario.Length)
                {
                    if (!checkSceneLog(openScenario))
                        return false;
                }
                if (cnst == "x" || cnst == "z")
                {
                    // As in the sendroot path, a non-empty preScenario is matched against the
                    // owning heroine's lastScenario. This lets each heroine's chain advance
                    // separately from lastMainScenario.
                    if (0 < dataSet.preScenario.Length && dataSet.preScenario != dtas.lastScenario)
                        return false;

                    // Unlike the s switch, this one matches the untrimmed display, so a padded
                    // value misses every case and returns true. Most cases follow one pattern: a
                    // chapter window, a main story key, the previous entry in the same chain, and
                    // the entry's own key being false.
                    switch (dataSet.display)
                    {
                        // The chapter window runs from 1 to 3 inclusive: chapter 3 passes and
                        // chapter 4 fails.
                        case "zb01h":
                            return _userData.gameData.chapter >= 1 && _userData.gameData.chapter <= 3
                                   && checkSceneLog("sSLG03") && checkSceneLog("xb02_0") && !checkSceneLog("zb01h");
                        // Needs zb01h, so the b chain opens in order zb01h, xb03_0, xb04_0, zb03h.
                        case "xb03_0":
                            return _userData.gameData.chapter >= 2 && _userData.gameData.chapter <= 4
                                   && checkSceneLog("sSLG05") && checkSceneLog("zb01h") && !checkSceneLog("xb03_0");
                        case "xb04_0":
                            return _userData.gameData.chapter >= 2 && _userData.gameData.chapter <= 4
                                   && (checkSceneLog("sSLG07") || checkSceneLog("sSLG12")) && checkSceneLog("xb03_0")
                                   && !checkSceneLog("xb04_0");
                        // Needs both sSLG07 and sSLG12, whereas xb04_0 accepts either one.
                        case "zb03h":
                            return _userData.gameData.chapter >= 3 && _userData.gameData.chapter <= 5
                                   && checkSceneLog("sSLG07") && checkSceneLog("sSLG12") && checkSceneLog("xb04_0")
                                   && !checkSceneLog("zb03h");
                        // Chapter 5 or 6. The two b entries here move from sSLG24 to sSLG25.
                        case "xb05_0":
                            return _userData.gameData.chapter >= 5 && _userData.gameData.chapter <= 6
                                   && checkSceneLog("sSLG24") && checkSceneLog("zb03h") && !checkSceneLog("xb05_0");
                        case "xb06_0":
                            return _userData.gameData.chapter >= 5 && _userData.gameData.chapter <= 6
                                   && checkSceneLog("sSLG25") && checkSceneLog("xb05_0") && !checkSceneLog("xb06_0");
                        // Chapter 7 only, with the owning heroine's love at 5 or more. s0704_2
                        // must be true while s0704_3 and s0705_0 are false.
                        case "xb07_0":
                            return _userData.gameData.chapter == 7
                                   && checkSceneLog("sSLG33") && dtas.love >= 5
                                   && checkSceneLog("s0704_2") && !checkSceneLog("s0704_3") && !checkSceneLog("s0705_0")
                                   && checkSceneLog("xb06_0") && !checkSceneLog("xb07_0");
                        // Depends on xf02_0 from the f chain as well as xb03_0, so the two chains
                        // must both progress.
                        case "zb04h":
                            return _userData.gameData.chapter >= 2 && _userData.gameData.chapter <= 5
                                   && checkSceneLog("xf02_0")
                                   && checkSceneLog("xb03_0") && !checkSceneLog("zb04h");
                        case "zb05h":
                            return _userData.gameData.chapter >= 3 && _userData.gameData.chapter <= 5
                                   && checkSceneLog("xg04_0")
                                   && checkSceneLog("zb03h") && !checkSceneLog("zb05h");
                        // The trailing clause, repeated through most c entries, blocks them only
                        // while s0404_3 is true and s0501_2 is false. Before s0404_3, or after
                        // s0501_2, it passes.
                        case "xc01_0":
                            return _userData.gameData.chapter >= 2 && _userData.gameData.chapter <= 4
                                   && checkSceneLog("sSLG05") && !checkSceneLog("xc01_0")
                                   && (!checkSceneLog("s0404_3") || checkSceneLog("s0501_2"));
                        case "xc02_0":
                            return _userData.gameData.chapter >= 2 && _userData.gameData.chapter <= 4
                                   && (checkSceneLog("sSLG06") || checkSceneLog("sSLG11")) && checkSceneLog("xc01_0")
                                   && !checkSceneLog("xc02_0") && (!checkSceneLog("s0404_3") || checkSceneLog("s0501_2"));
                        case "zc04h":
                            return _userData.gameData.chapter >= 2 && _userData.gameData.chapter <= 4
                                   && (checkSceneLog("sSLG06") || checkSceneLog("sSLG11")) && checkSceneLog("xc02_0")
                                   && !checkSceneLog("zc04h") && (!checkSceneLog("s0404_3") || checkSceneLog("s0501_2"));
                        case "xc03_0":
                            return _userData.gameData.chapter >= 2 && _userData.gameData.chapter <= 4
                                   && (checkSceneLog("sSLG07") || checkSceneLog("sSLG12")) && checkSceneLog("zc04h")
                                   && !checkSceneLog("xc03_0") && (!checkSceneLog("s0404_3") || checkSceneLog("s0501_2"));
                        case "xc04_0":
                            return _userData.gameData.chapter >= 2 && _userData.gameData.chapter <= 4
                                   && (checkSceneLog("sSLG08") || checkSceneLog("sSLG13")) && checkSceneLog("xf01_0")
                                   && checkSceneLog("xc03_0") && !checkSceneLog("xc04_0")
                                   && (!checkSceneLog("s0404_3") || checkSceneLog("s0501_2"));
                        // Also needs xh03_0 from the h chain, and xh04_0 in turn needs zc05h.
                        case "zc05h":
                            return _userData.gameData.chapter >= 2 && _userData.gameData.chapter <= 4
                                   && (checkSceneLog("sSLG09") || checkSceneLog("sSLG14")) && checkSceneLog("xh03_0")
                                   && checkSceneLog("xc04_0") && !checkSceneLog("zc05h")
                                   && (!checkSceneLog("s0404_3") || checkSceneLog("s0501_2"));
                        // Needs xb04_0 from the b chain as well as zc05h, within chapter 3 or 4.
                        case "xc05_0":
                            return _userData.gameData.chapter >= 3 && _userData.gameData.chapter <= 4
                                   && (checkSceneLog("sSLG10") || checkSceneLog("sSLG15")) && checkSceneLog("xb04_0")
                                   && checkSceneLog("zc05h") && !checkSceneLog("xc05_0")
                                   && (!checkSceneLog("s0404_3") || checkSceneLog("s0501_2"));
                        case "zc06h":
                            return _userData.gameData.chapter >= 3 && _userData.gameData.chapter <= 4
                                   && checkSceneLog("sSLG06") && checkSceneLog("sSLG11") && checkSceneLog("xc05_0")
                                   && !checkSceneLog("zc06h") && (!checkSceneLog("s0404_3") || checkSceneLog("s0501_2"));
                        case "xc06_0":
                            return _userData.gameData.chapter >= 3 && _userData.gameData.chapter <= 5
                                   && checkSceneLog("sSLG07") && checkSceneLog("sSLG12") && checkSceneLog("zc06h")
                                   && !checkSceneLog("xc06_0") && (!checkSceneLog("s0404_3") || checkSceneLog("s0501_2"));
                        case "xc07_0":
                            return _userData.gameData.chapter >= 3 && _userData.gameData.chapter <= 5
                                   && checkSceneLog("sSLG08") && checkSceneLog("sSLG13") && checkSceneLog("xc06_0")
                                   && !checkSceneLog("xc07_0") && (!checkSceneLog("s0404_3") || checkSceneLog("s0501_2"));
                        // xc11_0 and zc08h split on love: xc11_0 needs 5 or more, zc08h 5 or less.
                        // At exactly 5 both pass the love test, but each excludes the other's key,
                        // so whichever opens first closes the other path.
                        case "xc11_0":
                            return _userData.gameData.chapter >= 3 && _userData.gameData.chapter <= 5
                                   && checkSceneLog("sSLG09") && checkSceneLog("sSLG14")
                                   && dtas.love >= 5
                                   && !checkSceneLog("zc08h") && !checkSceneLog("xc51_0") && checkSceneLog("xc07_0")
                                   && !checkSceneLog("xc11_0") && (!checkSceneLog("s0404_3") || checkSceneLog("s0501_2"));
                        case "zc07h":
                            return _userData.gameData.chapter >= 4 && _userData.gameData.chapter <= 5
                                   && checkSceneLog("sSLG10") && checkSceneLog("sSLG15") && checkSceneLog("xc11_0")
                                   && !checkSceneLog("zc07h") && (!checkSceneLog("s0404_3") || checkSceneLog("s0501_2"));
                        case "xc12_0":
                            return _userData.gameData.chapter == 5 && checkSceneLog("sSLG24") && checkSceneLog("zc07h")
                                   && !checkSceneLog("xc12_0") && (!checkSceneLog("s0404_3") || checkSceneLog("s0501_2"));
                        // Chapter 6 or 7, needing xv04_2 and s0503_2. It closes once sSLG33 checks
                        // true.
                        case "xc13_0":
                            return _userData.gameData.chapter >= 6 && _userData.gameData.chapter <= 7
                                   && checkSceneLog("sSLG29") && checkSceneLog("xv04_2") && !checkSceneLog("sSLG33")
                                   && checkSceneLog("s0503_2") && checkSceneLog("xc12_0") && !checkSceneLog("xc13_0");
                        // Chapter 7 with love of 7 or more, two points above xc11_0's threshold of
                        // 5.
                        case "xc14_0":
                            return _userData.gameData.chapter == 7
                                   && checkSceneLog("sSLG33")
                                   && dtas.love >= 7
                                   && !checkSceneLog("s0704_3")
                                   && !checkSceneLog("s0705_0") && checkSceneLog("xc13_0") && !checkSceneLog("xc14_0");
                        // The low-love path also excludes sSLG26, xv04_0, xc11_0 and zc07h, so it
                        // opens only before the high-love chain has advanced.
                        case "zc08h":
                            return _userData.gameData.chapter >= 3 && _userData.gameData.chapter <= 5
                                   && checkSceneLog("sSLG09") && checkSceneLog("sSLG14") && !checkSceneLog("sSLG26")
                                   && dtas.love <= 5
                                   && !checkSceneLog("xv04_0") && !checkSceneLog("xc11_0") && !checkSceneLog("zc07h")
                                   && checkSceneLog("xc07_0") && !checkSceneLog("zc08h")
                                   && (!checkSceneLog("s0404_3") || checkSceneLog("s0501_2"));
                        // Continues the zc08h path and is closed by sSLG26 or xv04_0.
                        case "xc51_0":
                            return _userData.gameData.chapter >= 4 && _userData.gameData.chapter <= 5
                                   && checkSceneLog("sSLG10") && checkSceneLog("sSLG15") && !checkSceneLog("sSLG26")
                                   && !checkSceneLog("xv04_0") && checkSceneLog("zc08h") && !checkSceneLog("xc51_0")
                                   && (!checkSceneLog("s0404_3") || checkSceneLog("s0501_2"));
                        // Needs xv03_1 and xr02_3 from other chains besides xc51_0.
                        case "xc52_0":
                            return _userData.gameData.chapter >= 4 && _userData.gameData.chapter <= 5
                                   && checkSceneLog("sSLG10") && checkSceneLog("sSLG15") && checkSceneLog("xv03_1")
                                   && !checkSceneLog("xv04_0") && checkSceneLog("xr02_3") && checkSceneLog("xc51_0")
                                   && !checkSceneLog("xc52_0") && (!checkSceneLog("s0404_3") || checkSceneLog("s0501_2"));
                        // Fewer tests than its neighbours: chapter 4 or 5 and xc52_0 are enough.
                        case "xc53_0":
                            return _userData.gameData.chapter >= 4 && _userData.gameData.chapter <= 5
                                   && checkSceneLog("xc52_0") && !checkSceneLog("xc53_0");
                        case "zc10h":
                            return _userData.gameData.chapter >= 4 && _userData.gameData.chapter <= 5
                                   && checkSceneLog("sSLG23") && checkSceneLog("xc53_0") && !checkSceneLog("zc10h");
                        case "xc54_0":
                            return _userData.gameData.chapter >= 5 && _userData.gameData.chapter <= 6
                                   && checkSceneLog("sSLG23") && !checkSceneLog("sSLG28") && checkSceneLog("zc10h")
                                   && !checkSceneLog("xc54_0");
                        // Chapter 7 after sSLG30, closed by s0754_3, like the d and e entries of
                        // the same stage.
                        case "zc15h":
                            return _userData.gameData.chapter == 7
                                   && checkSceneLog("sSLG30") && !checkSceneLog("s0754_3") && checkSceneLog("xc54_0")
                                   && !checkSceneLog("zc15h");
                        // Needs love of 4 or more together with s0754_1.
                        case "xc55_0":
                            return _userData.gameData.chapter == 7
                                   && checkSceneLog("sSLG37") && dtas.love >= 4
                                   && checkSceneLog("s0754_1") && !checkSceneLog("s0754_3") && checkSceneLog("zc15h")
                                   && !checkSceneLog("xc55_0");

                        // No chapter window. Opens after s0603_9 unless zw02h or s0603_9s checks
                        // true. zw02h needs s0603_9s, so the two are alternatives.
                        case "zc11h":
                            return checkSceneLog("s0603_9") && !checkSceneLog("zw02h") && !checkSceneLog("zc11h") &&
                                   !checkSceneLog("s0603_9s");
                        // Start of the d chain: chapter 3 to 5 with sSLG10, and no earlier entry
                        // needed.
                        case "xd01_0":
                            return _userData.gameData.chapter >= 3 && _userData.gameData.chapter <= 5
                                   && checkSceneLog("sSLG10") && !checkSceneLog("xd01_0");
                        // Needs xv11_0, which opens after either s0205_1 or s0305_2.
                        case "zd04h":
                            return _userData.gameData.chapter >= 3 && _userData.gameData.chapter <= 5
                                   && checkSceneLog("xv11_0") && checkSceneLog("xd01_0") && !checkSceneLog("zd04h");
                        case "xd02_0":
                            return _userData.gameData.chapter >= 3 && _userData.gameData.chapter <= 5
                                   && checkSceneLog("sSLG11") && checkSceneLog("zd04h") && !checkSceneLog("xd02_0");
                        case "zi02h":
                            return _userData.gameData.chapter >= 3 && _userData.gameData.chapter <= 5
                                   && checkSceneLog("sSLG12") && checkSceneLog("xd02_0") && !checkSceneLog("zi02h");
                        case "xd03_0":
                            return _userData.gameData.chapter >= 3 && _userData.gameData.chapter <= 5
                                   && checkSceneLog("sSLG13") && checkSceneLog("zi02h") && !checkSceneLog("xd03_0");
                        case "xd04_0":
                            return _userData.gameData.chapter >= 3 && _userData.gameData.chapter <= 5
                                   && checkSceneLog("sSLG14") && checkSceneLog("xd03_0") && !checkSceneLog("xd04_0");
                        case "xd05_0":
                            return _userData.gameData.chapter >= 4 && _userData.gameData.chapter <= 5
                                   && checkSceneLog("sSLG15") && checkSceneLog("xd04_0") && !checkSceneLog("xd05_0");
                        case "zd06h":
                            return _userData.gameData.chapter >= 4 && _userData.gameData.chapter <= 5
                                   && checkSceneLog("sSLG15") && checkSceneLog("xd05_0") && !checkSceneLog("zd06h");
                        case "xd06_0":
                            return _userData.gameData.chapter >= 4 && _userData.gameData.chapter <= 6
                                   && checkSceneLog("sSLG20") && checkSceneLog("zd06h") && !checkSceneLog("xd06_0");
                        case "zd08h":
                            return _userData.gameData.chapter >= 4 && _userData.gameData.chapter <= 6
                                   && checkSceneLog("sSLG21") && checkSceneLog("xd06_0") && !checkSceneLog("zd08h");
                        case "xd07_0":
                            return _userData.gameData.chapter >= 4 && _userData.gameData.chapter <= 6
                                   && checkSceneLog("sSLG22") && checkSceneLog("zd08h") && !checkSceneLog("xd07_0");
                        // The d entries test the owning heroine's love plus that of the heroine
                        // found for i. Example: 3 and 2 give 5, which passes here and also passes
                        // xd51_0's limit of 5 or less while neither key is set.
                        case "xd11_0":
                            return _userData.gameData.chapter >= 5 && _userData.gameData.chapter <= 6
                                   && checkSceneLog("sSLG23")
                                   && dtas.love + dtai.love >= 5 && !checkSceneLog("sSLG28")
                                   && !checkSceneLog("xd51_0") && checkSceneLog("xd07_0") && !checkSceneLog("xd11_0");
                        case "zd13h":
                            return _userData.gameData.chapter >= 5 && _userData.gameData.chapter <= 6
                                   && checkSceneLog("sSLG24") && !checkSceneLog("sSLG28") && checkSceneLog("xd11_0")
                                   && !checkSceneLog("zd13h");
                        // Chapter 7 requires a combined love of 7 or more, against 5 for xd11_0.
                        case "xd13_0":
                            return _userData.gameData.chapter == 7
                                   && checkSceneLog("sSLG33")
                                   && dtas.love + dtai.love >= 7
                                   && !checkSceneLog("s0704_3")
                                   && !checkSceneLog("s0705_0") && checkSceneLog("zd13h") && !checkSceneLog("xd13_0");
                        // The low-love counterpart of xd11_0. Each excludes the other's key, so
                        // only one of the two can open.
                        case "xd51_0":
                            return _userData.gameData.chapter >= 5 && _userData.gameData.chapter <= 6
                                   && checkSceneLog("sSLG23")
                                   && dtas.love + dtai.love <= 5
                                   && !checkSceneLog("sSLG28")
                                   && !checkSceneLog("xd11_0") && checkSceneLog("xd07_0") && !checkSceneLog("xd51_0");
                        case "xd52_0":
                            return _userData.gameData.chapter >= 5 && _userData.gameData.chapter <= 6
                                   && checkSceneLog("sSLG24") && !checkSceneLog("sSLG28") && checkSceneLog("xd51_0")
                                   && !checkSceneLog("xd52_0");
                        case "zd10h":
                            return _userData.gameData.chapter >= 5 && _userData.gameData.chapter <= 6
                                   && checkSceneLog("sSLG25") && checkSceneLog("xd52_0") && !checkSceneLog("zd10h");
                        case "xd53_0":
                            return _userData.gameData.chapter >= 6 && _userData.gameData.chapter <= 7
                                   && checkSceneLog("sSLG25") && !checkSceneLog("s0754_3") && checkSceneLog("zd10h")
                                   && !checkSceneLog("xd53_0");
                        case "zd11h":
                            return _userData.gameData.chapter >= 6 && _userData.gameData.chapter <= 7
                                   && checkSceneLog("sSLG27") && !checkSceneLog("s0754_3") && checkSceneLog("xd53_0")
                                   && !checkSceneLog("zd11h");
                        // Chapter 6 or 7 after sSLG28, continuing from zd11h.
                        case "zi03h":
                            return _userData.gameData.chapter >= 6 && _userData.gameData.chapter <= 7
                                   && checkSceneLog("sSLG28") && !checkSceneLog("s0754_3") && checkSceneLog("zd11h")
                                   && !checkSceneLog("zi03h");
                        // Combined love of 6 or more, with s0754_1 true and s0754_3 false.
                        case "xd54_0":
                            return _userData.gameData.chapter == 7
                                   && dtas.love + dtai.love >= 6
                                   && checkSceneLog("s0754_1") && !checkSceneLog("s0754_3") && checkSceneLog("zi03h")
                                   && !checkSceneLog("xd54_0");
                        // Start of the e chain: chapter 3 to 5 with both sSLG15 and s0305_2.
                        case "xe01_0":
                            return _userData.gameData.chapter >= 3 && _userData.gameData.chapter <= 5
                                   && checkSceneLog("sSLG15") && checkSceneLog("s0305_2") && !checkSceneLog("xe01_0");
                        case "ze04h":
                            return _userData.gameData.chapter >= 3 && _userData.gameData.chapter <= 5
                                   && checkSceneLog("xv11_0") && checkSceneLog("xe01_0") && !checkSceneLog("ze04h");
                        case "xe02_0":
                            return _userData.gameData.chapter >= 3 && _userData.gameData.chapter <= 5
                                   && checkSceneLog("sSLG06") && checkSceneLog("ze04h") && !checkSceneLog("xe02_0");
                        case "zj01h":
                            return _userData.gameData.chapter >= 3 && _userData.gameData.chapter <= 5
                                   && checkSceneLog("sSLG07") && checkSceneLog("xe02_0") && !checkSceneLog("zj01h");
                        case "xe03_0":
                            return _userData.gameData.chapter >= 3 && _userData.gameData.chapter <= 5
                                   && checkSceneLog("sSLG08") && checkSceneLog("zj01h") && !checkSceneLog("xe03_0");
                        case "ze05h":
                            return _userData.gameData.chapter >= 3 && _userData.gameData.chapter <= 5
                                   && checkSceneLog("sSLG09") && checkSceneLog("xe03_0") && !checkSceneLog("ze05h");
                        case "xe04_0":
                            return _userData.gameData.chapter >= 3 && _userData.gameData.chapter <= 5
                                   && checkSceneLog("sSLG09") && checkSceneLog("ze05h") && !checkSceneLog("xe04_0");
                        case "ze06h":
                            return _userData.gameData.chapter >= 3 && _userData.gameData.chapter <= 5
                                   && checkSceneLog("sSLG10") && checkSceneLog("xe04_0") && !checkSceneLog("ze06h");
                        case "xe05_0":
                            return _userData.gameData.chapter >= 4 && _userData.gameData.chapter <= 6
                                   && checkSceneLog("sSLG20") && checkSceneLog("ze06h") && !checkSceneLog("xe05_0");
                        case "zj02h":
                            return _userData.gameData.chapter >= 4 && _userData.gameData.chapter <= 6
                                   && checkSceneLog("sSLG20") && checkSceneLog("xe05_0") && !checkSceneLog("zj02h");
                        case "xe06_0":
                            return _userData.gameData.chapter >= 4 && _userData.gameData.chapter <= 6
                                   && checkSceneLog("sSLG21") && checkSceneLog("zj02h") && !checkSceneLog("xe06_0");
                        case "ze08h":
                            return _userData.gameData.chapter >= 4 && _userData.gameData.chapter <= 6
                                   && checkSceneLog("sSLG21") && checkSceneLog("xe06_0") && !checkSceneLog("ze08h");
                        case "xe07_0":
                            return _userData.gameData.chapter >= 4 && _userData.gameData.chapter <= 6
                                   && checkSceneLog("sSLG22") && checkSceneLog("ze08h") && !checkSceneLog("xe07_0");
                        // The e entries sum the owning heroine's love with that of the heroine
                        // found for j, using the same thresholds as the d entries.
                        case "xe11_0":
                            return _userData.gameData.chapter >= 5 && _userData.gameData.chapter <= 6
                                   && checkSceneLog("sSLG23")
                                   && dtas.love + dtaj.love >= 5 && !checkSceneLog("xe51_0") &&
                                   checkSceneLog("xe07_0") && !checkSceneLog("xe11_0");
                        case "ze13h":
                            return _userData.gameData.chapter >= 5 && _userData.gameData.chapter <= 6
                                   && checkSceneLog("sSLG24") && checkSceneLog("xe11_0") && !checkSceneLog("ze13h");
                        case "xe13_0":
                            return _userData.gameData.chapter == 7
                                   && checkSceneLog("sSLG33")
                                   && dtas.love + dtaj.love >= 7 &&
                                   !checkSceneLog("s0704_3")
                                   && !checkSceneLog("s0705_0") && checkSceneLog("ze13h") && !checkSceneLog("xe13_0");
                        // The low-love counterpart of xe11_0. Unlike xd51_0, it does not exclude
                        // sSLG28.
                        case "xe51_0":
                            return _userData.gameData.chapter >= 5 && _userData.gameData.chapter <= 6
                                   && checkSceneLog("sSLG23")
                                   && dtas.love + dtaj.love <= 5 &&
                                   !checkSceneLog("xe11_0") && checkSceneLog("xe07_0") && !checkSceneLog("xe51_0");
                        case "xe52_0":
                            return _userData.gameData.chapter >= 5 && _userData.gameData.chapter <= 6
                                   && checkSceneLog("sSLG24") && !checkSceneLog("sSLG28") && checkSceneLog("xe51_0")
                                   && !checkSceneLog("xe52_0");
                        case "ze10h":
                            return _userData.gameData.chapter >= 5 && _userData.gameData.chapter <= 6
                                   && checkSceneLog("sSLG25") && checkSceneLog("xe52_0") && !checkSceneLog("ze10h");
                        case "xe53_0":
                            return _userData.gameData.chapter >= 6 && _userData.gameData.chapter <= 7
                                   && checkSceneLog("sSLG25") && !checkSceneLog("s0754_3") && checkSceneLog("ze10h")
                                   && !checkSceneLog("xe53_0");
                        case "ze11h":
                            return _userData.gameData.chapter >= 6 && _userData.gameData.chapter <= 7
                                   && checkSceneLog("sSLG27") && !checkSceneLog("s0754_3") && checkSceneLog("xe53_0")
                                   && !checkSceneLog("ze11h");
                        case "zj03h":
                            return _userData.gameData.chapter >= 6 && _userData.gameData.chapter <= 7
                                   && checkSceneLog("sSLG28") && !checkSceneLog("s0754_3") && checkSceneLog("ze11h")
                                   && !checkSceneLog("zj03h");
                        // Same gate as xd54_0, with the j heroine's love in the sum.
                        case "xe54_0":
                            return _userData.gameData.chapter == 7
                                   && dtas.love + dtaj.love >= 6 &&
                                   checkSceneLog("s0754_1")
                                   && !checkSceneLog("s0754_3") && checkSceneLog("zj03h") && !checkSceneLog("xe54_0");
                        // Start of the f chain: chapter 1 to 4 after sSLG02.
                        case "xf01_0":
                            return _userData.gameData.chapter >= 1 && _userData.gameData.chapter <= 4
                                   && checkSceneLog("sSLG02") && !checkSceneLog("xf01_0");
                        case "zf01h":
                            return _userData.gameData.chapter >= 2 && _userData.gameData.chapter <= 4
                                   && checkSceneLog("sSLG05") && checkSceneLog("xf01_0") && !checkSceneLog("zf01h");
                        case "xf02_0":
                            return _userData.gameData.chapter >= 2 && _userData.gameData.chapter <= 4
                                   && (checkSceneLog("sSLG07") || checkSceneLog("sSLG12")) && checkSceneLog("zf01h")
                                   && !checkSceneLog("xf02_0");
                        // Needs zb04h from the b chain rather than an f entry, and its window
                        // reaches chapter 5.
                        case "zf02h":
                            return _userData.gameData.chapter >= 2 && _userData.gameData.chapter <= 5
                                   && (checkSceneLog("sSLG09") || checkSceneLog("sSLG14")) && checkSceneLog("zb04h")
                                   && !checkSceneLog("zf02h");
                        case "xf04_0":
                            return _userData.gameData.chapter >= 3 && _userData.gameData.chapter <= 5
                                   && checkSceneLog("sSLG06") && checkSceneLog("sSLG11") && checkSceneLog("zf02h")
                                   && !checkSceneLog("xf04_0");
                        case "zf03h":
                            return _userData.gameData.chapter >= 3 && _userData.gameData.chapter <= 6
                                   && checkSceneLog("sSLG08") && checkSceneLog("sSLG13") && checkSceneLog("xf04_0")
                                   && !checkSceneLog("zf03h");
                        case "xf05_0":
                            return _userData.gameData.chapter >= 4 && _userData.gameData.chapter <= 6
                                   && checkSceneLog("sSLG10") && checkSceneLog("sSLG15") && checkSceneLog("zf03h")
                                   && !checkSceneLog("xf05_0");
                        case "xf06_0":
                            return _userData.gameData.chapter >= 5 && _userData.gameData.chapter <= 6
                                   && checkSceneLog("sSLG24") && checkSceneLog("xf05_0") && !checkSceneLog("xf06_0");
                        // No chapter window. Love comes from the heroine found for f. For an xf
                        // entry, dtas uses the same advId and so finds the same first match.
                        case "xf07_0":
                            return dtaf.love >= 5 && checkSceneLog("s0704_2") &&
                                   !checkSceneLog("s0704_3")
                                   && !checkSceneLog("s0705_0") && checkSceneLog("xf06_0") && !checkSceneLog("xf07_0");
                        // Needs xg01_0, which has no case of its own and so, when passing the
                        // checks above, falls to default true.
                        case "zg01h":
                            return _userData.gameData.chapter >= 1 && _userData.gameData.chapter <= 4
                                   && checkSceneLog("sSLG02") && checkSceneLog("xg01_0") && !checkSceneLog("zg01h");
                        case "xg02_0":
                            return _userData.gameData.chapter >= 2 && _userData.gameData.chapter <= 4
                                   && (checkSceneLog("sSLG06") || checkSceneLog("sSLG11")) && checkSceneLog("zg01h")
                                   && !checkSceneLog("xg02_0");
                        case "zg02h":
                            return _userData.gameData.chapter >= 2 && _userData.gameData.chapter <= 4
                                   && (checkSceneLog("sSLG08") || checkSceneLog("sSLG13")) && checkSceneLog("xg02_0")
                                   && !checkSceneLog("zg02h");
                        case "xg03_0":
                            return _userData.gameData.chapter >= 3 && _userData.gameData.chapter <= 4
                                   && (checkSceneLog("sSLG10") || checkSceneLog("sSLG15")) && checkSceneLog("zg02h")
                                   && !checkSceneLog("xg03_0");
                        case "zg03h":
                            return _userData.gameData.chapter >= 3 && _userData.gameData.chapter <= 5
                                   && checkSceneLog("sSLG07") && checkSceneLog("sSLG12") && checkSceneLog("xg03_0")
                                   && !checkSceneLog("zg03h");
                        case "xg04_0":
                            return _userData.gameData.chapter >= 3 && _userData.gameData.chapter <= 5
                                   && checkSceneLog("sSLG09") && checkSceneLog("sSLG14") && checkSceneLog("zg03h")
                                   && !checkSceneLog("xg04_0");
                        case "xg06_0":
                            return _userData.gameData.chapter >= 4 && _userData.gameData.chapter <= 5
                                   && checkSceneLog("sSLG10") && checkSceneLog("sSLG15") && checkSceneLog("xg05_0")
                                   && !checkSceneLog("xg06_0");
                        // Also needs xv04_2, which xg07_0 requires too.
                        case "zg05h":
                            return _userData.gameData.chapter >= 5 && _userData.gameData.chapter <= 6
                                   && checkSceneLog("sSLG24") && checkSceneLog("xg06_0") && !checkSceneLog("zg05h")
                                   && checkSceneLog("xv04_2");
                        // No chapter window; gated by the story keys xv04_2 and s0704_2 instead.
                        case "xg07_0":
                            return dtas.love >= 5 && checkSceneLog("xv04_2") && checkSceneLog("s0704_2") &&
                                   !checkSceneLog("s0704_3") && !checkSceneLog("s0705_0") && checkSceneLog("zg05h")
                                   && !checkSceneLog("xg07_0");
                        // Needs zh01h, which has no case here and so opens by default once the
                        // checks above pass.
                        case "xh02_0":
                            return _userData.gameData.chapter >= 2 && _userData.gameData.chapter <= 4
                                   && checkSceneLog("sSLG05") && checkSceneLog("zh01h") && !checkSceneLog("xh02_0");
                        case "zh02h":
                            return _userData.gameData.chapter >= 2 && _userData.gameData.chapter <= 4
                                   && (checkSceneLog("sSLG07") || checkSceneLog("sSLG12")) && checkSceneLog("xh02_0")
                                   && !checkSceneLog("zh02h");
                        case "xh03_0":
                            return _userData.gameData.chapter >= 2 && _userData.gameData.chapter <= 4
                                   && (checkSceneLog("sSLG09") || checkSceneLog("sSLG14")) && checkSceneLog("zh02h")
                                   && !checkSceneLog("xh03_0");
                        // Needs zc05h from the c chain as well as xh03_0.
                        case "xh04_0":
                            return _userData.gameData.chapter >= 3 && _userData.gameData.chapter <= 5
                                   && checkSceneLog("sSLG06") && checkSceneLog("sSLG11") && checkSceneLog("zc05h")
                                   && checkSceneLog("xh03_0") && !checkSceneLog("xh04_0");
                        case "zh03h":
                            return _userData.gameData.chapter >= 3 && _userData.gameData.chapter <= 5
                                   && checkSceneLog("sSLG08") && checkSceneLog("sSLG13") && checkSceneLog("xh04_0")
                                   && !checkSceneLog("zh03h");
                        case "xh05_0":
                            return _userData.gameData.chapter >= 4 && _userData.gameData.chapter <= 5
                                   && checkSceneLog("sSLG10") && checkSceneLog("sSLG15") && checkSceneLog("zh03h")
                                   && !checkSceneLog("xh05_0");
                        case "xh06_0":
                            return _userData.gameData.chapter >= 4 && _userData.gameData.chapter <= 6
                                   && checkSceneLog("sSLG20") && checkSceneLog("xh05_0") && !checkSceneLog("xh06_0");
                        case "zh04h":
                            return _userData.gameData.chapter >= 5 && _userData.gameData.chapter <= 6
                                   && checkSceneLog("sSLG24") && !checkSceneLog("sSLG28") && checkSceneLog("xh06_0")
                                   && !checkSceneLog("zh04h");
                        // No chapter window. Like xf07_0 and xg07_0, it is gated by s0704_2 with
                        // s0704_3 and s0705_0 false.
                        case "xh07_0":
                            return dtas.love >= 5 && checkSceneLog("s0704_2") && !checkSceneLog("s0704_3") &&
                                   !checkSceneLog("s0705_0") && checkSceneLog("zh04h") && !checkSceneLog("xh07_0");
                        // Start of the l chain: chapter 2 to 4 after sSLG05.
                        case "xl01_0":
                            return _userData.gameData.chapter >= 2 && _userData.gameData.chapter <= 4
                                   && checkSceneLog("sSLG05") && !checkSceneLog("xl01_0");
                        case "xl02_0":
                            return _userData.gameData.chapter >= 2 && _userData.gameData.chapter <= 4
                                   && (checkSceneLog("sSLG06") || checkSceneLog("sSLG11")) && checkSceneLog("xl01_0")
                                   && !checkSceneLog("xl02_0");
                        case "xl03_0":
                            return _userData.gameData.chapter >= 2 && _userData.gameData.chapter <= 4
                                   && (checkSceneLog("sSLG07") || checkSceneLog("sSLG12")) && checkSceneLog("xl02_0")
                                   && !checkSceneLog("xl03_0");
                        case "xl04_0":
                            return _userData.gameData.chapter >= 2 && _userData.gameData.chapter <= 4
                                   && (checkSceneLog("sSLG08") || checkSceneLog("sSLG13")) && checkSceneLog("xl03_0")
                                   && !checkSceneLog("xl04_0");
                        case "xl05_0":
                            return _userData.gameData.chapter >= 3 && _userData.gameData.chapter <= 4
                                   && (checkSceneLog("sSLG09") || checkSceneLog("sSLG14")) && checkSceneLog("xl04_0")
                                   && !checkSceneLog("xl05_0");
                        // Also closed by xl07_0, so it cannot open once the next entry has.
                        case "xl06_0":
                            return _userData.gameData.chapter >= 3 && _userData.gameData.chapter <= 4
                                   && (checkSceneLog("sSLG10") || checkSceneLog("sSLG15")) && checkSceneLog("xl05_0")
                                   && !checkSceneLog("xl06_0") && !checkSceneLog("xl07_0");
                        // No chapter window. Needs both s0205_1 and s0305_2, xr03_1 and xl06_0.
                        case "xl07_0":
                            return checkSceneLog("s0205_1") && checkSceneLog("s0305_2") && checkSceneLog("xr03_1")
                                   && checkSceneLog("xl06_0") && !checkSceneLog("xl07_0");
                        // Chapter 6 only, after sSLG28.
                        case "xl08_0":
                            return _userData.gameData.chapter == 6 && checkSceneLog("sSLG28") && checkSceneLog("xl07_0")
                                   && !checkSceneLog("xl08_0");
                        // The outer parentheses group two alternatives because && binds tighter
                        // than ||. Either s0704_2 true, s0704_3 and s0705_0 false and sSLG33 true,
                        // or s0754_1 true, s0754_3 false and sSLG37 true. Both also need chapter
                        // 7, love of 5 or more and xl08_0.
                        case "xl09_0":
                            return _userData.gameData.chapter == 7 && dtas.love >= 5 && checkSceneLog("xl08_0") &&
                                   !checkSceneLog("xl09_0") &&
                                   (checkSceneLog("s0704_2") && !checkSceneLog("s0704_3") &&
                                    !checkSceneLog("s0705_0") && checkSceneLog("sSLG33")
                                    || checkSceneLog("s0754_1") && !checkSceneLog("s0754_3") && checkSceneLog("sSLG37"));
                        // The window 4 to 4 admits chapter 4 only. Needs xv01_0 and is excluded by
                        // xr02_0 rather than its own key, while the one-shot check still applies.
                        case "xr01_0":
                            return _userData.gameData.chapter >= 4 && _userData.gameData.chapter <= 4
                                   && !checkSceneLog("xr02_0") && checkSceneLog("xv01_0");
                        case "xr02_0":
                            return _userData.gameData.chapter >= 4 && _userData.gameData.chapter <= 4
                                   && checkSceneLog("xr01_0") && !checkSceneLog("xr02_0");
                        // Needs xr02_3 rather than xr02_0 itself.
                        case "xr03_0":
                            return _userData.gameData.chapter >= 4 && _userData.gameData.chapter <= 4
                                   && checkSceneLog("xr02_3") && !checkSceneLog("xr03_0");
                        // Chapter 4 only. Closed once sSLG22 or xc51_0 checks true, and needs
                        // zr01h.
                        case "zr02h":
                            return _userData.gameData.chapter >= 4 && _userData.gameData.chapter <= 4
                                   && checkSceneLog("sSLG20") && !checkSceneLog("sSLG22") && !checkSceneLog("xc51_0") &&
                                   checkSceneLog("zr01h") && !checkSceneLog("zr02h");
                        // Chapter 7 with s0702_0 true and s0703_0 false. It excludes xr11_0, and
                        // xr11_0 excludes xr04_0, so only one of the two can open.
                        case "xr04_0":
                            return _userData.gameData.chapter == 7 && checkSceneLog("s0702_0") &&
                                   !checkSceneLog("s0703_0") && !checkSceneLog("xr04_0") && !checkSceneLog("xr11_0");
                        // Love threshold of 3, the lowest single-heroine threshold in this switch.
                        case "xr05_0":
                            return _userData.gameData.chapter == 7 && dtas.love >= 3 && checkSceneLog("s0704_2") &&
                                   !checkSceneLog("s0704_3") && !checkSceneLog("s0705_0") && checkSceneLog("xr04_0")
                                   && !checkSceneLog("xr05_0");
                        // No chapter window. Needs s0404_4, xr03_0 and zc09h, and closes once
                        // s0503_0 or xv04_0 checks true.
                        case "xr11_0":
                            return checkSceneLog("s0404_4") && checkSceneLog("xr03_0") && !checkSceneLog("s0503_0") &&
                                   !checkSceneLog("xr11_0") && !checkSceneLog("xr04_0") && checkSceneLog("zc09h")
                                   && !checkSceneLog("xv04_0");
                        // Chapter 3 or 4 with no prerequisite key; it only closes once taken.
                        case "xv01_0":
                            return _userData.gameData.chapter >= 3 && _userData.gameData.chapter <= 4
                                   && !checkSceneLog("xv01_0");
                        case "xv02_0":
                            return _userData.gameData.chapter >= 3 && _userData.gameData.chapter <= 4
                                   && checkSceneLog("xv01_0") && !checkSceneLog("xv02_0");
                        case "xv03_0":
                            return _userData.gameData.chapter >= 4 && _userData.gameData.chapter <= 5
                                   && checkSceneLog("xv02_0") && !checkSceneLog("xv03_0") && checkSceneLog("xg06_0");
                        // No chapter window. Needs xv03_1 and s0104_0, and is shut out by the c
                        // low-love path through zc08h, xc51_0 or xc52_0.
                        case "xv04_0":
                            return checkSceneLog("xv03_1") && checkSceneLog("s0104_0") && !checkSceneLog("s0501_0") &&
                                   !checkSceneLog("xv04_0")
                                   && !checkSceneLog("zc08h") && !checkSceneLog("xc51_0") && !checkSceneLog("xc52_0");
                        // Opens after either s0205_1 or s0305_2.
                        case "xv11_0":
                            return (checkSceneLog("s0205_1") || checkSceneLog("s0305_2")) && !checkSceneLog("xv11_0");
                        // Fixed indices into UserDataSet.Save.heroineData: entries 2 and 3 must
                        // have joinedAdv set. Needs s0205_1 without s0305_2, the reverse of
                        // xw02_0.
                        case "xw01_0":
                            return checkSceneLog("s0205_1") && !checkSceneLog("s0305_2")
                                   && checkSceneLog("xd01_0") && UserDataSet.Save.heroineData[2].joinedAdv
                                   && UserDataSet.Save.heroineData[3].joinedAdv && !checkSceneLog("xw01_0");
                        case "xw02_0":
                            return !checkSceneLog("s0205_1") && checkSceneLog("s0305_2")
                                   && checkSceneLog("xc03_0") && checkSceneLog("xe01_0")
                                   && UserDataSet.Save.heroineData[2].joinedAdv
                                   && UserDataSet.Save.heroineData[4].joinedAdv && !checkSceneLog("xw02_0");
                        // Needs both story keys that xw01_0 and xw02_0 split on, plus both of
                        // those entries. It closes once s0404_3 checks true.
                        case "xw03_0":
                            return checkSceneLog("s0205_1") && checkSceneLog("s0305_2")
                                   && UserDataSet.Save.heroineData[2].joinedAdv
                                   && UserDataSet.Save.heroineData[3].joinedAdv
                                   && UserDataSet.Save.heroineData[4].joinedAdv && checkSceneLog("xw01_0")
                                   && checkSceneLog("xw02_0") && !checkSceneLog("xw03_0") && !checkSceneLog("s0404_3");
                        // Heroine 34 joined while 36 and 38 have not. xw11_0 requires all three
                        // joined, so the two exclude each other for any one state.
                        case "xw10_0":
                            return _userData.gameData.chapter >= 5 && _userData.gameData.chapter <= 6
                                   && !checkSceneLog("sSLG28") && UserDataSet.Save.heroineData[34].joinedAdv &&
                                   !UserDataSet.Save.heroineData[36].joinedAdv
                                   && !UserDataSet.Save.heroineData[38].joinedAdv && !checkSceneLog("xw10_0");
                        case "xw11_0":
                            return _userData.gameData.chapter >= 4 && _userData.gameData.chapter <= 6
                                   && checkSceneLog("s0401_0") && !checkSceneLog("s0602_0")
                                   && UserDataSet.Save.heroineData[34].joinedAdv
                                   && UserDataSet.Save.heroineData[36].joinedAdv
                                   && UserDataSet.Save.heroineData[38].joinedAdv && !checkSceneLog("xw11_0");
                        // The s0603_9s alternative to zc11h. Each excludes the other's key.
                        case "zw02h":
                            return checkSceneLog("s0603_9") && !checkSceneLog("zw02h") && !checkSceneLog("zc11h")
                                   && checkSceneLog("s0603_9s");
                        // Needs only s0603_9, so it can open alongside either zc11h or zw02h.
                        case "zw03h":
                            return checkSceneLog("s0603_9") && !checkSceneLog("zw03h");

                        // These match the sendroot path's cases, so the same entries can open
                        // while openIndeviScenario is true. Here they also pass the
                        // scenarioSelectable, openScenario and preScenario checks above.
                        case "zb07h":
                            return checkSceneLog("s0706_0") && !checkSceneLog("sendf") && !checkSceneLog("zb07h");
                        case "zc12h":
                            return checkSceneLog("xc55_0") && checkSceneLog("s0755_2") && !checkSceneLog("zc12h")
                                   && !checkSceneLog("sendf");
                        case "zc14h":
                            return checkSceneLog("xc14_0") && (checkSceneLog("s0704_4") || checkSceneLog("s0706_0"))
                                   && !checkSceneLog("zc14h") && !checkSceneLog("sendf");
                        case "zd07h":
                            return checkSceneLog("xd13_0") && (checkSceneLog("s0704_4") || checkSceneLog("s0706_0"))
                                   && !checkSceneLog("zd07h") && !checkSceneLog("sendf");
                        case "zd12h":
                            return checkSceneLog("xd54_0") && checkSceneLog("s0755_2") && !checkSceneLog("zd12h")
                                   && !checkSceneLog("sendf");
                        case "ze07h":
                            return checkSceneLog("xe13_0") && (checkSceneLog("s0704_4") || checkSceneLog("s0706_0"))
                                   && !checkSceneLog("ze07h") && !checkSceneLog("sendf");
                        case "ze12h":
                            return checkSceneLog("xe54_0") && checkSceneLog("s0755_2") && !checkSceneLog("ze12h")
                                   && !checkSceneLog("sendf");
                        case "zf04h":
                            return checkSceneLog("xf07_0") && (checkSceneLog("s0704_4") || checkSceneLog("s0706_0"))
                                   && !checkSceneLog("zf04h") && !checkSceneLog("sendf");
                        case "zg04h":
                            return checkSceneLog("xg07_0") && (checkSceneLog("s0704_4") || checkSceneLog("s0706_0"))
                                   && !checkSceneLog("zg04h") && !checkSceneLog("sendf");
                        case "zh05h":
                            return checkSceneLog("xh07_0") && (checkSceneLog("s0704_4") || checkSceneLog("s0706_0"))
                                   && !checkSceneLog("zh05h") && !checkSceneLog("sendf");
                        case "zl05h":
                            return (checkSceneLog("s0704_4") || checkSceneLog("s0706_0") ||
                                     checkSceneLog("s0755_2")) &&
                                   checkSceneLog("xl09_0") && !checkSceneLog("zl05h") && !checkSceneLog("sendf");
                        case "zr03h":
                            return checkSceneLog("s0704_4") && checkSceneLog("xr05_0") && !checkSceneLog("zr03h")
                                   && !checkSceneLog("sendf");
                        // The same sum as in the sendroot path: eight heroines' love totalling 30
                        // or more.
                        case "zw01h":
                            return checkSceneLog("s0755_2")
                                   && dtab.love + dtac.love + dtad.love + dtae.love + dtaf.love + dtag.love + dtah.love +
                                   dtal.love >= 30
                                   && !checkSceneLog("zw01h")
                                   && !checkSceneLog("sendf");
                        // Any x or z entry without a case opens once the checks above pass.
                        default:
                            return true;
                    }
                }
                return true;
            }
            else if (cnst == "o")
            {
                // osystem stays available until sendroot checks true. Other o entries, apart from
                // the debug shortcut, reach the final false.
                if (dataSet.display == "osystem")
                    return !checkSceneLog("sendroot");
            }

            // Reached by o entries other than osystem and by any display whose first character is
            // not s, x, z or o.
            return false;
        }

        /// <summary>
        /// Returns 0 for every id; the argument is not read.
        /// </summary>
        public int GetClear(string id)
        {
            return 0;
        }

        /// <summary>
        /// Every lookup in GetConditions goes through this wrapper, which returns the static
        /// RootManager.DefaultNodeEventClass.checkSceneLog result for the same key.
        /// </summary>
        public bool checkSceneLog(string t)
        {
            return CoreSystem.RootManager.DefaultNodeEventClass.checkSceneLog(t);
        }
    }
}
