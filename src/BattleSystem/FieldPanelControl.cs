/*
 * Drives a Unity battle-field display: round counters, day and time sprites, a power-ratio gauge,
 * barrier and wall values, per-division force readouts, stance buttons with help text, and
 * animated skill panels and barrier-damage popups. CreateField stores a FieldDatacode and pushes
 * each of its values through the private setters. EncountFieldUpdate refreshes the same widgets
 * from live BattleCalc and save data instead. Every DOTween animation scales its duration by
 * view.xWait. The stance help methods read the stored fieldData, so CreateField must have run
 * before they are called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CoreSystem;
using DataSet;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace BattleSystem
{
    public class FieldPanelControl : MonoBehaviour
    {
        [SerializeField]
        public BattleCalc calc;
        [SerializeField]
        public BattleView view;
        [SerializeField]
        public MainPanelControl main;

        public List<Sprite> policyImage;
        public List<Sprite> alignmentImage;
        public List<Sprite> weekImage;
        public List<Sprite> timeImage;

        public List<TextMeshProUGUI> forceText;
        public List<TextMeshProUGUI> forceCorrection;
        public List<Image> forceGauge;
        public List<GameObject> diviIcon;
        public List<GameObject> policy;
        public List<GameObject> alignment;
        public List<TextMeshProUGUI> round;
        public Image week;
        public Image time;
        public Image powerRatioGauge;
        public List<TextMeshProUGUI> powerRatioText;
        public List<TextMeshProUGUI> barrier;
        public List<TextMeshProUGUI> wall;
        public GameObject helpPanel;
        public TextMeshProUGUI helpText;
        public GameObject panelParent;
        public GameObject panelPrefab;
        public List<TextMeshProUGUI> damagePrefab;
        public List<GameObject> panelLocations;

        /// <summary>
        /// Assigned only in CreateField and read by ViewPolicyHelp and ViewAlignmentHelp.
        /// </summary>
        FieldDatacode fieldData;



        /// <summary>
        /// Reads through to the current save on every access, so nothing is cached here.
        /// </summary>
        GameData gamedata { get { return UserDataSet.Save.gameData; } }
        DivisionDataControl divisions { get { return UserDataSet.Save.divisions; } }

        /// <summary>
        /// Refreshes the display from BattleCalc rather than a FieldDatacode, and leaves week, time
        /// and stance sprites untouched.
        /// </summary>
        public void EncountFieldUpdate()
        {
            SetRound(new List<int> { gamedata.battleCount, gamedata.battleRound });
            SetPowRatio((float)divisions.GetDifference(calc.BTL_Player, calc.BTL_Enemy));
            SetBarrier(new List<int> { calc.divisionField[0].barrier, calc.divisionField[1].barrier });
            SetWall(new List<int> { calc.divisionField[0].wall, calc.divisionField[1].wall });
            // Disabled divisions are skipped, so their force widgets keep whatever they last
            // showed.
            for (int i = 0; i < calc.battleDivision.Count; i++)
            {
                if (calc.battleDivision[i].ENABLE)
                {
                    // The correction is CalcO001[0] minus CalcO001[1]. SetForce negates it, so 3
                    // and 5 give -2 and display as +2.
                    SetForce(i, calc.battleDivision[i].force, calc.battleDivision[i].work.CalcO001[0] - calc.battleDivision[i].work.CalcO001[1]);
                }
            }
        }

        /// <summary>
        ///ラウンド数変更
        /// </summary>
        private void SetRound(List<int> v)
        {
            round[0].text = v[0].ToString();
            round[1].text = v[1].ToString();
        }

        /// <summary>
        ///曜日変更
        /// </summary>
        private void SetWeek(int r)
        {
            week.sprite = weekImage[r];
        }

        /// <summary>
        ///時間帯変更
        /// </summary>
        private void SetTime(int r)
        {
            time.sprite = timeImage[r];
        }

        /// <summary>
        ///勢力比ゲージ変更
        /// </summary>
        private void SetPowRatio(float d)
        {
            // A ratio of -1 is shown as an even split. Otherwise the gauge fills with 1-d, so
            // d=0.3 fills 0.7 and sets text[1] to "70.00%" and text[0] to "30.00%".
            if (d == -1) d = 0.5f;
            powerRatioGauge.DOFillAmount(1 - d, 0.5f * view.xWait).SetEase(Ease.Linear);

            powerRatioText[1].text = $"{(1 - d) * 100:f2}%";
            powerRatioText[0].text = $"{d * 100:f2}%";
        }

        /// <summary>
        ///バリア変更
        /// </summary>
        private void SetBarrier(List<int> v)
        {
            // Display is capped at 9999, and "#,0" adds a group separator, so 12345 appears as
            // "9,999".
            barrier[0].text = Math.Min(v[0], 9999).ToString("#,0");
            barrier[1].text = Math.Min(v[1], 9999).ToString("#,0");
        }

        /// <summary>
        ///ウォール変更
        /// </summary>
        private void SetWall(List<int> v)
        {
            wall[0].text = Math.Min(v[0], 9999).ToString("#,0");
            wall[1].text = Math.Min(v[1], 9999).ToString("#,0");
        }

        /// <summary>
        ///部隊フォース量と割合変更
        /// </summary>
        private void SetForce(int d, int val, int correction)
        {
            // val is in hundredths. 1234 splits into f=12 and e=34 and renders as "12" with a
            // smaller ".34".
            var f = val / 100;
            var e = val % 100;
            forceText[d].text = string.Format("{0}<size=14>.{1:00}</size>", f, e);
            Debug.Log("フォース補正値：" + correction);
            // The sign is flipped before display. Positive values show blue with a plus sign,
            // negative values show red, and zero clears the text.
            correction = -correction;
            if (correction > 0)
            {
                forceCorrection[d].text = $"<color=#8888FF>+{correction}</color>";
            }
            if (correction < 0)
            {
                forceCorrection[d].text = $"<color=#FF8888>{correction}</color>";
            }
            if (correction == 0)
            {
                forceCorrection[d].text = $"";
            }
            // Only the fractional part drives the gauge, so 1234 fills it to 0.34 and a whole
            // value like 1200 empties it.
            forceGauge[d].DOFillAmount(e / 100f, 0.5f * view.xWait).SetEase(Ease.Linear);
        }

        /// <summary>
        ///部隊スタンス変更
        /// </summary>
        private void SetStance(int n, int _policy, int _alignment)
        {
            // n selects the division slot and _policy picks the sprite from policyImage.
            policy[n].GetComponent<Image>().sprite = policyImage[_policy];
        }

        public void ViewPolicyHelp(int d)
        {
            // A policy of -1 means there is none to explain, so the panel is left as it was.
            if (fieldData.division[d].policy == -1) return;
            Debug.Log("d=" + d);
            Debug.Log("alignmentComm=" + ExtraConstants.alignmentComm.Count);
            Debug.Log("fieldData.division.Count=" + fieldData.division.Count);
            Debug.Log("fieldData.division[" + d + "]=" + fieldData.division[d].alignment);
            // The help text comes from ExtraConstants.policyComm, indexed by the division's policy
            // value.
            helpText.text = ExtraConstants.policyComm[fieldData.division[d].policy] + "\n";
            helpPanel.SetActive(true);
        }

        public void ViewAlignmentHelp(int d)
        {
            // An alignment of -1 returns early, leaving the panel state unchanged.
            if (fieldData.division[d].alignment == -1) return;
            Debug.Log("d=" + d);
            Debug.Log("alignmentComm=" + ExtraConstants.alignmentComm.Count);
            Debug.Log("fieldData.division[" + d + "]=" + fieldData.division[d].alignment);
            helpText.text = ExtraConstants.alignmentComm[fieldData.division[d].alignment] + "\n";
            helpPanel.SetActive(true);
        }

        /// <summary>
        /// Hides the panel and clears its text so stale help is not shown when it reopens.
        /// </summary>
        public void HideStanceHelp()
        {
            helpPanel.SetActive(false);
            helpText.text = "";
        }

        /// <summary>
        /// The first index of pl is a location slot. Each non-null, non-empty name in that slot
        /// spawns a panel at panelLocations[i], and the panel then rises 128 units and fades out.
        /// </summary>
        public void CreatePanels(List<string>[] pl)
        {
            Debug.Log("フィールド用スキルパネル展開");
            var panels = new List<GameObject>();
            for (int i = 0; i < pl.Length; i++)
            {
                for (int j = 0; j < pl[i].Count; j++)
                {
                    if (!pl[i][j].IsNull() && !pl[i][j].IsEmpty())
                    {
                        var panel = Instantiate(panelPrefab, panelParent.transform);
                        panel.GetComponent<RectTransform>().position = panelLocations[i].GetComponent<RectTransform>().position;
                        panel.SetActive(true);
                        panel.name = $"フィールドパネル {i}-{pl[i][j]}";
                        panel.GetComponent<PlateView>().SetPlate(pl[i][j]);
                        // The rise is relative to the spawn point. Its delay of j*0.75*xWait makes
                        // panels at the same slot appear one after another, so with xWait=1 the
                        // third starts after 1.5 seconds.
                        panel.GetComponent<RectTransform>().DOMoveY(128, 1 * view.xWait).SetRelative().SetDelay(j * 0.75f * view.xWait).SetEase(Ease.OutSine).OnComplete(() =>
                        {
                            PanelFade(panel);
                        });
                        panels.Add(panel);
                    }
                }
            }
        }

        /// <summary>
        /// Fades the Image alpha to zero and then destroys the object, so each panel removes
        /// itself.
        /// </summary>
        void PanelFade(GameObject obj)
        {
            obj.GetComponent<Image>().DOFade(0, 1 * view.xWait).SetEase(Ease.OutSine).OnComplete(() =>
            {
                Destroy(obj);
            });
        }

        /// <summary>
        /// damage[i] drives damagePrefab[i], and only values of 1 or more are shown, each rising to
        /// anchored Y 60.
        /// </summary>
        void ViewBarrierDamage(List<int> damage)
        {
            Debug.Log("バリアダメージ表示:" + String.Join("/", damage.ConvertAll(a => a.ToString()).ToArray()));
            for (int i = 0; i < damage.Count; i++)
            {
                if (damage[i] >= 1)
                {
                    damagePrefab[i].text = damage[i].ToString();
                    damagePrefab[i].gameObject.SetActive(true);
                    // A per-iteration copy is needed because the C# for-loop variable is shared by
                    // all closures. Without it, every callback would see the final count.
                    int index = i;
                    damagePrefab[i].GetComponent<RectTransform>().DOAnchorPosY(60, 1 * view.xWait).OnComplete(() =>
                    {
                        ViewBarrierDamageComplete(index);
                    });
                }
            }
        }
        /// <summary>
        /// Hides the popup and puts Y back to 0 while keeping X, so the next damage display starts
        /// from the baseline.
        /// </summary>
        void ViewBarrierDamageComplete(int i)
        {
            damagePrefab[i].gameObject.SetActive(false);
            damagePrefab[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(damagePrefab[i].GetComponent<RectTransform>().anchoredPosition.x, 0);
        }

        /// <summary>
        /// Steps run in this order. Later parts depend on fieldData and on the sprites set above.
        /// The method yields only at the end, so all work finishes in the coroutine's first step.
        /// </summary>
        public IEnumerator CreateField(FieldDatacode _f)
        {
            fieldData = _f;
            SetRound(_f.round);
            SetWeek(_f.week);
            SetTime(_f.time);
            SetPowRatio(_f.ratio);
            SetBarrier(_f.barrier);
            SetWall(_f.wall);
            ViewBarrierDamage(_f.barrierDamage);
            // division.num selects the UI slot, not i, and each field is applied only when
            // present. An empty icon, or an alignment or force of -1, leaves that widget and its
            // button as they were.
            for (int i = 0; i < _f.division.Count; i++)
            {
                if (!_f.division[i].icon.IsEmpty())
                {
                    // The asset path is built from the division's icon id, and the button is
                    // enabled only after a sprite is loaded.
                    diviIcon[_f.division[i].num].GetComponent<Image>().sprite = AssetLoad.Load<Sprite>($"unitresource@bfs{_f.division[i].icon}:ic{_f.division[i].icon}");

                    diviIcon[_f.division[i].num].GetComponent<Button>().interactable = true;
                }
                if (_f.division[i].alignment > -1)
                {
                    SetStance(_f.division[i].num, _f.division[i].policy, _f.division[i].alignment);
                    policy[_f.division[i].num].GetComponent<Button>().interactable = true;
                    alignment[_f.division[i].num].GetComponent<Button>().interactable = true;
                }
                if (_f.division[i].force > -1)
                {
                    SetForce(_f.division[i].num, _f.division[i].force, _f.division[i].correction);
                }
            }
            // Skill panels are spawned only when view.viewPlate is set.
            if (view.viewPlate) CreatePanels(_f.panelLists);
            yield break;
        }

        /// <summary>
        /// Only icons with an assigned sprite are toggled, so slots never given an icon keep their
        /// previous button state.
        /// </summary>
        public void AllDiviIconSwitch(bool interactable)
        {
            for (int i = 0; i < diviIcon.Count; i++)
            {
                if (diviIcon[i].GetComponent<Image>().sprite != null)
                {
                    diviIcon[i].GetComponent<Button>().interactable = interactable;
                }
            }
        }




        // Start is called before the first frame update
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            
        }
    }
}
