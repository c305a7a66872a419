/*
 * Popup showing a background sprite and a message; Init fills both and starts the arrow tween, and
 * Start caches the required UIElement so other code can show or hide it.
 */
using DoozyUI;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

[RequireComponent(typeof(UIElement))]
public class IntroPopup : MonoBehaviour
{
    [SerializeField]
    private Image background;
    [SerializeField]
    private TextMeshProUGUI text;
    
    public Animate arrow;


    public UIElement uiElement;
    
    void Start()
    {
        uiElement = GetComponent<UIElement>();
    }
    
    public void Init(Sprite sprite, string text)
    {
        background.sprite = sprite;
        this.text.text = text;
        arrow.StartTween();
    }

    public void SetText(string text)
    {
        this.text.text = text;
    }
}
