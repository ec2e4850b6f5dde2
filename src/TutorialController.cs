/*
 * Chooses and runs tutorial pages. On Awake it shows the first automatic page that matches the
 * player's current level in world 1 and is either not yet achieved or repeatable; it then records
 * that page as achieved and saves. PlayTutorial does the same for a page picked by id. CurrentPage
 * is the page that TutorialIsActive, Skip, Reset and the finish methods act on, and
 * IsClickAvailable gates the mouse handling of each TutorialStep.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialController : MonoBehaviour
{
    static TutorialController instance;

    [SerializeField]
    private List<TutorialPage> pages;
    [SerializeField]
    private TutorialPage currentPage;

    [Space(10)]
    [SerializeField]
    private bool isClickAvailable = true;

    public static TutorialController Instance { get => instance; set => instance = value; }
    public List<TutorialPage> Pages { get => pages; set => pages = value; }
    public TutorialPage CurrentPage { get => currentPage; set => currentPage = value; }
    public bool IsClickAvailable { get => isClickAvailable; set => isClickAvailable = value; }

    public void UnLockClick()
    {
        StartCoroutine(UnLockClick(.15f));
    }

    private IEnumerator UnLockClick(float time)
    {
        yield return new WaitForSeconds(time);
        IsClickAvailable = true;
    }


    private void Awake()
    {
        Instance = this;

        for (int i = 0; i < Pages.Count; i++)
        {
            if (Pages[i].PageLevel == PlayerController.Instance.CurrentPlayerData.CurrentLevel && PlayerController.Instance.CurrentPlayerData.CurrentWorld == 1)
            {
                // && binds tighter than ||, so this reads as (auto and not achieved) or (auto and
                // repeatable). A page that is not automatic never opens here.
                if (Pages[i].IsAuto && !PlayerController.Instance.GetTutorialStates(Pages[i].Id).Achieved || (Pages[i].IsAuto && Pages[i].IsRepeatable))
                {
                    Pages[i].gameObject.SetActive(true);
                    CurrentPage = Pages[i];

                    PlayerController.Instance.SetTutorialState(Pages[i].Id, true);
                    PlayerController.Instance.SaveData();
                    // Only one page opens per Awake: the first match in list order.
                    return;
                }
            }
        }
    }

    public void Reset()
    {
        if (CurrentPage != null)
        {
            CurrentPage.Reset();
        }
    }

    public bool TutorialIsActive()
    {
        // Any exception, such as when no page is current, counts as no active tutorial.
        try
        {
            return Instance.CurrentPage.CurrentStep < Instance.CurrentPage.PageSteps.Count;
        }
        catch
        {
            return false;
        }
    }


    public void Skip()
    {
        // Setting the step to the count makes NextStep go one past it, so the page hides every
        // step and deactivates itself. With 3 steps, CurrentStep becomes 3 and then 4.
        CurrentPage.CurrentStep = CurrentPage.PageSteps.Count;
        CurrentPage.NextStep();
    }

    public TutorialPage GetTutorialPage(int tutorialId)
    {
        foreach (TutorialPage tutorialPage in this.pages)
        {
            if (tutorialPage.Id == tutorialId)
            {
                return tutorialPage;
            }
        }

        // Returns the first page with the given id, or null after a warning when none has it.
        Debug.LogWarning(string.Format("Page wuth ID = {0} not found.", tutorialId));
        return null;
    }

    public void PlayTutorial(int tutorialId)
    {
        TutorialPage tutorialPage = this.GetTutorialPage(tutorialId);
        if (tutorialPage == null)
        {
            return;
        }

        tutorialPage.gameObject.SetActive(true);
        CurrentPage = tutorialPage;

        // A page that already ran to its end starts again at its first step.
        if (tutorialPage.CurrentStep >= tutorialPage.PageSteps.Count)
        {
            tutorialPage.Reset();
        }

        PlayerController.Instance.SetTutorialState(tutorialPage.Id, true);
        PlayerController.Instance.SaveData();
    }

    public void FinishCurrentTutorial()
    {
        // A page that is already hidden is left untouched.
        if (!this.CurrentPage.gameObject.activeSelf)
        {
            return;
        }
        this.CurrentPage.CurrentStep = this.CurrentPage.PageSteps.Count;
        this.CurrentPage.gameObject.SetActive(false);
    }

    public void FinishCurrentTutorial(int tutorialId)
    {
        // This overload finishes the current page only when its id matches.
        if (this.CurrentPage.Id == tutorialId && this.CurrentPage.gameObject.activeSelf)
        {
            this.CurrentPage.CurrentStep = this.CurrentPage.PageSteps.Count;
            this.CurrentPage.gameObject.SetActive(false);
        }
    }
}
