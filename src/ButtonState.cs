/*
 * Switches a button's Image between normal, hover, pressed and disabled sprites in response to
 * pointer events. Hover, pressed and disabled flags persist across events, so the sprite shown
 * after a release or a re-entry depends on what happened earlier. While the disabled flag is set,
 * every pointer handler does nothing, and only Enabled clears it along with the other flags.
 * Pulsate is a separate coroutine that scales the object up and down until it is stopped.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonState : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] private Image buttonImage = null;
    [SerializeField] private Button currentButton = null;

    [Header("Sprites")]
    [SerializeField] private Sprite normal = null;
    [SerializeField] private Sprite hover = null;
    [SerializeField] private Sprite pressed = null;
    [SerializeField] private Sprite disable = null;

    [HideInInspector] private bool onNormal;
    [HideInInspector] private bool onHover;
    [HideInInspector] private bool onPressed;
    [HideInInspector] private bool onDisabled;

    public Image ButtonImage { get => buttonImage; set => buttonImage = value; }
    public Button CurrentButton { get => currentButton; set => currentButton = value; }

    public Sprite Normal { get => normal; set => normal = value; }
    public Sprite Hover { get => hover; set => hover = value; }
    public Sprite Pressed { get => pressed; set => pressed = value; }
    public Sprite Disable { get => disable; set => disable = value; }

    public bool OnNormal { get => onNormal; set => onNormal = value; }
    public bool OnHover { get => onHover; set => onHover = value; }
    public bool OnPressed { get => onPressed; set => onPressed = value; }
    public bool OnDisabled { get => onDisabled; set => onDisabled = value; }

    /// <summary>
    /// Missing Image or Button references are taken from components on the same GameObject, because
    /// OnEnable and the handlers use ButtonImage directly.
    /// </summary>
    private void Awake()
    {
        if (ButtonImage == null)
            ButtonImage = GetComponent<Image>();

        if (CurrentButton == null)
            CurrentButton = GetComponent<Button>();
    }

    /// <summary>
    /// Each time the object is enabled the sprite is normal, or disabled for a disabled button, and
    /// hover is cleared; the pressed flag keeps its value.
    /// </summary>
    private void OnEnable()
    {
        ButtonImage.sprite = OnDisabled ? Disable : Normal;
        OnHover = false;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!OnDisabled)
        {
            ButtonImage.sprite = Pressed;
            OnPressed = true;
            AudioController.PlaySound(AudioKey.Click);
        }
    }

    /// <summary>
    /// A release while OnHover is set shows hover, and otherwise normal; in both cases the pressed
    /// flag is cleared.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        if (!OnDisabled)
        {
            if (OnHover)
                ButtonImage.sprite = Hover;
            else
                ButtonImage.sprite = Normal;
            OnPressed = false;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!OnDisabled)
        {
            // If a press leaves the button and comes back, the pressed sprite returns instead of
            // hover.
            if (OnPressed)
                ButtonImage.sprite = Pressed;
            else
                ButtonImage.sprite = Hover;
            OnHover = true;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (!OnDisabled)
        {
            // Leaving shows normal even in the middle of a press; OnPressed stays true, so
            // re-entering restores the pressed sprite.
            ButtonImage.sprite = Normal;
            OnHover = false;
        }
    }

    public void Enabled()
    {
        OnPressed = false;
        OnHover = false;
        OnDisabled = false;

        if (ButtonImage != null)
            ButtonImage.sprite = normal;

        if (CurrentButton != null)
            CurrentButton.interactable = true;
    }

    /// <summary>
    /// Hover and pressed flags keep their values here; only Enabled clears them.
    /// </summary>
    public void Disabled()
    {
        ButtonImage.sprite = Disable;
        OnDisabled = true;

        if (CurrentButton != null)
            CurrentButton.interactable = false;
    }

    /// <summary>
    /// Loops forever, so it runs until the coroutine is stopped or the object is deactivated, and
    /// the scale is not reset when that happens. The step is applied per frame, so the speed
    /// follows the frame rate.
    /// </summary>
    public IEnumerator Pulsate()
    {
        bool growing = true;

        while (true)
        {
            if (growing)
            {
                // MoveTowards moves at most 0.01 along the whole 3D vector, so each axis changes
                // by about 0.0058 per frame. The distance from 1 to 1.1 on all three axes is about
                // 0.173, which takes 18 frames each way. The last step lands exactly on the
                // target, so the equality test ends that phase.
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
