/*
 * Does the same sprite switching as a single-image button, but for a list of DataButtonState
 * entries, so one button can change several images at once. Every pointer event or state change
 * applies the same sprite state to each entry in list order. Hover, pressed and disabled flags
 * persist between events and decide which state a release or a re-entry shows. While the disabled
 * flag is set, the pointer handlers do nothing until Enabled clears it. Pulsate scales the whole
 * object up and down until it is stopped.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MultipleButtonState : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] private Button button = null;

    [Space]
    [SerializeField] private List<DataButtonState> dataButttonsState = null;

    [Space]
    [HideInInspector] private bool onNormal;
    [HideInInspector] private bool onHover;
    [HideInInspector] private bool onPressed;
    [HideInInspector] private bool onDisabled;

    public Button Button { get => button; set => button = value; }
    public List<DataButtonState> DataButttonsState { get => dataButttonsState; set => dataButttonsState = value; }
    public bool OnNormal { get => onNormal; set => onNormal = value; }
    public bool OnHover { get => onHover; set => onHover = value; }
    public bool OnPressed { get => onPressed; set => onPressed = value; }
    public bool OnDisabled { get => onDisabled; set => onDisabled = value; }

    /// <summary>
    /// Only the Button is filled from this GameObject when missing; the DataButtonState list must
    /// be assigned in the Inspector, since every method loops over it.
    /// </summary>
    private void Awake()
    {
        if (Button == null)
            Button = GetComponent<Button>();
    }

    /// <summary>
    /// Each enable resets every image to normal, or to disabled for a disabled button, and clears
    /// hover; pressed is kept.
    /// </summary>
    private void OnEnable()
    {
        for (int i = 0; i < DataButttonsState.Count; i++)
            if (OnDisabled)
                DataButttonsState[i].SetDisableState();
            else
                DataButttonsState[i].SetNormalState();

        OnHover = false;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!OnDisabled)
        {
            for (int i = 0; i < DataButttonsState.Count; i++)
                DataButttonsState[i].SetPressedState();

            OnPressed = true;
            AudioController.PlaySound(AudioKey.Click);
        }
    }

    /// <summary>
    /// A release while OnHover is set puts every image in hover, and otherwise in normal; in both
    /// cases OnPressed is cleared.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        if (!OnDisabled)
        {
            if (OnHover)
            {
                for (int i = 0; i < DataButttonsState.Count; i++)
                    DataButttonsState[i].SetHoverState();
            }
            else
            {
                for (int i = 0; i < DataButttonsState.Count; i++)
                    DataButttonsState[i].SetNormalState();
            }
            OnPressed = false;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!OnDisabled)
        {
            // A press that left the button and came back shows pressed on every image instead of
            // hover.
            if (OnPressed)
            { 
                for (int i = 0; i < DataButttonsState.Count; i++)
                    DataButttonsState[i].SetPressedState();
            }
            else
            {
                for (int i = 0; i < DataButttonsState.Count; i++)
                    DataButttonsState[i].SetHoverState();
            }   
            OnHover = true;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (!OnDisabled)
        {
            // Leaving shows normal even during a press; OnPressed stays true, so re-entering
            // restores pressed.
            for (int i = 0; i < DataButttonsState.Count; i++)
                DataButttonsState[i].SetNormalState();

            OnHover = false;
        }
    }

    public void Enabled()
    {
        for (int i = 0; i < DataButttonsState.Count; i++)
            DataButttonsState[i].SetNormalState();

        OnPressed = false;
        OnHover = false;
        OnDisabled = false;

        if (Button != null)
            Button.interactable = true;
    }

    /// <summary>
    /// Hover and pressed flags are left as they are; only Enabled clears them.
    /// </summary>
    public void Disabled()
    {
        for (int i = 0; i < DataButttonsState.Count; i++)
            DataButttonsState[i].SetDisableState();

        OnDisabled = true;

        if (Button != null)
            Button.interactable = false;
    }

    /// <summary>
    /// Loops forever, so it runs until the coroutine is stopped or the object is deactivated, and
    /// the scale is not reset when that happens. The step is applied per frame, so the speed
    /// depends on the frame rate.
    /// </summary>
    public IEnumerator Pulsate()
    {
        bool growing = true;

        while (true)
        {
            if (growing)
            {
                // MoveTowards moves at most 0.01 along the 3D vector, about 0.0058 per axis per
                // frame. Covering the distance of about 0.173 between scale 1 and 1.1 takes 18
                // frames each way, and the last step lands exactly on the target, which ends that
                // phase.
                if (gameObject.transform.localScale != new Vector3(1.1f, 1.1f, 1.1f))
                    gameObject.transform.localScale = Vector3.MoveTowards(gameObject.transform.localScale, new Vector3(1.1f, 1.1f, 1.1f), 0.01f);
                else
                    growing = false;
            }
            else
            {
                if (gameObject.transform.localScale != new Vector3(1, 1, 1))
                    gameObject.transform.localScale = Vector3.MoveTowards(gameObject.transform.localScale, new Vector3(1, 1, 1), 0.01f);
                else
                    growing = true;
            }

            yield return null;
        }
    }
}
