/*
 * Holds one Image together with its normal, hover, pressed and disabled sprites; each Set method
 * assigns the matching sprite to that Image. MultipleButtonState switches many images together by
 * calling the same method on every entry. Each setter reads Image directly, so Image must be
 * assigned before any state change.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class DataButtonState
{
    [SerializeField] private Image image = null;

    [Space]
    [Header("Sprites")]
    [SerializeField] private Sprite normal = null;
    [SerializeField] private Sprite hover = null;
    [SerializeField] private Sprite pressed = null;
    [SerializeField] private Sprite disable = null;

    public Image Image { get => image; set => image = value; }
    public Sprite Normal { get => normal; set => normal = value; }
    public Sprite Hover { get => hover; set => hover = value; }
    public Sprite Pressed { get => pressed; set => pressed = value; }
    public Sprite Disable { get => disable; set => disable = value; }

    public void SetNormalState()
    {
        Image.sprite = Normal;
    }

    public void SetHoverState()
    {
        Image.sprite = Hover;
    }

    public void SetPressedState()
    {
        Image.sprite = Pressed;
    }

    public void SetDisableState()
    {
        Image.sprite = Disable;
    }
}
