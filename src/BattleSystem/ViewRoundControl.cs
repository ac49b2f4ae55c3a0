/*
 * Animates a three-digit counter. Each digit object scales up to 2, swaps to the sprite for its
 * digit at the peak, then scales back to 1. The start of each digit's animation is delayed 0.1 s
 * more than the one before.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CoreSystem;

namespace BattleSystem {
    public class ViewRoundControl : MonoBehaviour {
        public List<Sprite> value;
        public List<GameObject> counter;
        public GameObject effect;

        public void viewCount(int val, int max, bool se) {
            // The value is capped at max and zero-padded; for example, val 1200 with max 999 shows
            // "999", and 7 shows "007".
            val = val > max ? max : val;
            string s = val.ToString("000");
            // All three callbacks share n. The scale-ups finish in left-to-right order because of
            // the stagger, so digit 0, then 1, then 2 gets its sprite.
            int n = 0;
            for (int i = 0; i < 3; i++) {
                DOTween.Sequence().AppendInterval(0.1f * i).Append(
                    counter[i].transform.DOScale(new Vector3(2f, 2f, 2f), 0.25f).SetEase(Ease.Linear).
                    OnComplete(() => {
                        ChangeSprite(s, n);
                        n += 1;
                    })).Append(
                    counter[i].transform.DOScale(new Vector3(1, 1, 1), 0.25f).SetEase(Ease.Linear)
                    );
            }
            if (se) {
                CoreSystem.SoundManager.SoundManager5.Instance.PlaySound("", "effectaudio/SE0589_metalic.03", 0f);
                effect.GetComponent<ParticleSystem>().Play();
            }
        }

        private void ChangeSprite(string str, int i) {
            // value is indexed by the digit 0–9, so it needs ten sprites.
            counter[i].GetComponent<Image>().sprite = value[int.Parse(str[i].ToString())];
        }
    }
}
