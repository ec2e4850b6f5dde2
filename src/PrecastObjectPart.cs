/*
 * A draggable piece of a rebuildable object. It is shown only when its unlocking world and level
 * allow it, and it is placed at FinishPosition when already fixed or at StartPosition otherwise.
 * Dragging runs through OnMouseDown, Update and OnMouseUp, and the grab offset is kept so the
 * piece does not jump to the pointer. On release, a piece within 25 units of FinishPosition snaps
 * there and is saved as fixed; otherwise it returns to its start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class PrecastObjectPart : MonoBehaviour
{
    [Space]
    [SerializeField]
    private int id;

    [Space]
    [SerializeField]
    private int worldIdToAvailable;

    [Space]
    [SerializeField]
    private int levelIdToAvailable;

    [Space]
    [SerializeField]
    private bool isFixed;

    [Space]
    [SerializeField]
    private bool isMoving;

    [Space]
    [SerializeField]
    private PrecastObject precastObject;

    [Space]
    [SerializeField]
    private List<SpriteRenderer> spriteRenderers;

    [Space]
    [SerializeField]
    private List<SpriteRenderer> masks;

    [Space]
    [SerializeField]
    private Vector3 startPosition;

    [Space]
    [SerializeField]
    private Vector3 finishPosition;

    /// <summary>
    /// This is the offset from the pointer's world point to the part's position at grab time,
    /// recomputed on each grab.
    /// </summary>
    [Space]
    [HideInInspector]
    private Vector3 offsetPosition;

    public int Id
    {
        get => id;
        set => id = value;
    }

    public int WorldIdToAvailable
    {
        get => worldIdToAvailable;
        set => worldIdToAvailable = value;
    }

    public int LevelIdToAvailable
    {
        get => levelIdToAvailable;
        set => levelIdToAvailable = value;
    }

    public bool IsFixed
    {
        get => isFixed;
        set => isFixed = value;
    }

    public bool IsMoving
    {
        get => isMoving;
        set => isMoving = value;
    }

    public PrecastObject PrecastObject
    {
        get => precastObject;
        set => precastObject = value;
    }

    public List<SpriteRenderer> SpriteRenderers
    {
        get => spriteRenderers;
        set => spriteRenderers = value;
    }

    public List<SpriteRenderer> Masks
    {
        get => masks;
        set => masks = value;
    }

    public Vector3 StartPosition
    {
        get => startPosition;
        set => startPosition = value;
    }

    public Vector3 FinishPosition
    {
        get => finishPosition;
        set => finishPosition = value;
    }

    public Vector3 OffsetPosition
    {
        get => offsetPosition;
        set => offsetPosition = value;
    }

    private void Awake()
    {
        LevelData levelData = PlayerController.Instance.GetLevelState(WorldIdToAvailable, LevelIdToAvailable);

        // Awake checks the exact unlocking level's saved state, while Initialize compares against
        // the progress bounds passed in by PrecastObject; either one can hide the part.
        if (levelData.IsOpen && levelData.StarsCount > 0)
        {
            IsFixed = PlayerController.Instance.GetPrecastObjectPartState(Id).Achieved;
            if (IsFixed)
            {
                transform.localPosition = FinishPosition;
            }
            else
            {
                transform.localPosition = StartPosition;
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void Initialize(int lastOpenWorldId, int lastOpenLevelId)
    {
        if (IsActive(lastOpenWorldId, lastOpenLevelId))
        {
            IsFixed = PlayerController.Instance.GetPrecastObjectPartState(Id).Achieved;
            if (IsFixed)
            {
                transform.localPosition = FinishPosition;
            }
            else
            {
                transform.localPosition = StartPosition;
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public bool IsActive(int lastOpenWorldId, int lastOpenLevelId)
    {
        // The level counts only within the part's own world. Example: passing world 3 and level 2
        // for a part needing world 2, level 5 gives true, because the world is later.
        return (lastOpenWorldId > WorldIdToAvailable || (lastOpenWorldId == WorldIdToAvailable && lastOpenLevelId >= LevelIdToAvailable));
    }

    private void Update()
    {
        if (IsMoving)
        {
            if (!IsFixed)
            {
                // The pointer is projected onto the parent RectTransform through Camera.main, so
                // the parent needs a RectTransform and a main camera must exist.
                RectTransformUtility.ScreenPointToWorldPointInRectangle(transform.parent.GetComponent<RectTransform>(),
                                                                        new Vector2(Input.mousePosition.x, Input.mousePosition.y),
                                                                        Camera.main, out var position);
                transform.position = position + OffsetPosition;
            }
        }
    }

    private void OnMouseDown()
    {
        if (!IsFixed)
        {
            IsMoving = true;

            // While dragging, the sprite renderers are shown and the masks are hidden; OnMouseUp
            // reverses this.
            for (int i = 0; i < SpriteRenderers.Count; i++)
            {
                SpriteRenderers[i].enabled = true;
            }

            for (int i = 0; i < Masks.Count; i++)
            {
                Masks[i].enabled = false;
            }

            RectTransformUtility.ScreenPointToWorldPointInRectangle(transform.parent.GetComponent<RectTransform>(),
                                                                    new Vector2(Input.mousePosition.x, Input.mousePosition.y),
                                                                    Camera.main, out var position);
            // Storing the offset lets Update keep the same relative grab point instead of
            // centering the part on the pointer.
            OffsetPosition = transform.position - position;
        }
    }

    private void OnMouseUp()
    {
        if (!IsFixed)
        {
            IsMoving = false;

            for (int i = 0; i < SpriteRenderers.Count; i++)
            {
                SpriteRenderers[i].enabled = false;
            }

            for (int i = 0; i < Masks.Count; i++)
            {
                Masks[i].enabled = true;
            }

            // The snap test compares local position with FinishPosition in x and y only. For
            // example, a piece released 20 units away snaps into place, while one released 30
            // units away returns to its start.
            if (Vector2.Distance(transform.localPosition, FinishPosition) <= 25f)
            {
                IsFixed = true;
                transform.localPosition = FinishPosition;
                AudioController.PlaySound(AudioKey.ColorComplete);
                // Only a successful snap is saved to the player data; the object then checks
                // whether this was its last part.
                PlayerController.Instance.SetPrecastObjectPartState(Id, true);
                PrecastObject.Check();
            }
            else
            {
                IsFixed = false;
                transform.localPosition = StartPosition;
            }
        }
    }

    [ExecuteInEditMode]
    public void SetStartPosition()
    {
        transform.localPosition = StartPosition;
    }

    /// <summary>
    /// These context menu entries move the selected part to its start or finish position for
    /// previewing in the editor.
    /// </summary>
    [ContextMenu("Set Start Position")]
    public void SetStart()
    {
        SetStartPosition();
    }

    [ExecuteInEditMode]
    public void SetFinishPosition()
    {
        transform.localPosition = FinishPosition;
    }

    [ContextMenu("Set Finish Position")]
    public void SetFinish()
    {
        SetFinishPosition();
    }
}
