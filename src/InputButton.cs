/*
 * Forwards presses on a UI Button to an InputManager: pressing down calls Hold and releasing calls
 * Input, both skipped while the button is not interactable.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InputButton : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler, IPointerUpHandler
{
    public InputManager inputManager;
    private UnityEngine.UI.Button btn;

    private void Awake()
    {
        // Expects a Button on the same GameObject; without one, the press and release handlers
        // fail on btn.
        btn = GetComponent<UnityEngine.UI.Button>();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
      
    }

    public void OnPointerExit(PointerEventData eventData)
    {
       
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        
        if (!btn.interactable)
            return;

        
        inputManager.Hold();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Checked again on release, so a button made non-interactable while held does not trigger
        // Input.
        if (!btn.interactable)
            return;

        inputManager.Input();
    }
}
