/*
 * Manages how battle units are drawn: inspector-assigned sprite, prefab and material lists,
 * formation position tables built in Awake, a sort-order table and one ailment holder per slot.
 * SetUnitSprite appends loaded sprites to unitSpriteList, and SetMaterial swaps the material of a
 * standby unit's UnitMotionControl. StandbyAreaMove slides the two standby draw areas off screen
 * or back to centre. It raises isStandbyAreaMove until a slide tween completes and sets
 * ctrl.stageStatus to match the direction. BattlesClear hides the sprite of every battle unit.
 */
using CoreSystem;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BattleSystem {
    public class UnitSpriteControl : MonoBehaviour {
        [SerializeField]
        private BattleCalc calc;

        [SerializeField]
        private BattleView view;

        [SerializeField]
        private BattleControl ctrl;

        public List<Sprite> unitSpriteList;

        public List<GameObject> fxPrefabList;

        public List<Material> shederMaterialList;

        public List<GameObject> ailmentPrefab;

        public List<GameObject> commonPrefab;

        public List<GameObject> StandbyDrawArea;

        public List<GameObject> BattleDrawArea;

        public GameObject UnitStandbyPrefab;

        public GameObject UnitNormalPrefab;

        public GameObject UnitLargePrefab;

        public List<GameObject> standby;

        public List<GameObject> battles;

        private List<int> unitSpriteListPos;

        /// <summary>
        /// Eighteen sort-order values, read through layerOrder, which returns this same list
        /// instance rather than a copy.
        /// </summary>
        private List<int> _layerOrder = new List<int> { 70, 90, 110, 60, 80, 100, 130, 150, 170, 120, 140, 160, 10, 30, 50, 0, 20, 40 };

        [HideInInspector]
        public List<int> legionCount;

        [HideInInspector]
        public List<Vector3> legionE;

        [HideInInspector]
        public List<Vector3> legionP;

        [HideInInspector]
        public List<Vector3> legion1;

        [HideInInspector]
        public List<Vector3> legion2;

        [HideInInspector]
        public List<Vector3> legion3;

        [HideInInspector]
        public List<int> layerOrder { get => _layerOrder; }

        [HideInInspector]
        public bool isStandbyAreaMove;

        /// <summary>
        /// One ailment holder of its own per slot (the new() form), 36 entries, set up at field initialisation.
        /// </summary>
        [HideInInspector]
        public List<AilmentObject> ailment = DataSetDef.SetInitialize<AilmentObject>(36);

        /// <summary>
        /// Maps twelve code strings to indices 0–11. There is no H013 key, so from H014 on the
        /// index is one less than the code's number minus 3 (H014 → 10, H015 → 11).
        /// </summary>
        private Dictionary<string, int> enumAilment = new Dictionary<string, int>()
        {
            {"H003",0  },
{"H004",1  },
{"H005",2  },
{"H006",3  },
{"H007",4  },
{"H008",5  },
{"H009",6  },
{"H010",7  },
{"H011",8  },
{"H012",9  },
{"H014",10  },
{"H015",11  },
        };

        /// <summary>
        /// Fills the three formation tables: legion1 has 6 positions at z 0, legion2 has 12 at z
        /// 2.5, and legion3 has 18 at z 5. They are built here, before any Start runs, so they
        /// exist before other components read them.
        /// </summary>
        private void Awake() {
            // バトル隊列の配置
            legion1 = new List<Vector3>
            {
                new Vector3(3.0f, 3.5f, 0),new Vector3(4.0f, 1.0f, 0), new Vector3(5.0f, -1.5f, 0),
                new Vector3(6.5f, 3.5f, 0),new Vector3(7.5f, 1.0f, 0), new Vector3(8.5f, -1.5f, 0)
            };

            legion2 = new List<Vector3>
            {
                new Vector3(3.0f, 5.5f, 2.5f), new Vector3(3.0f, 3.0f, 2.5f), new Vector3(3.0f, 0.0f, 2.5f),
                new Vector3(6.0f,  5.5f, 2.5f), new Vector3(6.0f, 3.0f, 2.5f), new Vector3(6.0f, 0.0f, 2.5f),
                new Vector3(8.5f, 4.0f, 2.5f), new Vector3(8.5f, 1.0f, 2.5f), new Vector3(8.5f,-2.0f, 2.5f),
                new Vector3(11.5f, 4.0f, 2.5f), new Vector3(11.5f, 1.0f, 2.5f), new Vector3(11.5f,-2.0f,2.5f),
            };

            legion3 = new List<Vector3>
            {
                new Vector3(4.0f, 3.5f, 5.0f), new Vector3(4.0f, 1.5f, 5.0f), new Vector3(4.0f, -0.5f, 5.0f),
                new Vector3(7.0f, 3.5f, 5.0f), new Vector3(7.0f, 1.5f, 5.0f), new Vector3(7.0f, -0.5f, 5.0f),
                new Vector3(10.0f, 1.0f, 5.0f), new Vector3(10.0f, -1.0f, 5.0f), new Vector3(10.0f, -3.0f, 5.0f),
                new Vector3(13.0f, 1.0f, 5.0f), new Vector3(13.0f, -1.0f, 5.0f), new Vector3(13.0f, -3.0f, 5.0f),
                new Vector3(10.0f, 7.0f, 5.0f), new Vector3(10.0f, 5.0f, 5.0f), new Vector3(10.0f, 3.0f, 5.0f),
                new Vector3(13.0f, 7.0f, 5.0f), new Vector3(13.0f, 5.0f, 5.0f), new Vector3(13.0f, 3.0f, 5.0f),
            };
        }

        private void Start() {

        }

        /// <summary>
        /// The yield makes Load run only after the mount coroutine finishes, and the bundle is
        /// unmounted right after loading.
        /// </summary>
        IEnumerator TestAssetBundle() {
            string test = "unit/bf_0000.png";
            string s = test ?? string.Empty;
            // マウント
            yield return AssetLoad.AssetBundleMount(s);
            AssetLoad.Load<Sprite>(s);
            // アンマウント
            AssetLoad.AssetBundleUnMount(s, false);
        }

        /// <summary>
        /// 待機ユニットのモーションのシェイダーを変更
        /// </summary>
        /// <param name="i">standbyのlist指定</param>
        /// <param name="n">シェイダーマテリアルlist指定</param>
        public void SetMaterial(int i, int n) {
            // i must be a valid index into standby and n a valid index into shederMaterialList, or
            // List indexing throws.
            standby[i].GetComponent<UnitMotionControl>().SetMaterial(shederMaterialList[n]);
        }

        /// <summary>
        /// ユニットのSpriteを読み込み
        /// </summary>
        /// <param name="fn"></param>
        public void SetUnitSprite(List<string> fn) {
            // Sprites are added after any already in unitSpriteList, so calling this twice with
            // the same names lists them twice; a null name is loaded as an empty string.
            for (int i = 0; i < fn.Count; i++) {
                string s = fn[i];
                unitSpriteList.Add(AssetLoad.Load<Sprite>(s ?? string.Empty));
            }
        }

        /// <summary>
        /// バトル時の隊列の移動アニメーション
        /// </summary>
        /// <param name="mode"></param>
        public void StandbyAreaMove(string mode) {
            // The flag is raised before the tweens start and cleared by whichever of the two slide
            // tweens completes first.
            isStandbyAreaMove = true;
            if (mode == "out") {
                // Area 0 goes to x 15 and area 1 to x -15, over 0.25 × view.xWait seconds; for
                // example, xWait 2 gives 0.5 s.
                int[] x = new int[] { 15, -15 };
                for (int i = 0; i < 2; i++) {
                    StandbyDrawArea[i].transform.DOMoveX(x[i], (0.25f * view.xWait)).SetEase(Ease.InBack)
                        .OnComplete(() => {
                            isStandbyAreaMove = false;
                        });
                }
                // stageStatus changes at once, not when the slide finishes.
                ctrl.stageStatus = true;
            } else {
                // The return path plays a sound and slides both areas back to x 0 over a fixed
                // 0.25 s that does not scale with xWait.
                CoreSystem.SoundManager.SoundManager5.Instance.PlaySound("", "effectaudio/" + DataSetDef.STR_BATTLE_SOUNDS[0], 0f);
                for (int i = 0; i < 2; i++) {
                    StandbyDrawArea[i].transform.DOMoveX(0, 0.25f).SetEase(Ease.OutBack)
                        .OnComplete(() => {
                            isStandbyAreaMove = false;
                        });
                }
                ctrl.stageStatus = false;
            }
        }

        /// <summary>
        /// バトルプレハブの描画消去
        /// </summary>
        public void BattlesClear() {
            for (int i = 0; i < battles.Count; i++) {
                // Only the sprite renderer is turned off; the battle objects stay active.
                battles[i].GetComponent<UnitMotionControl>().sprite.enabled = !true;
            }
        }

        private void Update() {

        }

        /// <summary>
        /// Holds a list of particle objects for one ailment slot. Del removes the first matching
        /// entry, and AllDel empties the list without destroying the objects.
        /// </summary>
        public class AilmentObject {
            public int num;
            public List<GameObject> particle = new List<GameObject>();

            public void Add(GameObject obj) {
                particle.Add(obj);
            }
            public void Del(GameObject obj) {
                particle.Remove(obj);
            }
            public void AllDel() {
                particle.Clear();
            }
        }
    }
}
