/*
 * Fills one division panel of the stance window. SetPosition places the panel in one of three
 * vertical slots, CreateIcons shows the unit icons, and CreatePolicy and CreateAlignment fill
 * entry 0 and entry 1 with an image, a label and a description. The descriptions come from the
 * lists built in SetComment, so it has to run before the two Create calls.
 */
using CoreSystem;
using CoreSystem.SoundManager;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace BattleSystem
{
    public class StanceDivisionControl : MonoBehaviour
    {
        /// <summary>
        /// Y offsets by slot: index 0 gives 0, 1 gives -128 and 2 gives +128, so the middle slot is
        /// listed first.
        /// </summary>
        private List<int> y = new List<int>() { 0, -128, +128 };

        public List<Image> icons;

        public List<Sprite> policyImage;
        public List<Sprite> alignmentImage;

        private List<string> policyComm;
        private List<string> alignmentComm;

        public List<Image> icon;
        public List<TextMeshProUGUI> lavel;
        public List<TextMeshProUGUI> comment;

        public void SetComment()
        {
            policyComm = new List<string> { "師団内ユニットの攻撃値上昇/計略タイプ師団への与ダメージ+25％"
                                            , "師団内ユニットの防御値上昇/進撃タイプ師団への与ダメージ+25％"
                                            , "師団内ユニットの速度値知力値上昇/防備タイプ師団への与ダメージ+25％"
                                            , "師団内ユニットの全ステータス上昇"};

            alignmentComm = new List<string> { "混沌勢力師団と敵対し、混沌タイプ師団への与ダメージ+25％"
                                            , "秩序勢力師団と敵対し、秩序タイプ師団への与ダメージ+25％"
                                            , "秩序と混沌勢力師団に優位であり、秩序・混沌タイプ師団への与ダメージ+25％"
                                            , "破滅勢力師団に優位であり、破滅タイプ師団への与ダメージ+25％"};
        }

        public void SetPosition(int n)
        {
            // Going through Vector2 keeps x and the new y but sets z to 0 when assigned back.
            var ps = (Vector2)this.GetComponent<RectTransform>().localPosition;
            ps.y = y[n];
            this.GetComponent<RectTransform>().localPosition = ps;
        }
        public void CreateIcons(List<Sprite> p)
        {
            // p must have at least icons.Count entries; a null sprite hides its icon instead of
            // showing an empty one.
            for (int i = 0; i < icons.Count; i++)
            {
                if (p[i].IsNull())
                {
                    icons[i].enabled = false;
                }
                else
                {
                    icons[i].sprite = p[i];
                }
            }
        }

        public void CreatePolicy(int i)
        {
            // A negative index leaves the entry unchanged; valid values index policyImage, the
            // label table and the four descriptions.
            if (i > -1)
            {
                icon[0].sprite = policyImage[i];
                lavel[0].text = DataSetDef.STR_UNITDATASET_POLICY[i];
                comment[0].text = policyComm[i];
            }
        }
        public void CreateAlignment(int i)
        {
            if (i > -1)
            {
                icon[1].sprite = alignmentImage[i];
                lavel[1].text = DataSetDef.STR_UNITDATASET_ALIGNMENT[i];
                comment[1].text = alignmentComm[i];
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
