/*
 * Base for the UI widgets: a subclass gets its data through Initialize, draws it in Refresh, and
 * is shown or hidden through Enable and Disable. Showing and hiding go through the DoozyUI
 * UIElement on the same object when there is one, and otherwise switch the GameObject on and off.
 * InitializeWithAnimation swaps the data by hiding, waiting, reinitialising and showing again. The
 * subscription helpers attach a subclass's callbacks to the UIElement's animation events at most
 * once, until they are removed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using DoozyUI;
using Zaltanix.Core.Game.AssetsProviders;

namespace Zaltanix.Rings.UI
{
  public abstract class BaseWidget : MonoBehaviour
  {

    /// <summary>
    /// Set by Initialize and cleared by FreeResources. Each subclass reads it through a property
    /// cast to its own data type, so data of the wrong type fails with an invalid cast on first
    /// use.
    /// </summary>
    protected BaseWidgetData baseData;
    protected bool isBlocked;
    protected bool isActive;
    /// <summary>
    /// Set and cleared by DisableAndEnableWithAnim around its hide, wait and show.
    /// </summary>
    public bool inAnimation;
    [SerializeField]
    private UIElement _uiElement;
    /// <summary>
    /// Guards the subscription helpers, so listeners are added once and removed only if they were
    /// added.
    /// </summary>
    bool subscribedToUIElement = false;
    private bool _preDisableWhenHidden;

    /// <summary>
    /// Holds the callbacks last passed to SubscribeUIElementAnimations, so
    /// UnSubscribeUIElementAnimations can remove the same delegates.
    /// </summary>
    private UnityAction inStart;
    private UnityAction outStart;
    private UnityAction inFinish;
    private UnityAction outFinish;

    public UIElement uiElement
    {
      get
      {
        // Looked up lazily and cached. When the object has no UIElement, the lookup repeats on
        // each access and returns null, which sends Show and Hide to the SetActive fallback.
        if (_uiElement == null)
        {
          _uiElement = GetComponent<UIElement>();
        }
        return _uiElement;
      }
    }

    /// <summary>
    /// Refresh runs before Show, so the widget is drawn with its current data before it appears.
    /// </summary>
    public virtual void Enable()
    { 

      Refresh();
      Show();
    }
    public virtual void Disable()
    {
      Hide();
    }

    protected virtual void Show()
    {
      if (uiElement != null)
      {
        uiElement.Show(false);
      }
      else
      {
        gameObject.SetActive(true);
      }

      isActive = true;
    }
    protected virtual void Hide()
    {
      if (uiElement != null)
      {
        uiElement.Hide(false);
      }
      else
      {
        gameObject.SetActive(false);
      }

      isActive = false;
    }

    public void BlockWidget()
    {
      isBlocked = true;
      BlockingWidget();
    }

    public void UnBlockWidget()
    {
      isBlocked = false;
      UnBlockingWidget();
    }

    protected abstract void BlockingWidget();
    protected abstract void UnBlockingWidget();

   
    /// <summary>
    /// The field is assigned before the null check, so a failed call leaves the widget with no data
    /// and the exception reaches the caller.
    /// </summary>
    public virtual void Initialize(BaseWidgetData _data)
    {
      baseData = _data;

      if (baseData == null)
      {
        throw new System.Exception("Fallo al inicializar el BaseWidget");
      }
    }

    public virtual void FreeResources()
    {
      baseData = null;
    }

    public abstract void Refresh();


    /////// Extenciones para mostrar y cambio de info
    /// <summary>
    /// Without a UIElement, hiding would deactivate the object and stop the coroutine, so the new
    /// data is applied and shown at once through the SetActive fallback.
    /// </summary>
    public void InitializeWithAnimation(BaseWidgetData _data, float _time = 0.4f)
    {
      if (uiElement == null)
      {
        Initialize(_data);
        Enable();
        return;
      }
      StartCoroutine(DisableAndEnableWithAnim(_data, _time));
    }

    /// <summary>
    /// The hide animation gets _time seconds, then new data is applied and the widget is shown
    /// again. disableWhenHidden is switched off meanwhile, because a deactivated GameObject would
    /// stop this coroutine; the old value, saved by the first of overlapping calls, is restored at
    /// the end.
    /// </summary>
    IEnumerator DisableAndEnableWithAnim(BaseWidgetData dataWidget, float _time)
    {
      if (!inAnimation)
      {
        _preDisableWhenHidden = uiElement.disableWhenHidden;
      }
      inAnimation = true;
      uiElement.disableWhenHidden = false;
      Disable();
      yield return new WaitForSeconds(_time);
      Initialize(dataWidget);
      Enable();
      inAnimation = false;
      uiElement.disableWhenHidden = _preDisableWhenHidden;
    }

    /// <summary>
    /// Only the first call takes effect until UnSubscribeUIElementAnimations runs. A null action is
    /// skipped, and each non-null one also switches on the matching event flag on the UIElement,
    /// which must exist here.
    /// </summary>
    protected void SubscribeUIElementAnimations(UnityAction _inStart, UnityAction _outStart, UnityAction _inFinish, UnityAction _outFinish)
    {
     
      if (subscribedToUIElement == false)
      {
        this.inStart = _inStart;
        this.outStart = _outStart;
        this.inFinish = _inFinish;
        this.outFinish = _outFinish;

        if (inStart != null)
        {
          uiElement.useInAnimationsStartEvents = true;
          uiElement.onInAnimationsStart.AddListener(inStart);
        }

        if (outStart != null)
        {
          uiElement.useOutAnimationsStartEvents = true;
          uiElement.onOutAnimationsStart.AddListener(outStart);
        }

        if (inFinish != null)
        {
          uiElement.useInAnimationsFinishEvents = true;
          uiElement.onInAnimationsFinish.AddListener(inFinish);
        }

        if (outFinish != null)
        {
          uiElement.useOutAnimationsFinishEvents = true;
          uiElement.onOutAnimationsFinish.AddListener(outFinish);
        }

        subscribedToUIElement = true;
      }
    }

    /// <summary>
    /// Turns the matching event flags off, removes the stored delegates and clears them, so a later
    /// subscribe call can attach new ones.
    /// </summary>
    protected void UnSubscribeUIElementAnimations()
    {
      if (subscribedToUIElement)
      {
        if (inStart != null)
        {
          uiElement.useInAnimationsStartEvents = false;
          uiElement.onInAnimationsStart.RemoveListener(inStart);
        }

        if (outStart != null)
        {
          uiElement.useOutAnimationsStartEvents = false;
          uiElement.onOutAnimationsStart.RemoveListener(outStart);
        }

        if (inFinish != null)
        {
          uiElement.useInAnimationsFinishEvents = false;
          uiElement.onInAnimationsFinish.RemoveListener(inFinish);
        }

        if (outFinish != null)
        {
          uiElement.useOutAnimationsFinishEvents = false;
          uiElement.onOutAnimationsFinish.RemoveListener(outFinish);
        }

        inStart = null;
        outStart = null;
        inFinish = null;
        outFinish = null;

        subscribedToUIElement = false;
      }
    }
   
  }

  public abstract class BaseWidgetData   {
  }
}
