/*
 * Shows a modal window with one panel per enabled battle division. CreateWindow reads
 * calc.battleDivision, instantiates a friendly or enemy panel for each division depending on
 * dominion, fills it with unit icons, policy and alignment, and sets isCreate. View makes this
 * object the active modal, plays the click sound and runs ShowMove, which scales the window in and
 * then allows right-click closing through onSkip. Close, or a right click once that flag is set,
 * clears the flag, slides the window up in HideMove and then calls RestorModal on the modal
 * controller.
 */
using DataSet;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CoreSystem;
using CoreSystem.SoundManager;

namespace BattleSystem
{
    public class StanceInterfaceControl : ControlBase
    {

        [SerializeField] AudioClip click;
        [SerializeField] AudioClip cancel;
        [SerializeField] AudioClip others;

        public BattleCalc calc;
        public GameObject Window;
        public GameObject close;
        public List<GameObject> stancePrefab;
        public List<GameObject> stanceParent;

        /// <summary>
        /// Same list object as calc.battleDivision after CreateWindow, not a copy.
        /// </summary>
        List<DivisionData> divisions;
        List<GameObject> stancePanel;
        /// <summary>
        /// Set by CreateWindow; ShowMove's wait is conditioned on it.
        /// </summary>
        bool isCreate;

        bool isShow;

        bool onSkip;

        // Start is called before the first frame update
        void Start()
        {
            divisions = new List<DivisionData>();
            stancePanel = new List<GameObject>();

            isCreate = false;
            isShow = false;
        }

        //ウィンドウ情報作成
        public void CreateWindow()
        {
            //セットされている部隊を参照し、表示を行う。
            divisions = calc.battleDivision;
            GameObject panel;
            for (int i= 0; i< divisions.Count; i++)
            {
                // Disabled divisions get no panel, but their index still counts toward slot
                // positions, so each enabled division keeps its fixed vertical slot.
                if (divisions[i].ENABLE)
                {
                    //部隊ステータス情報を作成
                    if(divisions[i].dominion == 0)
                    {
                        // dominion 0 panels come from stancePrefab[0] under stanceParent[0]; every
                        // other dominion uses the second prefab and parent.
                        panel = Instantiate(stancePrefab[0], stanceParent[0].transform);
                        panel.GetComponent<StanceDivisionControl>().SetPosition(i);
                    }
                    else
                    {
                        panel = Instantiate(stancePrefab[1], stanceParent[1].transform);
                        // Enemy divisions are numbered from MIN_BATTLECALC_BATTLEDIVISION_ENEMY,
                        // so subtracting it gives the 0-based slot that SetPosition needs, which
                        // must fall within its three entries.
                        panel.GetComponent<StanceDivisionControl>().SetPosition(i-DataSetDef.MIN_BATTLECALC_BATTLEDIVISION_ENEMY);
                    }
                    // One entry per division unit slot, all null; slots with no unit stay null so
                    // CreateIcons hides their icons.
                    var ps = DataSetDef.SetInitialize(DataSetDef.DIVISIONDATASET_DIVS, (Sprite)null);
                    for(int n= 0; n < divisions[i].unit.Count; n++)
                    {
                        if (divisions[i].CheckUnit(n))
                        {
                            // The icon path comes from the unit's first image1 name with "ic"
                            // passed to GetUnitImage; a null path is replaced before
                            // AssetLoad.Load is called.
                            ps[n] = AssetLoad.Load<Sprite>(BattleCalc.GetUnitImage(divisions[i].unit[n].unitDatas.image1[0], "ic") ?? "");
                        }
                    }
                    // SetComment runs before CreatePolicy and CreateAlignment because those read
                    // the description lists it builds.
                    panel.GetComponent<StanceDivisionControl>().SetComment();
                    panel.GetComponent<StanceDivisionControl>().CreateIcons(ps);
                    panel.GetComponent<StanceDivisionControl>().CreatePolicy(divisions[i].policy);
                    panel.GetComponent<StanceDivisionControl>().CreateAlignment(divisions[i].alignment);
                    panel.name = divisions[i].unique;

                    stancePanel.Add(panel);
                }
            }
            isCreate = true;
        }

        IEnumerator ShowMove()
        {
            // Scale zero hides the window until the tween, and the position reset undoes the
            // upward slide left by a previous HideMove.
            Window.GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
            Window.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
            yield return new WaitForSecondsSkipFunc(-1, () => !isCreate);
            //バトルウィンドウを表示
            yield return Window.GetComponent<RectTransform>().DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                //キー入力受け付け開始
                onSkip = true;
            }).WaitForCompletion();
        }

        IEnumerator HideMove()
        {
            //バトルウィンドウを非表示
            yield return Window.GetComponent<RectTransform>().DOAnchorPosY(720, 0.5f).SetEase(Ease.InBack).WaitForCompletion();
            // Runs only after the 0.5 second slide to Y 720 has finished.
            CoreModalControl.Instance.RestorModal();
        }
        public void OnSkillEnter(int n)
        {

        }

        public void OnSkillExit()
        {

        }

        public void View()
        {
            Debug.Log("＋＋モーダル化[" + gameObject.name + "]＋＋＋");
            CoreModalControl.Instance.ActiveModal(gameObject);
            SoundManager5.Instance.PlaySystem("", click, 0);
            StartCoroutine(ShowMove());
        }

        public void Close()
        {
            onSkip = false;
            StartCoroutine(HideMove());
            SoundManager5.Instance.PlaySystem("", cancel, 0);
        }

        // Update is called once per frame
        void Update()
        {

        }

        public override IEnumerator OnOpen()
        {
            // Sets the IsShow property, which is separate from the private isShow field, and
            // unlocks input through OnUnlockInput.
            IsShow = true;
            Debug.Log($"<color=red>TacticalInterfaceControl.OnOpen() 実行</color>");
            OnUnlockInput();
            yield break;
        }

        public override IEnumerator OnClose()
        {
            Debug.Log($"<color=red>TacticalInterfaceControl.OnClose() 実行</color>");
            IsShow = false;

            yield break;
        }

        public override void OnPreOpen(GameObject robj)
        {
            base.OnPreOpen(robj);
        }

        public override void OnKeyUpdate()
        {
        }

        public override void OnRightClick()
        {
            // onSkip is set only when the show animation finishes and is cleared on closing, so a
            // right click mid-animation, or a repeated one, is ignored.
            if (onSkip)
            {
                onSkip = false;
                Close();
            }
        }

        public override void OnClick()
        {
        }

        public void OnNext()
        {

        }
    }
}
