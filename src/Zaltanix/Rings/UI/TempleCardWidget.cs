/*
 * Fills a temple card and reports its id on click: Configure stores the id and callback, sets the
 * localised name and shows the card, and OnButtonClicked passes the stored id on.
 */
using System;
using TMPro;
using UnityEngine;
using Zaltanix.Rings.Base;

namespace Zaltanix.Rings.UI
{
    /// <summary>
    /// A temple's card on the campaign map; a click opens the temple.
    /// </summary>
    public class TempleCardWidget : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI templeNameText;
        private string templeId;
        private Action<string> onClick;

        public void Configure(TempleStaticModel _temple, Action<string> _callback)
        {
            templeId = _temple.id;
            onClick = _callback;
            // The key wraps the id, so temple id t1 looks up CH_t1_NAME in the CHAPTERS sheet.
            templeNameText.text = LanguageWrapper.Get("CH_" + templeId + "_NAME", LanguageSheetType.CHAPTERS);
            gameObject.SetActive(true);
        }

        public void OnButtonClicked()
        {
            if (onClick != null)
            {
                onClick(templeId);
            }
        }
    }
}
