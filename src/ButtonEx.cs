/*
 * Makes a Unity button fire on hover: entering the pointer invokes onClick when interactable,
 * while submit and click events are ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonEx : Button
{
    public override void OnPointerEnter(PointerEventData eventData)
    {
        if (interactable)
        {
            onClick.Invoke();
            base.OnPointerDown(eventData);
        }
    }

    public override void OnSubmit(BaseEventData eventData)
    {

    }

    public override void OnPointerClick(PointerEventData eventData)
    {

    }

}
