/*
 * Handles the title screen's buttons and windows. Play opens the difficulty window while no
 * difficulty is chosen, and otherwise loads the map scene. The two difficulty toggles pass the
 * choice to Options and show its localized description. Awake stores the single instance and fills
 * the welcome text, so PlayerController.Instance and its current player data must already exist at
 * that point.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class TitleController : MonoBehaviour
{
    static TitleController instance;

    [SerializeField]
    private GameObject exitWindow;
    [SerializeField]
    private GameObject difficultyWindow;
    [SerializeField]
    private Toggle casualModeToggle;
    [SerializeField]
    private Toggle advancedModeToggle;
    [SerializeField]
    private TextMeshProUGUI difficultyDiscriptionText;
    [SerializeField]
    private TextMeshProUGUI welcomeText;


    [Space(5)]
    [SerializeField]
    private Spine.Unity.SkeletonAnimation skeletonAnimation;

    public static TitleController Instance { get => instance; set => instance = value; }
    public GameObject ExitWindow { get => exitWindow; set => exitWindow = value; }
    public GameObject DifficultyWindow { get => difficultyWindow; set => difficultyWindow = value; }
    public Toggle CasualModeToggle { get => casualModeToggle; set => casualModeToggle = value; }
    public Toggle AdvancedModeToggle { get => advancedModeToggle; set => advancedModeToggle = value; }
    public TextMeshProUGUI DifficultyDiscriptionText { get => difficultyDiscriptionText; set => difficultyDiscriptionText = value; }
    public TextMeshProUGUI WelcomeText { get => welcomeText; set => welcomeText = value; }
    public Spine.Unity.SkeletonAnimation SkeletonAnimation { get => skeletonAnimation; set => skeletonAnimation = value; }

    void Awake()
    {
        Instance = this;
        ResetWelcomeText();
    }

    #region Main Title Buttons Events
    public void Play()
    {
        // A player with no difficulty cannot reach the map until one is picked in the difficulty
        // window.
        if (Options.Instance.DifficultyMode == Difficulty.None)
        {
            EnableDifficultyWindow(true);
            return;
        }

        ScenesController.LoadSceneAsync(Scenes.Map);
    }

    public void EnableOptions()
    {
        Options.Instance.EnableOptionsWindow(true);
    }

    public void EnableProfile()
    {
        PlayerController.Instance.EnablePlayersWindow(true);
    }
    #endregion

    #region Window controller
    public void EnableExitWindow(bool value)
    {
        ExitWindow.SetActive(value);
    }


    public void EnableDifficultyWindow(bool value)
    {
        // Closing the window saves the player data, including the difficulty picked while it was
        // open.
        if (value)
        {
            // Opening the window with no difficulty chosen preselects casual, both on the toggle
            // and in the player's data.
            if (Options.Instance.DifficultyMode == Difficulty.None)
            {
                CasualModeToggle.isOn = true;
                PlayerController.Instance.CurrentPlayerData.DifficultyMode = Difficulty.Casual;
            }
        }
        else
            PlayerController.Instance.SaveData();

        DifficultyWindow.SetActive(value);
    }
    #endregion

    #region Difficulty Value Changes
    public void CasualModeValueChange(bool value)
    {
        if (value)
        {
            Options.Instance.CasualModeValueChange(true);
            DifficultyDiscriptionText.text = Localizator.GetText("options_casual_discription_txt");
        }
        // Keeps the pair exclusive: turning casual on turns advanced off, and turning casual off
        // turns advanced on.
        AdvancedModeToggle.isOn = value == false;
    }

    public void AdvancedModeValueChange(bool value)
    {
        if (value)
        {
            Options.Instance.AdvancedModeValueChange(true);
            DifficultyDiscriptionText.text = Localizator.GetText("options_advanced_discription_txt");
        }
        // Mirror of the casual handler, with the roles of the two toggles swapped.
        CasualModeToggle.isOn = value == false;
    }
    #endregion

    #region Button Events
    public void ExitGame()
    {
        Application.Quit();
    }
    public void ResetWelcomeText()
    {
        // The player's name is passed in for the "%s" placeholder of the localized welcome string.
        WelcomeText.text = Localizator.GetRegexText("title_player_welcome_txt", "%s", PlayerController.Instance.CurrentPlayerData.Name);
    }
    #endregion
}
