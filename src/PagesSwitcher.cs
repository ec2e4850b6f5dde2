using System.Collections;
using UnityEngine;

/// <summary>
/// Slides a content transform between pages; page n sits at StartPosition plus n steps.
/// </summary>
public class PagesSwitcher : MonoBehaviour
{
    [SerializeField]
    private Transform content;
    [SerializeField]
    private Vector3 startPosition;
    [SerializeField]
    private Vector3 step;
    [SerializeField]
    private float speed = 50f;
    [SerializeField]
    private int currentPage;
    [SerializeField]
    private int maxPages;
    [SerializeField]
    private WorldBackgroundController worldBackground;

    public Transform Content { get { return content; } set { content = value; } }
    public Vector3 StartPosition { get { return startPosition; } set { startPosition = value; } }
    public Vector3 Step { get { return step; } set { step = value; } }
    public float Speed { get { return speed; } set { speed = value; } }
    public int CurrentPage { get { return currentPage; } set { currentPage = value; } }
    public int MaxPages { get { return maxPages; } set { maxPages = value; } }
    public WorldBackgroundController WorldBackground { get { return worldBackground; } set { worldBackground = value; } }

    public Vector3 PagePosition => StartPosition + Step * CurrentPage;

    /// <summary>
    /// Slides the content to the current page, one Speed step a frame; an inactive switcher puts
    /// it there at once.
    /// </summary>
    public void SetPage()
    {
        if (!gameObject.activeInHierarchy)
        {
            SetPageStatic();
            return;
        }

        StopAllCoroutines();
        StartCoroutine(MoveToPage());
        SetWorldBackground();
    }

    public void SetPageStatic()
    {
        StopAllCoroutines();
        Content.localPosition = PagePosition;
        SetWorldBackground();
    }

    /// <summary>
    /// The map's switcher shows the chosen world's background for the page; Home's have none.
    /// </summary>
    private void SetWorldBackground()
    {
        if (WorldBackground != null)
        {
            WorldBackground.SetBackground(Game.LastChoosedWorld, CurrentPage);
        }
    }

    public void NextPage()
    {
        if (CurrentPage < MaxPages - 1)
        {
            CurrentPage++;
            SetPage();
        }
    }

    public void PreviousPage()
    {
        if (CurrentPage > 0)
        {
            CurrentPage--;
            SetPage();
        }
    }

    public void LastPage()
    {
        CurrentPage = MaxPages - 1;
        SetPage();
    }

    public void ResetPage()
    {
        CurrentPage = 0;
        SetPage();
    }

    private IEnumerator MoveToPage()
    {
        while (Content.localPosition != PagePosition)
        {
            Content.localPosition = Vector3.MoveTowards(Content.localPosition, PagePosition, Speed);
            yield return null;
        }
    }
}
