/*
 * Sets up the battle backdrop. CreateStage puts the given sprite on Scenery, reads the
 * battlefield's semicolon-separated weather list from the geography data and applies one entry at
 * random, and MusicPlay starts the stage BGM. StageMove tweens Scenery vertically and clears
 * isMove when the tween ends. Weather is shared state: SetStageWeather configures the rain, snow
 * or blizzard camera filter and records the name in currentWeather, which StageWeatherControl
 * later reads to pick the next weather one intensity step away. StageWeatherControl depends on
 * weatherList, so CreateStage must have run with a non-empty file name first.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using CoreSystem;
using CoreSystem.SoundManager;

namespace BattleSystem
{
    public class StageData : MonoBehaviour
    {
        public GameObject Scenery;
        /// <summary>
        /// Cleared by StageMove's tween callbacks; nothing in this class sets it to true.
        /// </summary>
        public bool isMove;

        /// <summary>
        /// Name last applied by SetStageWeather; StageWeatherControl uses it to choose the
        /// neighbouring intensities.
        /// </summary>
        private string currentWeather = "";
        //多発軍の天候リスト(仮登録)
        private string[] weatherList;

        //雪エフェクト
        public CameraFilterPack_3D_Snow snowEffect;
        //雨エフェクト
        public CameraFilterPack_Atmosphere_Rain_Pro rainEffect;
        //吹雪エフェクト
        public CameraFilterPack_Blizzard blizzardEffect;

        /// /////////////////////////////////////////////////
        /// 関数定義
        /// /////////////////////////////////////////////////

        /// <summary>
        /// 個々のステージを作成する
        /// </summary>
        public void CreateStage(Sprite sp, string fn)
        {
            // An empty file name skips everything below, so the sprite, weatherList and weather
            // effects are left unchanged.
            if (fn.IsEmpty())
            {
                //イベントで戦闘を行うなどの特別処理
                return;
            }

            // The sprite asset itself is renamed to the file name before it is assigned.
            sp.name = fn;
            Debug.Log("背景ファイル:" + sp.name);
            Scenery.GetComponent<SpriteRenderer>().sprite = sp;
            Debug.Log("天候：" + UserDataSet.geographDataSet[UserDataSet.Save.gameData.battleData.battleField].image[1]);
            // image[1] of the current battlefield's geography entry is a ';'-separated list of
            // weather names, and each entry is equally likely, so listing a name twice doubles its
            // chance.
            weatherList = UserDataSet.geographDataSet[UserDataSet.Save.gameData.battleData.battleField].image[1].Split(";"[0]);
            // Random.Range with int arguments excludes the upper bound, so i is always a valid
            // index; for example "小雨;雪" splits into two entries and i is 0 or 1.
            int i = Random.Range(0, weatherList.Length);
            currentWeather = weatherList[i];
            Debug.Log("天候：(総数：" + weatherList.Length + "/番号：" + i + ")　決定[" + weatherList[i] + "]");
            SetStageWeather(currentWeather);
        }
        /// <summary>
        /// 各ステージに応じたBGM（音楽）を再生する
        /// </summary>
        public void MusicPlay(AudioClip ac)
        {
            // A null clip returns without touching the current BGM.
            if (ac.IsNull())
            {
                //イベントで戦闘を行うなどの特別処理
                return;
            }
            Debug.Log("音楽ファイル:" + ac.name);
            SoundManager5.Instance.PlayBgm(ac, false);
        }

        /// <summary>
        /// 背景を移動させる
        /// </summary>
        public void StageMove(string mode)
        {
            // Only the exact string "out" moves the backdrop up to world Y 120; any other value
            // returns it to Y 0, both over 0.75 seconds.
            if (mode == "out")
            {
                Scenery.transform.DOMoveY(120.0f, 0.75f)
                .OnComplete(() =>
                {
                    // isMove turns false only when the tween completes, so a tween killed early
                    // leaves it as it was.
                    isMove = false;
                });
            }
            else
            {
                Scenery.transform.DOMoveY(0.0f, 0.75f)
                .OnComplete(() =>
                {
                    isMove = false;
                });
            }
        }

        /// <summary>
        /// 強度によって天候変化する
        /// </summary>
        public void StageWeatherControl()
        {
            //強度によって変化させる天候を決定する
            string[] wlist;
            // Each rain or snow weather can step one level lighter, stay, or step one level
            // heavier with equal chance; the heaviest levels (嵐, 吹雪) can only stay or step down,
            // and the lightest can fall back to 晴れ.
            int wNumber = 0;
            //雨系
            switch (currentWeather)
            {
                case "小雨":
                    wlist = new string[] { "晴れ", "小雨", "雨" };
                    break;
                case "雨":
                    wlist = new string[] { "小雨", "雨", "大雨" };
                    break;
                case "大雨":
                    wlist = new string[] { "雨", "大雨", "嵐" };
                    break;
                case "嵐":
                    // Two candidates, so 嵐 stays or drops to 大雨 at 50% each.
                    wlist = new string[] { "大雨", "嵐" };
                    break;
                case "小雪":
                    wlist = new string[] { "晴れ", "小雪", "雪" };
                    break;
                case "雪":
                    wlist = new string[] { "小雪", "雪", "大雪" };
                    break;
                case "大雪":
                    wlist = new string[] { "雪", "大雪", "吹雪" };
                    break;
                case "吹雪":
                    wlist = new string[] { "大雪", "吹雪" };
                    break;
                // Reached for 晴れ and any name not matched above; the lightest rain or snow is only
                // offered if the stage's own list contains that family.
                default:
                    bool isRain = false;
                    bool isSnow = false;

                    Debug.Log("天候： リスト：" + string.Join("/", System.Array.ConvertAll(weatherList, a => a.ToString())));

                    // Example: a list of 晴れ and 大雪 finds snow but no rain, so l becomes 晴れ and 小雪
                    // and each is picked with chance 1/2.
                    List<string> l = new List<string> { "晴れ" };

                    //天候チェック：雨
                    if (!isRain) isRain = System.Array.IndexOf(weatherList, "小雨") > -1;
                    if (!isRain) isRain = System.Array.IndexOf(weatherList, "雨") > -1;
                    if (!isRain) isRain = System.Array.IndexOf(weatherList, "大雨") > -1;
                    if (!isRain) isRain = System.Array.IndexOf(weatherList, "嵐") > -1;
                    // Same test for the four snow names; a stage listing both families gives three
                    // candidates, each with chance 1/3.
                    if (!isSnow) isSnow = System.Array.IndexOf(weatherList, "小雪") > -1;
                    if (!isSnow) isSnow = System.Array.IndexOf(weatherList, "雪") > -1;
                    if (!isSnow) isSnow = System.Array.IndexOf(weatherList, "大雪") > -1;
                    if (!isSnow) isSnow = System.Array.IndexOf(weatherList, "吹雪") > -1;

                    Debug.Log("天候：(雨：" + isRain + " 雪：" + isSnow + ")");

                    if (isRain) l.Add("小雨");
                    if (isSnow) l.Add("小雪");

                    wlist = l.ToArray();
                    break;
            }
            // wlist always has at least one entry (晴れ in the default branch), so the index is
            // valid.
            wNumber = Random.Range(0, wlist.Length);
            SetStageWeather(wlist[wNumber]);
        }

        /// <summary>
        /// 天候を設定する。
        /// </summary>
        public void SetStageWeather(string weather)
        {
            // The log can show old and new names because currentWeather is only replaced at the
            // end.
            Debug.Log("天候：(現在："+ currentWeather+" 変更："+ weather + ")");
            // Each case turns on its own effect and overwrites that effect's parameters; only the
            // default case, taken for 晴れ and any unknown name, turns all three filters off.
            switch (weather)
            {
                // The four rain cases differ only in their values: Fade, Intensity, Size, Speed,
                // Distortion and DropOnOff grow or stay level from 小雨 to 嵐, and only 嵐 sets
                // StormFlashOnOff to 1.
                case "小雨":
                    Debug.Log("天候：[小雨]＋＋");
                    if(!rainEffect.IsNull())rainEffect.enabled = true;
                    rainEffect.Fade = 0.5f;
                    rainEffect.Intensity = 0.5f;
                    rainEffect.DirectionX = 0.0f;
                    rainEffect.Size = 1f;
                    rainEffect.Speed = 0.2f;
                    rainEffect.Distortion = 0.0f;
                    rainEffect.StormFlashOnOff = 0f;
                    rainEffect.DropOnOff = 0.2f;
                    break;
                case "雨":
                    Debug.Log("天候：[雨]＋＋");
                    if (!rainEffect.IsNull()) rainEffect.enabled = true;
                    rainEffect.Fade = 0.8f;
                    rainEffect.Intensity = 0.6f;
                    rainEffect.DirectionX = 0.05f;
                    rainEffect.Size = 1.5f;
                    rainEffect.Speed = 0.33f;
                    rainEffect.Distortion = 0.02f;
                    rainEffect.StormFlashOnOff = 0f;
                    rainEffect.DropOnOff = 0.5f;
                    break;
                case "大雨":
                    Debug.Log("天候：[大雨]＋＋");
                    if (!rainEffect.IsNull()) rainEffect.enabled = true;
                    rainEffect.Fade = 0.9f;
                    rainEffect.Intensity = 0.8f;
                    rainEffect.DirectionX = 0.25f;
                    rainEffect.Size = 1.5f;
                    rainEffect.Speed = 0.4f;
                    rainEffect.Distortion = 0.03f;
                    rainEffect.StormFlashOnOff = 0f;
                    rainEffect.DropOnOff = 0.8f;
                    break;
                case "嵐":
                    Debug.Log("天候：[嵐]＋＋");
                    if (!rainEffect.IsNull()) rainEffect.enabled = true;
                    rainEffect.Fade = 1f;
                    rainEffect.Intensity = 1f;
                    rainEffect.DirectionX = 0.25f;
                    rainEffect.Size = 2f;
                    rainEffect.Speed = 0.5f;
                    rainEffect.Distortion = 0.035f;
                    rainEffect.StormFlashOnOff = 1f;
                    rainEffect.DropOnOff = 1f;
                    break;
                // The snow cases keep _Visualize, _FixDistance, Snow_Near and Snow_Far fixed and
                // vary Fade, Intensity, Size, Speed and SnowWithoutObject.
                case "小雪":
                    Debug.Log("天候：[小雪]＋＋");
                    if (!snowEffect.IsNull()) snowEffect.enabled = true;
                    snowEffect._Visualize = false;
                    snowEffect._FixDistance = 5f;
                    snowEffect.Snow_Near = 0.08f;
                    snowEffect.Snow_Far = 0.55f;
                    snowEffect.Fade = 1f;
                    snowEffect.Intensity = 0.5f;
                    snowEffect.Size = 1.5f;
                    snowEffect.Speed = 0.125f;
                    snowEffect.SnowWithoutObject = 0.5f;
                    break;
                case "雪":
                    Debug.Log("天候：[雪]＋＋");
                    if (!snowEffect.IsNull()) snowEffect.enabled = true;
                    snowEffect._Visualize = false;
                    snowEffect._FixDistance = 5f;
                    snowEffect.Snow_Near = 0.08f;
                    snowEffect.Snow_Far = 0.55f;
                    snowEffect.Fade = 0.8f;
                    snowEffect.Intensity = 0.5f;
                    snowEffect.Size = 1.25f;
                    snowEffect.Speed = 0.25f;
                    snowEffect.SnowWithoutObject = 0.8f;
                    break;
                case "大雪":
                    Debug.Log("天候：[大雪]＋＋");
                    if (!snowEffect.IsNull()) snowEffect.enabled = true;
                    // Turning the blizzard filter off here means stepping down from 吹雪 swaps back
                    // to the snow filter.
                    blizzardEffect.enabled = false;
                    snowEffect._Visualize = false;
                    snowEffect._FixDistance = 5f;
                    snowEffect.Snow_Near = 0.08f;
                    snowEffect.Snow_Far = 0.55f;
                    snowEffect.Fade = 1f;
                    snowEffect.Intensity = 1f;
                    snowEffect.Size = 1.5f;
                    snowEffect.Speed = 0.4f;
                    snowEffect.SnowWithoutObject = 1f;
                    break;
                case "吹雪":
                    Debug.Log("天候：[吹雪]＋＋");
                    if (!snowEffect.IsNull()) blizzardEffect.enabled = true;
                    // The blizzard replaces the snow filter rather than stacking on it.
                    snowEffect.enabled = false;
                    blizzardEffect._Speed = 1.5f;
                    blizzardEffect._Size = 0.75f;
                    blizzardEffect._Fade = 0.9f;
                    break;
                default:
                    Debug.Log("天候：[晴れ]＋＋");
                    snowEffect.enabled = false;
                    rainEffect.enabled = false;
                    blizzardEffect.enabled = false;
                    break;
            }
            // Recorded even for unknown names, which StageWeatherControl then treats like 晴れ.
            currentWeather = weather;
        }
    }
}
