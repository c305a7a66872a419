/*
 * Popup that asks for a nickname. Accept rejects empty input with a localized message; otherwise
 * it sends ChangeNick through the user controller. On success the popup closes and runs the
 * callback stored by Setup. Error 900 shows a message, and 901 counts as success.
 */
namespace Zaltanix.Rings.UI {
	using System;
	using zaltanix.corebase.user;
	using zaltanix.coreserver.controllers;
	using TMPro;
	using UnityEngine;
	using UnityEngine.UI;
	using Zenject;

	public class LoginPopupUI : BasePopupUI {

		[Inject]
		private ICallUserController _callUserController;

		[SerializeField]
		private TextMeshProUGUI errorLabel;
		[SerializeField]
		private TMP_InputField inputField;
		Action acceptCallback;

		public override void Initialize() {
			base.Initialize();
			errorLabel.text = string.Empty;
		}

		public void Setup(Action OnAcceptCallback) {
			acceptCallback = OnAcceptCallback;
		}

		public void OnAcceptButton() {
			string userName = inputField.text;
			if (string.IsNullOrEmpty(userName)) {
				errorLabel.text = LanguageWrapper.Get("NOT_CHANGE_NICK_EMPTY", LanguageSheetType.NOTIFICATIONS);
				return;
			}
			// The cast to the concrete controller throws if a different ICallUserController
			// implementation is injected.
			CallUserController controller = (CallUserController)_callUserController;
			controller.ChangeNick(userName, OnChangeNickOK, OnChangeNickError);
		}

		void OnChangeNickOK() {
			// Without a callback from Setup, success neither closes the popup nor notifies anyone.
			if (acceptCallback != null) {
				GoBackMenu();
				acceptCallback();
			}
		}

		/// <summary>
		/// Any code other than 900 or 901 leaves the popup open with the label unchanged.
		/// </summary>
		void OnChangeNickError(int errorNumber) {
			// 900 ya esta siendo usado

			if (errorNumber == 900) {
				errorLabel.text = LanguageWrapper.Get("NOT_CHANGE_NICK_ERROR_900", LanguageSheetType.NOTIFICATIONS);
			} else if (errorNumber == 901) {
				// 901 no es un error es que el usuario ya tenia ese nick asignado
				OnChangeNickOK();
			}
		}
	}
}
