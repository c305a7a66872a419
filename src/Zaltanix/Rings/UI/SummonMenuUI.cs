/*
 * Summon menu that spends gacha resources and shows the prize. Refresh fills the resource,
 * portrait and summon widgets; a widget click must pass CanUseRune, and then DoUseRune launches a
 * server spin call while the Summon_Build particles play. On success the prizes wait until the
 * particles reach the invoke point, and then the last character prize is spawned on the invocation
 * placeholder. When the finish particles end, OnInvocationCallFinishParticles opens the character
 * menu or a fragment popup. waitingForInvocation blocks new spins and going back for the whole
 * sequence, and allowHidePortraitCamera decides whether FreeResources tears the scene down.
 */
using System.Collections;
using System.Collections.Generic;
using zaltanix.buildings;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver.calls.gachas;
using zaltanix.coreserver.gachas;
using Zaltanix.Core.Game.AssetsProviders;
using UnityEngine;
using UnityEngine.UI;
using System;
using Zaltanix.Core.Game.AssetsProviders;
using zaltanix.coreserver.calls;
using Zaltanix.Messaging;
using Zaltanix.Rings.Battle;
using Zaltanix.Rings.Camera;
using Zaltanix.Rings.Config;
using Zaltanix.Rings.RingsCharacter;
using Zaltanix.Rings.UI;
using Zaltanix.Rings.Utils;
using Zenject;

namespace Zaltanix.Rings.UI
{
	public class SummonMenuUI : BaseMenuUI
	{
		#region Zenject installers

		[Inject] public IAssetProvider _assetProvider { get; private set; }

		[Inject] public IGameStaticModel _gameStaticModel { get; private set; }

		[Inject] public UserController _userController { get; private set; }

		/// <summary>
		/// Casts the model injected with id localplayer; a model of another concrete type makes the
		/// cast throw InvalidCastException.
		/// </summary>
		public GameDynamicModel<zaltanix.corebase.PlayerDynamicModel, Zaltanix.Rings.RingsCharacter.RingsCharacterDynamicModel, Zaltanix.Rings.Items.RingsItemDynamicModel, zaltanix.buildings.BuildingDynamicModel, zaltanix.corebase.InventoryDynamicModel, Zaltanix.Core.Game.Base.Model.Progress.ProgressDynamicModel> _gameDynamicModel
		{
			get { return (zaltanix.corebase.GameDynamicModel<zaltanix.corebase.PlayerDynamicModel, Zaltanix.Rings.RingsCharacter.RingsCharacterDynamicModel, Zaltanix.Rings.Items.RingsItemDynamicModel, zaltanix.buildings.BuildingDynamicModel, zaltanix.corebase.InventoryDynamicModel, Zaltanix.Core.Game.Base.Model.Progress.ProgressDynamicModel>)_iGameDynamicModel; }
		}

		[Inject] private CallFactory _callFactory;
		[Inject(Id = "localplayer")] private zaltanix.corebase.IGameDynamicModel _iGameDynamicModel;
		[Inject] private BuildingConstructorManager buildingConstructorManager;
		[Inject] private IMessageBus bus;


		#endregion

		public AllResourcesWidget allResourcesWidget;
		public PortraitWidget portrait;
		public List<SummonWidget> summonWidgets;
		/// <summary>
		/// Character template id of the last prize, empty until WaitingForParticles sets it;
		/// OnInvocationCallFinishParticles reads it.
		/// </summary>
		private string invokedTemplateId = string.Empty;
		private GameObject invokedCharacter;
		/// <summary>
		/// Cleared by OnParticlesReachInvokePoint or by a failed call; WaitingForParticles polls
		/// it.
		/// </summary>
		private bool waitingForParticles;
		/// <summary>
		/// Set while a spin is in flight; while it is true, CanUseRune refuses and GoBackMenu does
		/// nothing.
		/// </summary>
		private bool waitingForInvocation;
		/// <summary>
		/// False once the character menu has been opened, so FreeResources keeps the portrait
		/// camera and spawned model for it; Initialize sets it back to true.
		/// </summary>
		private bool allowHidePortraitCamera = true;
		private bool invokedCharacterIsFragment;

		public override void Initialize()
		{
			allowHidePortraitCamera = true;

			base.Initialize();
			Refresh();
		}

		public void OnMenuOpened()
		{
			this.bus.Notify<InvokationEventMenuOpen>(default(InvokationEventMenuOpen));
		}

		private void Refresh()
		{
			DoResourcesWidget();
			DoPortraitWidget();
			DoSummonWidget();
		}

		private void DoResourcesWidget()
		{
			AllResourcesWidgetData allResourcesWidgetData = WidgetHelpers.AllResourcesWidgetHelper.GetData(_userController, _assetProvider, _gameStaticModel, _userController);
			this.allResourcesWidget.Initialize(allResourcesWidgetData);
			this.allResourcesWidget.Enable();
		}

