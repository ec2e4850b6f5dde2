/*
 * Describes one dialog: its lookup key, its id, the level it unlocks at, whether it plays
 * automatically, its ordered steps, and events fired at start and end. The page tracks its current
 * step and asks the dialogs controller to display each step as it moves. Moving past the last step
 * reports false, so the caller can end the dialog.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class DialogPage
{
    #region PROPERTIES

    #region Public

    [Space]
    [SerializeField] private string key;

    [Space]
    [SerializeField] private int id;

    [Space]
    [SerializeField] private int levelIdToAvailable;
    /// <summary>
    /// Chooses whether the unlock level must be passed or only opened before an autoplay page may
    /// start.
    /// </summary>
    [SerializeField] private LevelStates levelToAvailableState;


    [Space]
    [SerializeField] private bool autoplay;

    [Space]
    [SerializeField] private List<DialogStep> dialogSteps = new List<DialogStep>();

    [Space]
    [SerializeField] private UnityEvent startDialogEvent;
    [Space]
    [SerializeField] private UnityEvent endDialogEvent;

    [Space]
    [HideInInspector] private int currentStep;

    public string Key { get => key; set => key = value; }
    public int Id { get => id; set => id = value; }
    public int LevelIdToAvailable { get => levelIdToAvailable; set => levelIdToAvailable = value; }
    public LevelStates LevelToAvailableState { get => levelToAvailableState; set => levelToAvailableState = value; }
    public bool Autoplay { get => autoplay; set => autoplay = value; }
    public List<DialogStep> DialogSteps { get => dialogSteps; set => dialogSteps = value; }
    public UnityEvent StartDialogEvent { get => startDialogEvent; set => startDialogEvent = value; }
    public UnityEvent EndDialogEvent { get => endDialogEvent; set => endDialogEvent = value; }
    /// <summary>
    /// The setter never stores a value below 0.
    /// </summary>
    public int CurrentStep
    {
        get => currentStep;
        set
        {
            currentStep = value;
            if (currentStep < 0)
            {
                currentStep = 0;
            }
        }
    }

    #endregion

    #endregion

    #region METHODS

    #region Public

    /// <summary>
    /// Start with step 0, fire the start event, then show the first step. The page needs at least
    /// one step, because step 0 is indexed directly.
    /// </summary>
    public void Initialize()
    {
        CurrentStep = 0;

        if(StartDialogEvent != null)
        {
            StartDialogEvent.Invoke();
        }
        
        DialogsController.Instance.ShowStep(DialogSteps[CurrentStep]);
    }

    /// <summary>
    /// This method increases step.
    /// </summary>
    public bool IncreaseStep()
    {
        // Once past the last step nothing is shown and false is returned. CurrentStep stays at
        // Count, so any further calls also return false.
        CurrentStep++;

        if (CurrentStep < DialogSteps.Count)
        {
            DialogsController.Instance.ShowStep(DialogSteps[CurrentStep]);

            return true;
        }

        return false;
    }
    /// <summary>
    /// At step 0 the decrement is clamped back to 0, so step 0 is shown again. There is no upper
    /// check, and the method always returns true.
    /// </summary>
    public bool DecreaseStep()
    {
        CurrentStep--;

        DialogsController.Instance.ShowStep(DialogSteps[CurrentStep]);

        return true;
    }

    /// <summary>
    /// This method adds step to the page.
    /// </summary>
    public void AddDialogStep(DialogStep step)
    {
        // New steps are added after the existing ones.
        DialogSteps.Add(step);
    }

    #endregion

    #endregion
}
