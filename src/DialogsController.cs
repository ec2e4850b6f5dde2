/*
 * Runs dialogs as the scene's single instance. Dialog pages come from a serialized list, and one
 * page is current at a time. Initialize picks the first unplayed autoplay page for the player's
 * furthest open level and records it as shown. Pages call ShowStep to draw each step, which starts
 * a click lock and an optional auto-advance timer. Mouse clicks, the timer and NextStep advance
 * the page until it runs out of steps. Ending or skipping fires the page's end event and then the
 * shared closing event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

/// <summary>
/// This class controlls game dialogs.
/// </summary>
public class DialogsController : MonoBehaviour
{
    #region PROPERTIES
    /// <summary>
    /// Assigned in Awake, so the last instance to wake becomes the shared one.
    /// </summary>
    private static DialogsController instance;

    [SerializeField] private Animator animator;
    [SerializeField] private Image backgroundImage;
    [SerializeField] private TMP_Text dialogText;
    [SerializeField] private GameObject skipButtonObject;

    [SerializeField] private List<CharackterEmoji> characterEmoji;

    [Space]
    [SerializeField] private List<DialogPage> dialogPages;
    [HideInInspector] private DialogPage currentPage;
    [Space]
    [SerializeField] private UnityEvent closingDialogEvent;

    [Space]
    [SerializeField] private bool isClickAvailable;

    [Space]
    [SerializeField] private char currentCharacterID;

    public static DialogsController Instance { get => instance; set => instance = value; }
    public Animator Animator { get => animator; set => animator = value; }
    public Image BackgroundImage { get => backgroundImage; set => backgroundImage = value; }
    public TMP_Text DialogText { get => dialogText; set => dialogText = value; }
    public GameObject SkipButtonObject { get => skipButtonObject; set => skipButtonObject = value; }
    public List<CharackterEmoji> CharactersEmoji { get => characterEmoji; set => characterEmoji = value; }
    public List<DialogPage> DialogPages { get => dialogPages; set => dialogPages = value; }
    public DialogPage CurrentPage { get => currentPage; set => currentPage = value; }
    public UnityEvent ClosingDialogEvent { get => closingDialogEvent; set => closingDialogEvent = value; }
    public bool IsClickAvailable { get => isClickAvailable; set => isClickAvailable = value; }
    public char CurrentCharacterID { get => currentCharacterID; set => currentCharacterID = value; }
    #endregion

    #region UNITY EVENTS

    private void Awake()
    {
        Instance = this;
    }

    #endregion

    #region METHODS

    #region Public
    /// <summary>
    /// Returns true if any autoplay page tied to this level number has been shown. If looking up a
    /// page's state throws, that page is treated as not shown.
    /// </summary>
    public bool DialogIsAchieved(int levelEmerged)
    {
        for (int i = 0; i < DialogPages.Count; i++)
        {
            if (DialogPages[i].Autoplay)
            {
                try
                {
                    if (levelEmerged == DialogPages[i].LevelIdToAvailable && PlayerController.Instance.GetDialogsShowedStateWithId(DialogPages[i].Id).Achieved)
                    {
                        return true;
                    }
                }
                catch { }
            }
        }

        return false;
    }

    public void Initialize()
    {
        // Build one running level number across worlds. With 10 levels per world, world 3 and
        // level 4 give 10 × 2 + 4 = 24.
        WorldData worldData = PlayerController.Instance.GetMaxOpenWorld();
        LevelData levelData = PlayerController.Instance.GetMaxOpenLevel(worldData.Id);
        int levelEmerged = (Game.LevelsInWorldCount * (worldData.Id - 1)) + levelData.Id;

        for (int i = 0; i < DialogPages.Count; i++)
        {
            if (DialogPages[i].Autoplay)
            {
                try
                {
                    AchievedObject dialogState = PlayerController.Instance.GetDialogsShowedStateWithId(DialogPages[i].Id);

                    // Only the first unplayed autoplay page for this level is considered. If its
                    // open or passed requirement is not met, the loop breaks instead of trying
                    // later pages.
                    if (levelEmerged == DialogPages[i].LevelIdToAvailable && !dialogState.Achieved)
                    {
                        // && binds tighter than ||, so the test reads as (needs Passed and level
                        // passed) or (needs Open and level open).
                        if ((DialogPages[i].LevelToAvailableState == LevelStates.Passed && levelData.IsPassed ) || DialogPages[i].LevelToAvailableState == LevelStates.Open && levelData.IsOpen)
                        {
                            EnablePage(i);

                            // The page is marked shown only after EnablePage, and the return skips
                            // the closing event because the dialog is still running.
                            PlayerController.Instance.SetDialogsShowedStateWithId(DialogPages[i].Id, true);
                            return;
                        }
                        break;
                    }
                }
                catch { }
            }
        }

        // Fires when no page started, so listeners can go on as if a dialog had finished.
        ClosingDialogEvent.Invoke();
    }

    private void Update()
    {
        // A mouse-button release advances the dialog only while clicks are unlocked.
        if (Input.GetMouseButtonUp(0) && IsClickAvailable)
        {
            NextStep();
        }
    }

    public bool DialogIsActive()
    {
        return CurrentPage != null;
    }

    public void SkipDialog()
    {
        // Pending lock and auto-click timers are stopped first, so a late auto-click cannot
        // advance a dialog that was skipped.
        StopAllCoroutines();

        Animator.Play("Dialogs Idle");

        IsClickAvailable = false;

        if (CurrentPage != null)
        {
            // The page's end event fires only if a page was active. The closing event below always
            // fires.
            CurrentPage.EndDialogEvent.Invoke();
        }
        CurrentPage = null;
        BackgroundImage.gameObject.SetActive(false);

        ClosingDialogEvent.Invoke();
    }

    /// <summary>
    /// Any exception is swallowed, such as an index out of range or a page with no steps. The
    /// background is activated only if Initialize completes.
    /// </summary>
    public void EnablePage(int value)
    {
        try
        {
            CurrentPage = DialogPages[value];
            CurrentPage.Initialize();

            BackgroundImage.gameObject.SetActive(true);
        }
        catch { }
    }

    /// <summary>
    /// The first page with a matching key is started. If no key matches, nothing changes.
    /// </summary>
    public void EnablePage(string key)
    {
        for (int i= 0; i < DialogPages.Count; i++)
        {
            if (DialogPages[i].Key == key)
            {
                CurrentPage = DialogPages[i];
                CurrentPage.Initialize();

                BackgroundImage.gameObject.SetActive(true);
                return;
            }
        }
    }

    public void ShowStep(DialogStep step)
    {
        // Stopping all coroutines cancels the previous step's timers before this step's lock and
        // auto-click start.
        StopAllCoroutines();
        StartCoroutine(LockClick(step.LockClickTime));
        if(!step.DisableAutoClick)
        {
            StartCoroutine(AutoClick(step.AutoClickTime));
        }
        BackgroundImage.sprite = step.StepBackgroundSprite;
        BackgroundImage.color = step.StepColor;

        SkipButtonObject.SetActive(step.AvailableSkipButton);
        // SetEmoji runs before the animation plays. It reads only the step's enum name, so the
        // order of these two calls does not affect which character it picks.
        SetEmoji(step);

        if (step.TextKey != "")
            DialogText.text = Localizator.GetText(step.TextKey);

        if (step.Animation != DialogAnimations.None)
            Animator.Play(step.Animation.ToString());
    }

    private void SetEmoji(DialogStep step)
    {
        if(step.Animation != DialogAnimations.None)
        {
            // With DialogAnimations.None the previous character stays selected.
            CurrentCharacterID = step.Animation.ToString()[9];
        }

        // For the matching character only, the chosen emotion object is turned on and the others
        // are turned off. Other characters are left as they are.
        for (int i = 0; i < CharactersEmoji.Count; i++)
        {
            if (CharactersEmoji[i].CharacterID == CurrentCharacterID)
            {
                for(int j = 0; j< CharactersEmoji[i].CharacterEmotions.Count; j++)
                {
                    if(step.Emoji == CharactersEmoji[i].CharacterEmotions[j].EmojiIndex)
                    {
                        CharactersEmoji[i].CharacterEmotions[j].CharacterEmotions.SetActive(true);
                    }
                    else
                    {
                        CharactersEmoji[i].CharacterEmotions[j].CharacterEmotions.SetActive(false);
                    }
                }
                break;
            }
        }
    }

    public void NextStep()
    {
        // Short-circuiting means IncreaseStep runs only when a page is active and no window is
        // open. While a window is open, a click does nothing.
        if (CurrentPage != null && !Game.AnyWindowActive && !CurrentPage.IncreaseStep())
        {
            // The page has run out of steps, so the dialog closes the same way SkipDialog does,
            // except the animator is not reset to idle.
            StopAllCoroutines();
            IsClickAvailable = false;
            BackgroundImage.gameObject.SetActive(false);
            if(CurrentPage != null)
            {
                CurrentPage.EndDialogEvent.Invoke();
            }
            CurrentPage = null;
            ClosingDialogEvent.Invoke();
        }
    }

    public void PreviousStep()
    {
        if(CurrentPage != null)
        {
            CurrentPage.DecreaseStep();
        }
    }

    /// <summary>
    /// Unlocks clicks after 0.15 seconds. The next ShowStep or close cancels this timer along with
    /// the others.
    /// </summary>
    public void UnLockClick()
    {
        StartCoroutine(UnLockClick(0.15f));
    }

    private IEnumerator UnLockClick(float time)
    {
        yield return new WaitForSeconds(time);

        IsClickAvailable = true;
    }

    /// <summary>
    /// Clicks stay blocked for the step's lock time and are then allowed.
    /// </summary>
    private IEnumerator LockClick(int time)
    {
        IsClickAvailable = false;

        yield return new WaitForSeconds(time);

        IsClickAvailable = true;
    }

    /// <summary>
    /// After the wait this calls NextStep, which shows the next step or ends the dialog just as a
    /// click would.
    /// </summary>
    private IEnumerator AutoClick(int time)
    {
        yield return new WaitForSeconds(time);

        NextStep();
    }

    #endregion

    #endregion
}