		private void DoPortraitWidget()
		{
			PortraitWidgetData portraitWidgetData = WidgetHelpers.PortraitWidgetHelper.GetData(_assetProvider, _gameDynamicModel.main_player, _userController);
			this.portrait.Initialize(portraitWidgetData);
			this.portrait.Enable();
		}

		private void DoSummonWidget()
		{
			// Spin ids fill widgets in static model order. TEST_ ids are skipped, ids past the
			// widget count get no widget, and the loop after disables unused widgets; with five
			// widgets and three usable spins, widgets 3 and 4 are disabled.
			int widgetIndex = 0;
			foreach(string spinId in _gameStaticModel.GachaSpins)
			{
				if(spinId.StartsWith("TEST_"))
				{
					continue;
				}

				GachaSpinStaticModel variant = _gameStaticModel.GetGachaSpin(spinId);
				if(widgetIndex < summonWidgets.Count)
				{
					Sprite resourceIcon = WidgetHelpers.GetCraftingIcon(variant.resource, _assetProvider);
					Sprite backgroundIcon = GetBackgroundSprite(variant.resource);
					// The amount is the player's current balance of the spin's resource.
					summonWidgets[widgetIndex].Initialize(new SummonWidgetData(variant, resourceIcon, backgroundIcon, GetAmount(variant), OnWidgetClick));
					summonWidgets[widgetIndex].Enable();
					widgetIndex++;
				}
			}

			for(int idx = widgetIndex; idx < summonWidgets.Count; idx++)
			{
				summonWidgets[idx].Disable();
			}
		}

		private void OnWidgetClick(string _id)
		{
			if(CanUseRune(_id))
			{
				DoUseRune(_id);
			}
		}

		private int GetAmount(GachaSpinStaticModel _model)
		{
			return _userController.GetResourceAmount(_model.resource);
		}

		private Sprite GetBackgroundSprite(string _resourceID)
		{
			string iconBackground = GetIconBackground(_resourceID);
			return _assetProvider.ProvideResourceByName<Sprite>(iconBackground);
		}

		/// <summary>
		/// For example, resource id rune gives BACKGROUND_RUNE.
		/// </summary>
		private string GetIconBackground(string _resourceID)
		{
			return "BACKGROUND_" + _resourceID.ToString().ToUpper();
		}

		protected override void BlockingMenu()
		{
		}

		protected override void UnBlockingMenu()
		{
		}

		public override void GoBackMenu()
		{
			if(waitingForInvocation)
			{
				return;
			}

			base.GoBackMenu();
		}

		/// <summary>
		/// Allowed only when no spin is in flight, the spin id exists and the balance reaches its
		/// cost; for example, 10 held against an amount of 10 passes.
		/// </summary>
		private bool CanUseRune(string _id)
		{
			if(waitingForInvocation)
			{
				return false;
			}

			GachaSpinStaticModel variant = _gameStaticModel.GetGachaSpin(_id);
			if(variant == null)
			{
				return false;
			}
			int quantity = GetAmount(variant);

			return quantity >= variant.amount;
		}
		
		/// <summary>
		/// Polls every 0.15 s until a Summon_Build object exists, then retries the spin.
		/// </summary>
		private IEnumerator WaitForInvocationBuilding(string _id)
		{
			while(GameObject.Find("Summon_Build") == null)
			{
				yield return new WaitForSeconds(0.15f);
			}

			DoUseRune(_id);
		}

		private void DoUseRune(string _id)
		{
			// Without the Summon_Build particles the spin waits; the string overloads let
			// StopCoroutine cancel an earlier poller so only one runs.
			if(GameObject.Find("Summon_Build") == null)
			{
				StopCoroutine("WaitForInvocationBuilding");
				StartCoroutine("WaitForInvocationBuilding", _id);

				return;
			}

			// Prizes spawn under the INVOCATION placeholder, or under this menu's object when no
			// placeholder has that template id.
			GameObject invocationPosition = gameObject;
			for(int i = 0; i < this.buildingConstructorManager.placeholders.Count; i++)
			{
				if(this.buildingConstructorManager.placeholders[i].GetBuildingTemplateId() == "INVOCATION")
				{
					invocationPosition = this.buildingConstructorManager.placeholders[i].gameObject;
					break;
				}
			}

			GachaSpinStaticModel variant = _gameStaticModel.GetGachaSpin(_id);
			if(variant == null)
			{
				return;
			}

			// The server call gets the spin id in upper case.
			string spinName = variant.id.ToUpper();
			CallSpinLaunch callSpinLaunch = _callFactory.Create<CallSpinLaunch>();
			callSpinLaunch.spin = spinName;

			ParticlesEvents invocationParticles = GameObject.Find("Summon_Build").GetComponent<ParticlesEvents>();
			waitingForParticles = true;
			// Passes OnParticlesReachInvokePoint and OnInvocationCallFinishParticles as the
			// particle callbacks, in that order.
			invocationParticles.StartParticles(OnParticlesReachInvokePoint, OnInvocationCallFinishParticles);

			// Blocks further clicks and back navigation until OnInvocationCallFinishParticles or
			// the failure callback clears it.
			waitingForInvocation = true;
			invokedTemplateId = string.Empty;

			// Removes the model from the previous spin before a new one can be spawned.
			if(invokedCharacter != null)
			{
				Destroy(invokedCharacter);
			}

			callSpinLaunch.Call(call =>
			{
				// On success, the loop particles stop and the prizes are held in a coroutine until
				// waitingForParticles clears.
				invocationParticles.StopLoopParticles();
				StartCoroutine(WaitingForParticles(callSpinLaunch.prizes, invocationPosition.transform));
			}, call =>
			{
				// On failure, clearing both flags lets the player spin or leave again.
				invocationParticles.ForceFinish();
				waitingForParticles = false;
				waitingForInvocation = false;
			});
		}

