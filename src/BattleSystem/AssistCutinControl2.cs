using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CoreSystem;

namespace BattleSystem {
	/// <summary>
	/// One side's cut-in (assist cut-ins at the battle's start, a unit's or a tactic's cut-in): each
	/// entry's image, text and voice in turn. isPlay holds while it plays; the battle waits on it.
	/// </summary>
	public class AssistCutinControl2 : MonoBehaviour {
		[SerializeField] BattleView view;
		public GameObject panel;
		public Image image;
		public TextMeshProUGUI text;
		[HideInInspector] public bool isPlay;

		public void Play(List<string> images, List<string> texts, List<string> voices) {
			isPlay = true;
			StartCoroutine(PlayCutin(images, texts, voices));
		}

		IEnumerator PlayCutin(List<string> images, List<string> texts, List<string> voices) {
			panel.SetActive(true);
			for( int i = 0 ; i < texts.Count ; i++ ) {
				image.sprite = AssetLoad.Load<Sprite>(images[i] ?? "");
				text.text = texts[i];
				Debug.Log("カットイン：" + texts[i]);
				if( !voices[i].IsEmpty() ) { CoreSystem.SoundManager.SoundManager5.Instance.PlaySound("", "voiceaudio/" + voices[i]); }
				yield return new WaitForSeconds(0.75f * view.xWait);
			}
			panel.SetActive(false);
			isPlay = false;
		}
	}
}
