/*
 * A Unity UI button with an enabled flag that greys it out, a selection callback and a submit
 * callback. The submit callback can come from keyboard or controller submit, a pointer press, or a
 * manual VirtualSubmit call. Init must run before SetEnabled, because SetEnabled writes to the
 * Image that Init caches.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI_Button : Button
{
    [System.NonSerialized]
    public bool bEnabled = true;
    public delegate void SelectedDelegate(bool _selected);
    /// <summary>
    /// Starts as an empty delegate, so OnSelect and OnDeselect can invoke it without a null check.
    /// Callers attach with +=.
    /// </summary>
    public SelectedDelegate SelectedEvent = delegate (bool a) { };
    public delegate void SubmitDelegate();
    /// <summary>
    /// Has no default, so every raise is null-checked. It fires only while bEnabled is true,
    /// whereas the base Button's onClick is not gated by bEnabled.
    /// </summary>
    public SubmitDelegate SubmitEvent;

    private Image bImage;

    public void Init()
    {
        bImage = GetComponent<Image>();
    }

    public void SetEnabled(bool _enabled)
    {
        if (_enabled)
        {
            bEnabled = true;
            bImage.color = Color.white;
        }
        else
        {
            bEnabled = false;
            // Disabled tint: an opaque light grey that the Image multiplies into its sprite.
            bImage.color = new Color(0.65f, 0.65f, 0.65f, 1f);
        }
    }

    // abstractions
    public override void OnSelect(BaseEventData eventData)
    {
        base.OnSelect(eventData);
        this.SelectedEvent(true);
    }

    public override void OnDeselect(BaseEventData eventData)
    {
        base.OnDeselect(eventData);
        this.SelectedEvent(false);
    }

    public override void OnSubmit(BaseEventData eventData)
    {
        base.OnSubmit(eventData);

        if (bEnabled && this.SubmitEvent != null)
        {
            this.SubmitEvent();
        }
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);

        // SubmitEvent fires on pointer press, not on release. The base class still raises onClick
        // separately when the click completes.
        if (bEnabled && this.SubmitEvent != null)
        {
            this.SubmitEvent();
        }
    }

    // for virtual keyboard input (eg. joystick "A" not picked up by EventSystem OnSubmit)
    public void VirtualSubmit()
    {
        // Same gating as OnSubmit, but without a base call, so no onClick is raised.
        if (bEnabled && this.SubmitEvent != null)
        {
            this.SubmitEvent();
        }
    }
}
