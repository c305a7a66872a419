/*
 * Floating text shown over a battle character for damage, healing, skills and misses. Show resets
 * the label and picks a color gradient and critical backdrop. WaitAndShow then staggers it against
 * other labels on that character, and raises and grows it while fading it out. WaitAndUnload
 * returns it to BattleCanvas once the same duration has passed.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using System.Collections;
using Zaltanix.Rings.Config;
using Zaltanix.Rings.RingsCharacter;
using UnityEngine.UI;

namespace Zaltanix.Rings.UI
{
	public class TemporaryLabel : UIWidget
	{
		[SerializeField] private TextMeshProUGUI txt;
		[SerializeField] private Image criticalBackground;
		private RectTransform UI_Element;
		/// <summary>
		/// Color saved in Awake; the fade drives the backdrop's alpha to 0, so a later critical
		/// Show restores it from here.
		/// </summary>
		private Color _criticalBackgroundColor;
		private TMP_ColorGradient _colorGradient;

		/// <summary>
		/// Seconds between consecutive labels on one character.
		/// </summary>
		private float delta = 0.6f;

		private void Awake()
		{
			UI_Element = GetComponent<RectTransform>();
			_criticalBackgroundColor = criticalBackground.color;
		}

		public void Show(int siblingIndex, GameObject go, string text, LABEL_TYPES labelType, float time = 1.5f, bool critical = false)
		{
			// The text stays empty until the stagger wait ends, so a queued label shows nothing
			// yet.
			txt.color = Color.clear;
			txt.text = string.Empty;
			UI_Element.SetSiblingIndex(siblingIndex);

			txt.colorGradientPreset = GetColorByType(labelType);
			// White restores full alpha after a previous fade to 0.
			txt.color = Color.white;

			if(critical)
			{
				criticalBackground.color = _criticalBackgroundColor;
				criticalBackground.gameObject.SetActive(true);
			}
			else
			{
				criticalBackground.gameObject.SetActive(false);
			}

			StartCoroutine(WaitAndShow(go, labelType, text, time));
		}

		/// <summary>
		/// Labels on one character are staggered 0.6 s apart through the character view's
		/// lastTemporaryLabel, which holds the next free slot. For example, if that slot is 0.4 s
		/// away, this one waits 0.4 s. Requires a RingsBattleCharacterView on go.
		/// </summary>
		private IEnumerator WaitAndShow(GameObject go, LABEL_TYPES labelType, string text, float time = 1.5f)
		{
			float waitTime = go.GetComponent<RingsBattleCharacterView>().lastTemporaryLabel - Time.time;
			if(waitTime < 0)
			{
				waitTime = 0;
			}

			// Two labels in one frame: the first waits 0 and moves the slot to now + 0.6, and the
			// second waits 0.6 and moves it to now + 1.2.
			if(go.GetComponent<RingsBattleCharacterView>().lastTemporaryLabel < Time.time)
			{
				go.GetComponent<RingsBattleCharacterView>().lastTemporaryLabel = Time.time;
			}

			go.GetComponent<RingsBattleCharacterView>().lastTemporaryLabel += delta;

			SetPositionByGameObject(go, false);
			Vector2 pos = UI_Element.anchoredPosition;
			// Starts 20 units low, then rises 50, ending 30 above where it was placed.
			pos.y -= 20;
			UI_Element.anchoredPosition = pos;

			// Completes tweens left from an earlier use of this label before new ones start.
			UI_Element.DOComplete();

			yield return new WaitForSeconds(waitTime);

			UI_Element.DOAnchorPos(new Vector2(UI_Element.anchoredPosition.x, UI_Element.anchoredPosition.y + 50), time, false).SetEase(Ease.InOutQuad);
			txt.text = text;

			Vector3 currentScale = this.transform.localScale;
			// Grows by a quarter of the current scale over the duration, e.g. from 1 to 1.25.
			UI_Element.DOBlendableScaleBy(currentScale * 0.25f, time).SetEase(Ease.InOutQuad);

			Color colorAlpha = txt.color;
			colorAlpha.a = 0f;
			txt.DOColor(colorAlpha, time).SetEase(Ease.InOutQuad);

			colorAlpha = criticalBackground.color;
			colorAlpha.a = 0f;
			criticalBackground.DOColor(colorAlpha, time).SetEase(Ease.InOutQuad);

			// Unload waits as long as the tweens run, so it fires as they end.
			StartCoroutine(WaitAndUnload(time));
		}

		private IEnumerator WaitAndUnload(float time)
		{
			yield return new WaitForSeconds(time);
			Vector3 currentScale = this.transform.localScale;
			// Undoes the growth from the scale tween so the next Show starts at scale 1.
			this.transform.localScale = Vector3.one;
			BattleCanvas._instance.Unload(this);
		}

		private TMP_ColorGradient GetColorByType(LABEL_TYPES labelType)
		{
			// Each label creates its ScriptableObject once and reuses it. Unknown types keep the
			// gradient as it is.
			if(_colorGradient == null)
			{
				_colorGradient = ScriptableObject.CreateInstance<TMP_ColorGradient>();
			}
			TMP_ColorGradient colorGradientPreset = _colorGradient;

			switch(labelType)
			{
				case LABEL_TYPES.DAMAGE:
					colorGradientPreset.topLeft = Color.yellow;
					colorGradientPreset.topRight = Color.yellow;
					colorGradientPreset.bottomLeft = Color.red;
					colorGradientPreset.bottomRight = Color.red;
					return colorGradientPreset;

				case LABEL_TYPES.HEALTH:
					colorGradientPreset.topLeft = Color.yellow;
					colorGradientPreset.topRight = Color.yellow;
					colorGradientPreset.bottomLeft = Color.green;
					colorGradientPreset.bottomRight = Color.green;
					return colorGradientPreset;

				case LABEL_TYPES.SKILL:
					colorGradientPreset.topLeft = Color.yellow;
					colorGradientPreset.topRight = Color.yellow;
					colorGradientPreset.bottomLeft = Color.white;
					colorGradientPreset.bottomRight = Color.white;
					return colorGradientPreset;

				case LABEL_TYPES.MISS:
					colorGradientPreset.topLeft = Color.yellow;
					colorGradientPreset.topRight = Color.yellow;
					colorGradientPreset.bottomLeft = Color.grey;
					colorGradientPreset.bottomRight = Color.grey;
					return colorGradientPreset;

				default:
					return colorGradientPreset;
			}
		}

		public enum LABEL_TYPES
		{
			DAMAGE,
			HEALTH,
			SKILL,
			MISS
		}
	}
}
