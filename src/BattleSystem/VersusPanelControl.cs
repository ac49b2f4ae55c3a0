/*
 * Shows a versus panel for two units by moving it between two local positions. If the code's
 * delete flag is set, CreatePanel only moves the panel away. Otherwise it sets the frame sprite
 * for the side, fills both units' job icon, HP gauge, HP text, four stats and name, then moves the
 * panel into view.
 */
using DG.Tweening;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace BattleSystem {
    public class VersusPanelControl : MonoBehaviour {
        public List<Sprite> vsPanelSprite;
        public List<Sprite> jobSprite;

        public Image vsPanel;
        public List<Image> job;
        public List<Image> hpGauge;
        public List<TextMeshProUGUI> hpText;
        public List<TextMeshProUGUI> status;
        public List<TextMeshProUGUI> unique;

        List<Vector3> setpos;

        // Start is called before the first frame update
        void Start() {
            // Index 0 is the shown position, y 315, and index 1 is the hidden one, y 600. The list
            // is built in Start, so CreatePanel needs Start to have run.
            setpos = new List<Vector3> { new Vector3(0, 315, 0), new Vector3(0, 600, 0) };
        }

        // Update is called once per frame
        void Update() {

        }

        /// <summary>
        /// VSパネルの画像を出現位置に持っていく
        /// </summary>
        public void CreatePanel(VersusPanelCode _v) {
            if (_v.delete) {
                HidePanel();
                Debug.Log("VSパネル消去");
                return;
            }
            SetPanelFlame(_v.side);
            SetParams(_v.units);
            SetPanelPosition(0);
        }

        /// <summary>
        /// VSパネルの画像を非出現位置に持っていく
        /// </summary>
        public void HidePanel() {
            SetPanelPosition(1);
        }
        private void SetPanelPosition(int n) {
            GetComponent<RectTransform>().localPosition = setpos[n];
        }

        /// <summary>
        /// パネルの枠を更新
        /// </summary>
        /// <param name="d"></param>
        private void SetPanelFlame(int d) {
            vsPanel.sprite = vsPanelSprite[d];
        }

        /// <summary>
        /// 情報のアップデート
        /// </summary>
        /// <param name="info"></param>
        private void SetParams(List<VersusPanelCode.VsUnitInfo> info) {
            for (int i = 0; i < 2; i++) {
                job[i].sprite = jobSprite[info[i].job];
                // The fill is hp[0]/hp[1]; for example, 450/900 gives 0.5. The text shows only the
                // current value.
                hpGauge[i].fillAmount = (float)info[i].hp[0] / (float)info[i].hp[1];
                hpText[i].text = info[i].hp[0].ToString();
                for (int j = 0; j < 4; j++) {
                    // The stat labels are one flat list: unit i's four stats go to status[i*4]
                    // through status[i*4+3], so unit 1, stat 2 lands in status[6]. info must have
                    // at least two entries.
                    status[i * 4 + j].text = info[i].status[j].ToString();
                }
                unique[i].text = info[i].unique;
            }
        }
    }
}
