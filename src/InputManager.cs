/*
 * Turns UI presses into static OnInput and OnHold events and gates the full-screen input receiver
 * by game state: enabled on start and unpause, disabled on game end and pause. Each menu switch
 * makes a separate blocking image a raycast target for inputBlockTime seconds, restarting rather
 * than stacking when switches come close together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MEC;

//Enter responsible for player input only
public class InputManager : MonoBehaviour
{
    public Image inputReceiver;
    private Button inputReceiverBtn;
    public Image inputBlock;

    private string blockInputsTag;
    /// <summary>
    /// Seconds the block overlay stays active, limited to 0 to 2 in the inspector.
    /// </summary>
    [Range(0,2)]
    public float inputBlockTime = 0.6f;

    public static event Action OnHold;
    public static event Action OnInput;

    void Awake()
    {
        blockInputsTag = this.GetHashCode() + "BlockInputs";
        inputReceiverBtn = inputReceiver.GetComponent<Button>();

        GameStateManager.OnSwitchMenu += BlockInputs;    //temporarily block inputs to prevent double clicks when switching menu

        GameStateManager.OnGameStart += EnableGameInputs;
        GameStateManager.OnGameRevive += ReenableGameInputs;
        GameStateManager.OnGameEnd += DisableGameInputs;
        TimePauser.OnPause += DisableGameInputs;
        TimePauser.OnUnpause += EnableGameInputs;
    }

    void OnDestroy()
    {
        GameStateManager.OnSwitchMenu -= BlockInputs;
        GameStateManager.OnGameStart -= EnableGameInputs;
        GameStateManager.OnGameRevive -= ReenableGameInputs;
        GameStateManager.OnGameEnd -= DisableGameInputs;
        TimePauser.OnPause -= DisableGameInputs;
        TimePauser.OnUnpause -= EnableGameInputs;
    }

    void BlockInputs(GameStateManager.Menu menu)
    {
        // Killing the earlier coroutine makes the block last a full inputBlockTime from the latest
        // switch.
        Timing.KillCoroutines(blockInputsTag);
        Timing.RunCoroutine(_BlockInputs(), blockInputsTag);
    }

    IEnumerator<float> _BlockInputs()
    {
        inputBlock.raycastTarget = true;
        yield return Timing.WaitForSeconds(inputBlockTime);
        inputBlock.raycastTarget = false;
    }

    void EnableGameInputs()
    {
        inputReceiverBtn.interactable = true;
        inputReceiver.raycastTarget = true;
    }

    void ReenableGameInputs()
    {
        EnableGameInputs();
        // A revive both re-enables the receiver and fires one input at once, so OnInput listeners
        // react without a new press.
        Input();
    }
    void DisableGameInputs()
    {
        inputReceiverBtn.interactable = false;
        inputReceiver.raycastTarget = false;
    }

    public void Input()
    {
        OnInput?.Invoke();
    }

    public void Hold()
    {
        OnHold?.Invoke();
    }
}
