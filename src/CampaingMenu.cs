/*
 * Drives the campaign map view. After injection, each 3D scene button is paired by index with a
 * zone key from the rings static model. Clicking one configures the level menu for that zone,
 * shows it and turns off this view's camera. The world and under-world buttons move the camera
 * between two targets. Their handlers are built once in Awake, which Unity runs before OnEnable,
 * so the same delegate instances are subscribed in OnEnable and removed in OnDisable. BackToMain
 * closes the panel, resolves the Kernel from the project container and enters the scene whose id
 * is SCENE_GAME_ID.
 */
using System.Collections.Generic;
using System;
using Zenject;
using UnityEngine;
using Zaltanix.UI.Menus;
using zaltanix.kernel;
using UnityEngine.EventSystems;
using zaltanix.corebase;
using Zaltanix.Rings.Base;

public class CampaingMenu : MonoBehaviour
{
    public Zaltanix.Rings.UI.BattleEditorMenu battleEditorMenu;
    public Zaltanix.Rings.UI.BattleCharacterSelectionMenu battleCharracterSelectionMenu;
    [Inject]
    private IGameStaticModel gameModel;

    [SerializeField]
    private new Camera camera;

    [SerializeField]
    private CameraMovement cameraMovement;

    [SerializeField]
    private Button3D[] SceneLoadButtons;

    [SerializeField]
    private DoozyUI.UIElement levelMenu;
    [SerializeField]
    private LevelMenu levelMenuScript;

    [SerializeField]
    private DoozyUI.UIElement CampaingMenuUIElement;

    public Button3D GoToWorldButton;
    public Button3D GoToUnderWorldButton;

    private Action MoveToWorld;
    private Action MoveToUnderWorld;

    private RingsGameStaticModel ringsModel;
    private const int SCENE_GAME_ID = 1;

    private void Awake()
    {
        MoveToWorld = () =>
        {
            cameraMovement.MoveTo(CameraPositionTarget.WORLD);
        };
        MoveToUnderWorld = () =>
        {
            cameraMovement.MoveTo(CameraPositionTarget.UNDER_WORLD);
        };
    }

    [Inject]
    private void OnInject()
    {
        // The cast requires the injected model to be a RingsGameStaticModel; any other type throws
        // InvalidCastException here.
        ringsModel = (RingsGameStaticModel)gameModel;
        List<string> zoneKeys = ringsModel.GetZoneModelKeys();

        int i = 0;
        // Button n gets zone key n. Buttons past the last key stay unwired; with 5 buttons and 3
        // keys, the last two get no handler.
        foreach (var button in SceneLoadButtons)
        {
            if (i >= zoneKeys.Count)
                break;

            // The key is copied into a per-iteration local so each lambda captures its own zone
            // rather than the shared counter.
            string zoneKey = zoneKeys[i];
            
            button.OnClickEvent += () => {
                ConfigureLevelMenu(zoneKey);
                levelMenu.Show();
                Hide();
            };
            i++;
        }
    }

    private void ConfigureLevelMenu(string zoneKey)
    {        
        levelMenuScript.Setup(zoneKey, battleCharracterSelectionMenu,battleEditorMenu);
    }

    public void Hide()
    {
        camera.gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        GoToWorldButton.OnClickEvent += MoveToWorld;
        GoToUnderWorldButton.OnClickEvent += MoveToUnderWorld;
    }

    private void OnDisable()
    {
        GoToWorldButton.OnClickEvent -= MoveToWorld;
        GoToUnderWorldButton.OnClickEvent -= MoveToUnderWorld;
    }

    public void OpenPanel()
    {
        camera.gameObject.SetActive(true);
    }

    public void ClosePanel()
    {
        // The camera is reset to the world target before being switched off, so reopening starts
        // from the world view.
        cameraMovement.MoveTo(CameraPositionTarget.WORLD);
        levelMenu.Hide();
        camera.gameObject.SetActive(false);
    }

    public void BackToMain()
    {
        ClosePanel();
        DiContainer Container = ProjectContext.Instance.Container;
        Kernel kernel = Container.Resolve<Kernel>();
        SceneModel newScene = kernel.settings.GetSceneById(SCENE_GAME_ID);
        kernel.EnterScene(newScene);
    }
}
