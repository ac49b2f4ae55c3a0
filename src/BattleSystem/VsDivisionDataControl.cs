/*
 * Builds one battle's row on the final result screen. Init sizes the row by the larger of the
 * player and enemy division counts and creates one prefab per index. Each prefab is paired with
 * that index's player and enemy division, or null where one side has fewer. Init also fills the
 * battle number and field text, then sets the result label and sprite from code.result and
 * code.side.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace BattleSystem {
    public class VsDivisionDataControl : MonoBehaviour {
        public TextMeshProUGUI winlose;
        public TextMeshProUGUI battleField;
        public TextMeshProUGUI battleCount;

        public Image image;

        public GameObject vsDivisionPlafab;

        public GameObject panel;
        public GameObject side;

        public List<Sprite> resultImage;

        private List<GameObject> vsDivisionObj;
        private FinalResultControl ctrl;

        FinalResultBattleCode code;

        private List<int> vsDataSize;
        private List<int> vsDataPos;

        // Start is called before the first frame update
        void Start() {

        }

        public void Init(FinalResultControl ctrl, FinalResultBattleCode code) {
            this.ctrl = ctrl;
            this.code = code;
            vsDivisionObj = new List<GameObject>();
            // Both tables are indexed by the division count minus one, so that count must be 1–3.
            // For example, 2 players and 1 enemy give v 2, a height of 160 and rows at y -64 and
            // -128.
            vsDataSize = new List<int>() { 100, 160, 220 };
            vsDataPos = new List<int>() { -64, -128, -192 };
            int v = Mathf.Max(code.players.Count, code.enemys.Count);
            GetComponent<RectTransform>().sizeDelta = new Vector2(GetComponent<RectTransform>().sizeDelta.x, vsDataSize[v - 1]);
            panel.GetComponent<RectTransform>().sizeDelta = GetComponent<RectTransform>().sizeDelta;
            // Only side 1 sets the side marker's scale to 1,1,1; other sides keep the scale the
            // prefab already has.
            if (code.side == 1) {
                side.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            }
            for (int i = 0; i < v; i++) {
                Debug.Log("--師団作成：" + i + "番");
                GameObject d = Instantiate<GameObject>(vsDivisionPlafab, transform);
                Vector3 a = d.GetComponent<RectTransform>().anchoredPosition;
                a.y = vsDataPos[i];
                d.GetComponent<RectTransform>().anchoredPosition = a;
                // The full-width ＝ in the field and invader names is replaced with an ASCII =.
                battleCount.text = $"第{code.index}戦";
                battleField.text = $"【{code.field.Replace("＝", "=")}】に『{code.invader.Replace("＝", "=")}』が侵攻！";
                List<FinalResultBattleCode.Divisions> pair = new List<FinalResultBattleCode.Divisions>();
                // The pair always holds two entries, player first; a side with no division at this
                // index passes null to the prefab.
                if (code.players.Count > i) {
                    pair.Add(code.players[i]);
                } else {
                    pair.Add(null);
                }
                if (code.enemys.Count > i) {
                    pair.Add(code.enemys[i]);
                } else {
                    pair.Add(null);
                }
                // The coroutine runs on this component, so it stops if this object is disabled or
                // destroyed.
                StartCoroutine(d.GetComponent<VsDivisionPrefabControl>().Init(pair[0], pair[1]));
            }
            winlose.text = GetResult();
            // Sprite index: any result 0 or above picks 2, -1 or -3 picks 1, and other negatives
            // such as -2 pick 0.
            image.sprite = resultImage[(code.result >= 0 ? 2 : (code.result == -1 || code.result == -3 ? 1 : 0))];
        }

        private string GetResult() {
            // Side 0 has its own label set; any other side uses the second switch, where -2 and 2
            // map to the same label. A result of 0, or any value not listed, falls to the default
            // label.
            if (code.side == 0) {
                switch (code.result) {
                    case -1:
                        return "完勝";
                    case -2:
                        return "優勢";
                    case -3:
                        return "勝利s";
                    case 1:
                        return "全滅";
                    case 2:
                        return "敗走";
                    case 3:
                        return "撤退";
                    default:
                        return "引分";
                }
            } else {
                switch (code.result) {
                    case -1:
                        return "完勝";
                    case -2:
                        return "防衛";
                    case -3:
                        return "勝利s";
                    case 1:
                        return "陥落";
                    case 2:
                        return "防衛";
                    case 3:
                        return "撤退";
                    default:
                        return "引分";
                }
            }
        }

        // Update is called once per frame
        void Update() {

        }
    }
}