		private void OnParticlesReachInvokePoint()
		{
			waitingForParticles = false;
		}

		private IEnumerator WaitingForParticles(GachaPrizesModel[] prizes, Transform invocationPosition)
		{
			while(waitingForParticles)
			{
				yield return new WaitForEndOfFrame();
			}

			// Every character prize spawns a view that replaces the one before, so only the last
			// one stays, tracked in invokedCharacter and invokedTemplateId.
			for(int i = 0; i < prizes.Length; i++)
			{
				GachaPrizesModel invokePrize = prizes[i];
				if(invokePrize.Type == GachaType.CHARACTERS || invokePrize.Type == GachaType.FRAGMENTS)
				{
					string invokedTemplateId = invokePrize.json;

					// Stripping fragment_ turns a fragment prize id into its character template
					// id, e.g. fragment_abc becomes abc.
					if(invokePrize.Type == GachaType.FRAGMENTS)
					{
						invokedTemplateId = invokedTemplateId.Replace("fragment_", string.Empty);
						this.invokedCharacterIsFragment = true;
					}
					else
					{
						this.invokedCharacterIsFragment = false;
					}

					this.invokedTemplateId = invokedTemplateId;
					if(this.invokedCharacter != null)
					{
						Destroy(this.invokedCharacter);
					}
					RingsBattleCharacterView invokedCharacter = _assetProvider.ProvideResourceByName<RingsBattleCharacterView>(invokedTemplateId);
					invokedCharacter = UnityEngine.Object.Instantiate(invokedCharacter);

					invokedCharacter.transform.SetParent(invocationPosition.transform, false);
					// Fixed pose: 1.25 times scale, 0.15 above the placeholder origin, no
					// rotation.
					invokedCharacter.transform.localScale = new Vector3(1.25f, 1.25f, 1.25f);
					invokedCharacter.transform.localPosition = new Vector3(0, 0.15f, 0);
					invokedCharacter.transform.localRotation = Quaternion.identity;

					this.invokedCharacter = invokedCharacter.gameObject;
				}
			}

			// Rebuilds the widgets so their counts reflect the spent resource.
			DoSummonWidget();
		}

		public void OnInvocationCallFinishParticles()
		{
			waitingForInvocation = false;

			// Only a template id that resolves to a character leads to the popup or the menu, and
			// to the InvokationEvent.
			RingsCharacterStaticModel character = (RingsCharacterStaticModel)_gameStaticModel.GetCharacter(invokedTemplateId);
			if(character != null)
			{
				if(invokedCharacterIsFragment)
				{
					// A fragment prize shows a popup with the character's localized name and a
					// notification text instead of opening its menu.
					MenuProvider.EnablePopup(character.LocalizedName, LanguageWrapper.Get("NOT_HERO_ALREADY_INVOKED_MSG", LanguageSheetType.NOTIFICATIONS));
				}
				else
				{
					OneCharMenuUI oneCharMenu = MenuProvider.GetMenu<OneCharMenuUI>(TYPE_MENU.OneCharMenuUI);
					// Opens the character menu only if it is not showing already, and keeps the
					// portrait camera for it.
					if(!oneCharMenu.gameObject.activeSelf)
					{
						allowHidePortraitCamera = false;
						oneCharMenu.SetCharacterId(invokedTemplateId);
						GoNextMenu(oneCharMenu, false, false);
					}
				}

				bus.Notify<InvokationEvent>(default(InvokationEvent));
			}
		}
		
		public override void FreeResources()
		{
			base.FreeResources();
			if(allowHidePortraitCamera)
			{
				// Hides the portrait camera on the main camera and destroys the spawned model,
				// unless the character menu took them over.
				BuildingPortraitCamera buildingPortraitCamera = UnityEngine.Camera.main.GetComponent<BuildingPortraitCamera>();
				buildingPortraitCamera.HidePortraitCamera();
				if(invokedCharacter != null)
				{
					Destroy(invokedCharacter);
				}
			}
		}
	}
}
