/*
 * Positions a ScrollRect's content either at once or with a short animation, clamping the offset
 * to plus or minus the content's starting x recorded in Awake. ScrollTo sets the vertical offset
 * immediately, while MoveTo animates the horizontal offset and cancels any earlier animation.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ScrollRectMover : MonoBehaviour
{
    [SerializeField] private ScrollRect scrollRect = null;
    [HideInInspector] private float scrollRectBaseLenght;
    [SerializeField] private Vector3 scrollRectBasePosition;

    public ScrollRect ScrollRect { get => scrollRect; set => scrollRect = value; }
    public float ScrollRectBaseLenght { get => scrollRectBaseLenght; set => scrollRectBaseLenght = value; }
    public Vector3 ScrollRectBasePosition { get => scrollRectBasePosition; set => scrollRectBasePosition = value; }

    void Awake()
    {
        ScrollRectBasePosition = scrollRect.content.transform.localPosition;
        // The starting x becomes the clamp limit for both axes; for example, 400 limits offsets to
        // the range -400 to 400.
        ScrollRectBaseLenght = scrollRect.content.transform.localPosition.x;
    }

    public void ScrollToBase()
    {
        ScrollRect.content.transform.localPosition = ScrollRectBasePosition;
    }

    public void ScrollTo(RectTransform targetTransform)
    {
        // The target's world position is converted into content space and its y is negated before
        // clamping; x is always set to 0.
        Vector2 targetPosition = ScrollRect.content.transform.InverseTransformPoint(targetTransform.position);
        ScrollRect.content.localPosition = new Vector2(0, Mathf.Clamp(-targetPosition.y, -ScrollRectBaseLenght, ScrollRectBaseLenght));
    }

    public void ScrollTo(Vector3 targetPosition)
    {
        ScrollRect.content.localPosition = new Vector2(0, Mathf.Clamp(targetPosition.y, -ScrollRectBaseLenght, ScrollRectBaseLenght));
    }

    public void MoveTo(RectTransform targetTransform)
    {
        StopAllCoroutines();
        StartCoroutine(MoveToTarget(ScrollRect.content.transform.InverseTransformPoint(targetTransform.position)));
    }

    public void MoveTo(Vector3 targetPosition)
    {
        StopAllCoroutines();
        StartCoroutine(MoveToTarget(targetPosition));
    }

    private IEnumerator MoveToTarget(Vector3 targetPosition)
    {
        Vector3 tempBasePosition = ScrollRect.content.localPosition;
        // Only x is animated; y and z are set to 0.
        Vector3 tempTargetPosition = new Vector2(Mathf.Clamp(targetPosition.x, -ScrollRectBaseLenght, ScrollRectBaseLenght), 0);

        float tempTime = 0;

        while(ScrollRect.content.localPosition != tempTargetPosition)
        {
            ScrollRect.content.localPosition = Vector3.Lerp(tempBasePosition, tempTargetPosition, tempTime);

            // Lerp clamps its factor to 1, and Unity's vector comparison tolerates tiny
            // differences, so the loop ends after about 0.2 seconds, or 12 frames at 60 fps.
            tempTime += Time.deltaTime * 5f;
            yield return null;
        }
    }
}
