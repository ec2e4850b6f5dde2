/*
 * Holds the player's settings (volumes, fullscreen, custom cursor, difficulty and cell texture)
 * and the windows and controls that edit them, as one object kept across scene loads and reached
 * through Options.Instance. Initialize copies the current player's saved data, or fixed defaults
 * when no player exists, into both the controls and the fields, then reports readiness to the
 * loader. The change handlers write each edit into PlayerController's current player data. That
 * data is saved when the options window closes or when Update sees the real fullscreen state
 * differ from the stored one. The EnableFullScreen and EnableGameCursor setters also act on the
 * screen and cursor at once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class Options : MonoBehaviour
{
    /// <summary>
    /// Awake overwrites this with each new instance, so a second Options object replaces the
    /// reference rather than being refused.
    /// </summary>
    private static Options instance;

    public static Options Instance
    {
        get
        {
            return instance; 
        }
        set
        {
            instance = value;
        }
    }


    // WINDOW DATA FOR OPTIONS

    [SerializeField]
    private GameObject optionsWindow;

    public GameObject OptionsWindow
    {
        get
        {
            return this.optionsWindow;
        }
        set
        {
            this.optionsWindow = value;
        }
    }

    [SerializeField]
    private GameObject authorsWindow;

    public GameObject AuthorsWindow
    {
        get
        {
            return this.authorsWindow;
        }
        set
        {
            this.authorsWindow = value;
        }
    }

    [SerializeField]
    private GameObject difficultyWindow;

    public GameObject DifficultyWindow
    {
        get
        {
            return this.difficultyWindow;
        }
        set
        {
            this.difficultyWindow = value;
        }
    }

    // OPTIONS DATA

    [SerializeField]
    private float musicVolume;

    /// <summary>
    /// Kept on a 0–1 scale while the sliders hold ten times the value: a stored 0.5 shows as slider
    /// value 5.
    /// </summary>
    public float MusicVolume
    {
        get
        {
            return this.musicVolume;
        }
        set
        {
            this.musicVolume = value;
        }
    }

    [SerializeField]
    private float soundVolume;

    public float SoundVolume
    {
        get
        {
            return this.soundVolume;
        }
        set
        {
            this.soundVolume = value;
        }
    }

    [SerializeField]
    private bool enableFullScreen;

    /// <summary>
    /// Every assignment also calls Screen.SetResolution at a fixed 1366 by 768, so setting the same
    /// value again still resizes.
    /// </summary>
    public bool EnableFullScreen
    {
        get
        {
            return this.enableFullScreen;
        }
        set
        {
            this.enableFullScreen = value;

            Screen.SetResolution(1366, 768, value);
        }
    }

    [SerializeField]
    private bool enableGameCursor;

    /// <summary>
    /// True loads the "Cursor" texture from Resources as a software cursor with its hotspot at the
    /// top-left corner; false restores the system cursor.
    /// </summary>
    public bool EnableGameCursor
    {
        get
        {
            return this.enableGameCursor;
        }
        set
        {
            this.enableGameCursor = value;

            if (value)
            {
                Cursor.SetCursor(Resources.Load("Cursor") as Texture2D, Vector2.zero, CursorMode.ForceSoftware);
            }
            else
            {
                Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
            }
        }
    }

    [SerializeField]
    private Difficulty difficultyMode;

    public Difficulty DifficultyMode
    {
        get
        {
            return this.difficultyMode;
        }
        set
        {
            this.difficultyMode = value;
        }
    }

    // OPTIONS UI OBJECT

    [SerializeField]
    private Slider musicSlider;

    public Slider MusicSlider
    {
        get
        {
            return this.musicSlider;
        }
        set
        {
            this.musicSlider = value;
        }
    }

    [SerializeField]
    private Slider soundSlider;

    public Slider SoundSlider
    {
        get
        {
            return this.soundSlider;
        }
        set
        {
            this.soundSlider = value;
        }
    }

    [SerializeField]
    private Toggle fullScreenToggle;

    public Toggle FullScreenToggle
    {
        get
        {
            return this.fullScreenToggle;
        }
        set
        {
            this.fullScreenToggle = value;
        }
    }

    [SerializeField]
    private Toggle gameCursorToggle;

    public Toggle GameCursorToggle
    {
        get
        {
            return this.gameCursorToggle;
        }
        set
        {
            this.gameCursorToggle = value;
        }
    }

    [SerializeField]
    private Toggle casualModeToggle;

    public Toggle CasualModeToggle
    {
        get
        {
            return this.casualModeToggle;
        }
        set
        {
            this.casualModeToggle = value;
        }
    }

    [SerializeField]
    private Toggle advancedModeToggle;

    public Toggle AdvancedModeToggle
    {
        get
        {
            return this.advancedModeToggle;
        }
        set
        {
            this.advancedModeToggle = value;
        }
    }

    [SerializeField]
    private TextMeshProUGUI difficultyDiscriptionText;

    public TextMeshProUGUI DifficultyDiscriptionText
    {
        get
        {
            return this.difficultyDiscriptionText;
        }
        set
        {
            this.difficultyDiscriptionText = value;
        }
    }

    /// <summary>
    /// Index into cellTexturesCheckmarks, set by SelectTexure together with the player's
    /// SelectedTextureIndex.
    /// </summary>
    [SerializeField]
    private int textureSelect;

    public int TextureSelect
    {
        get
        {
            return this.textureSelect;
        }
        set
        {
            this.textureSelect = value;
        }

    }

	[SerializeField]
	private List<GameObject> cellTexturesCheckmarks;

	public List<GameObject> CellTexturesCheckmarks
	{
		get
		{
			return this.cellTexturesCheckmarks;
		}
		set
		{
			this.cellTexturesCheckmarks = value;
		}
	}

	/// <summary>
	/// Registers the instance before Start runs, so components in the same scene can use
	/// Options.Instance from their Start on.
	/// </summary>
	private void Awake()
	{
        Options.Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Reads PlayerController's player list when called, so the player count decides between saved
    /// data and defaults; OptionsReady is set only after everything else here has completed.
    /// </summary>
    public void Initialize()
	{
        if (PlayerController.Instance.Players.Count > 0)
        {
            // Slider values are the stored volumes times ten, e.g. a saved 0.8 sets the slider to
            // 8.
            this.MusicSlider.value = PlayerController.Instance.CurrentPlayerData.MusicVolume * 10f;
            this.SoundSlider.value = PlayerController.Instance.CurrentPlayerData.SoundVolume * 10f;
            this.FullScreenToggle.isOn = PlayerController.Instance.CurrentPlayerData.IsFullscreen;
            this.GameCursorToggle.isOn = PlayerController.Instance.CurrentPlayerData.IsCustomCursor;

            this.MusicVolume = PlayerController.Instance.CurrentPlayerData.MusicVolume;
            this.SoundVolume = PlayerController.Instance.CurrentPlayerData.SoundVolume;
            this.EnableFullScreen = PlayerController.Instance.CurrentPlayerData.IsFullscreen;
            this.EnableGameCursor = PlayerController.Instance.CurrentPlayerData.IsCustomCursor;
            this.DifficultyMode = PlayerController.Instance.CurrentPlayerData.DifficultyMode;

            // SelectTexure also writes the index back into the player data and plays the click
            // sound.
            SelectTexure(PlayerController.Instance.CurrentPlayerData.SelectedTextureIndex);

            switch (DifficultyMode)
            {
                // Covers None and any unlisted value: both toggles go off and the mode is
                // normalised to None.
                default:
                    CasualModeToggle.isOn = false; AdvancedModeToggle.isOn = false;
                    DifficultyMode = Difficulty.None;
                    break;
                case Difficulty.Casual:
                    CasualModeToggle.isOn = true; AdvancedModeToggle.isOn = false;							
                    break;

                case Difficulty.Advenced:
                    CasualModeToggle.isOn = false; AdvancedModeToggle.isOn = true;
                    break;
            }
        }
        else
        {
            this.MusicSlider.value = 5f;
            this.SoundSlider.value = 5f;
            this.FullScreenToggle.isOn = true;
            this.GameCursorToggle.isOn = true;

            // First-run defaults: half volume, fullscreen, custom cursor, no difficulty and the
            // first cell texture.
            this.MusicVolume = 0.5f;
            this.SoundVolume = 0.5f;
            this.EnableFullScreen = true;
            this.EnableGameCursor = true;
            this.DifficultyMode = Difficulty.None;
            SelectTexure(0);

            // DifficultyMode was just set to None, so the default branch is the one taken here.
            switch (DifficultyMode)
            {
                default:
                    CasualModeToggle.isOn = false; AdvancedModeToggle.isOn = false;
                    DifficultyMode = Difficulty.None;
                    break;
                case Difficulty.Casual:
                    CasualModeToggle.isOn = true; AdvancedModeToggle.isOn = false;
                    break;

                case Difficulty.Advenced:
                    CasualModeToggle.isOn = false; AdvancedModeToggle.isOn = true;
                    break;
            }
        }

        LoaderController.Instance.OptionsReady = true;
    }

    /// <summary>
    /// Reverts the controls and fields to the current player's stored values, as the saved-data
    /// branch of Initialize does, without touching the loader flag.
    /// </summary>
    public void Reset()
    {
        this.MusicSlider.value = PlayerController.Instance.CurrentPlayerData.MusicVolume * 10f;
        this.SoundSlider.value = PlayerController.Instance.CurrentPlayerData.SoundVolume * 10f;
        this.FullScreenToggle.isOn = PlayerController.Instance.CurrentPlayerData.IsFullscreen;
        this.GameCursorToggle.isOn = PlayerController.Instance.CurrentPlayerData.IsCustomCursor;

        this.MusicVolume = PlayerController.Instance.CurrentPlayerData.MusicVolume;
        this.SoundVolume = PlayerController.Instance.CurrentPlayerData.SoundVolume;
        this.EnableFullScreen = PlayerController.Instance.CurrentPlayerData.IsFullscreen;
        this.EnableGameCursor = PlayerController.Instance.CurrentPlayerData.IsCustomCursor;
        this.DifficultyMode = PlayerController.Instance.CurrentPlayerData.DifficultyMode;
        SelectTexure(PlayerController.Instance.CurrentPlayerData.SelectedTextureIndex);

        switch (DifficultyMode)
        {
            default:
                // Both toggles go off without their handlers, which would turn each other on.
                CasualModeToggle.SetIsOnWithoutNotify(false); AdvancedModeToggle.SetIsOnWithoutNotify(false);
                DifficultyMode = Difficulty.None;
                break;
            case Difficulty.Casual:
                CasualModeToggle.isOn = true; AdvancedModeToggle.isOn = false;
                break;

            case Difficulty.Advenced:
                CasualModeToggle.isOn = false; AdvancedModeToggle.isOn = true;
                break;
        }
    }

    /// <summary>
    /// Slider value 7 stores 0.7 both here and in the player data, and AudioController.Refresh is
    /// called after both copies are updated.
    /// </summary>
    public void MusicValueChange(float value)
	{
        this.MusicVolume = value / 10;

        PlayerController.Instance.CurrentPlayerData.MusicVolume = value / 10;

        AudioController.Refresh();
    }

    public void SoundValueChange(float value)
	{
        this.SoundVolume = value / 10;

        PlayerController.Instance.CurrentPlayerData.SoundVolume = value / 10;

        AudioController.Refresh();
    }

    /// <summary>
    /// Only the field and screen change here; the player data catches up in Update, which sees the
    /// fullscreen state differ from the stored one and saves it.
    /// </summary>
    public void FullScreenValueChange(bool value)
    {
        this.EnableFullScreen = value;

        AudioController.PlaySound(AudioKey.Click);
    }

    public void GameCursorValueChange(bool value)
    {
        this.EnableGameCursor = value;

        PlayerController.Instance.CurrentPlayerData.IsCustomCursor = value;

        AudioController.PlaySound(AudioKey.Click);
    }

    /// <summary>
    /// Turning casual on records it, shows its description and asks an active gameplay to recheck
    /// its numbers; whatever the value, the advanced toggle is set to the opposite, so turning one
    /// off turns the other on.
    /// </summary>
    public void CasualModeValueChange(bool value)
    {
        
        if(value)
        {
            this.DifficultyMode = Difficulty.Casual;
            this.DifficultyDiscriptionText.text = Localizator.GetText("options_casual_discription_txt");

            PlayerController.Instance.CurrentPlayerData.DifficultyMode = Difficulty.Casual;

            AudioController.PlaySound(AudioKey.Click);

			if (GameplayController.Instance != null)
			{
				GameplayController.Instance.CheckNumbers();
			}
		}

        this.AdvancedModeToggle.isOn = !value;
    }

    /// <summary>
    /// Mirror of CasualModeValueChange for the advanced mode.
    /// </summary>
    public void AdvancedModeValueChange(bool value)
    {
        if (value)
        {
            this.DifficultyMode = Difficulty.Advenced;
            this.DifficultyDiscriptionText.text = Localizator.GetText("options_advanced_discription_txt");

            PlayerController.Instance.CurrentPlayerData.DifficultyMode = Difficulty.Advenced;

            AudioController.PlaySound(AudioKey.Click);

			if (GameplayController.Instance != null)
			{
				GameplayController.Instance.CheckNumbers();
			}
		}

        this.CasualModeToggle.isOn = !value;
    }

    /// <summary>
    /// Clears every checkmark before showing the chosen one, so one is visible at a time; an index
    /// outside the list throws after the value has already been stored. Errors from
    /// GameplayController.SetCellTexture are caught and dropped, so a failed texture refresh does
    /// not stop the selection.
    /// </summary>
    public void SelectTexure(int value)
    {
        for (int i = 0; i < CellTexturesCheckmarks.Count; i++)
        {
            this.CellTexturesCheckmarks[i].SetActive(false);
        }

        this.TextureSelect = value;

        PlayerController.Instance.CurrentPlayerData.SelectedTextureIndex = value;

        this.CellTexturesCheckmarks[value].SetActive(true);

        AudioController.PlaySound(AudioKey.Click);

        try
		{
			if (GameplayController.Instance != null)
			{
				GameplayController.Instance.SetCellTexture();
			}
		}
		catch
		{
			// ignored
		}
    }

    public void PlaySound()
    {
        AudioController.PlaySound(AudioKey.Click);
    }

    /// <summary>
    /// Closing the window is where option edits get saved; opening it resyncs the fullscreen field
    /// and toggle with the actual screen state, which also reapplies the resolution through the
    /// EnableFullScreen setter.
    /// </summary>
    public void EnableOptionsWindow(bool value)
    {
        this.OptionsWindow.SetActive(value);

        if(!value)
		{
            PlayerController.Instance.SaveData();

            AudioController.Refresh();
        }
		else
		{
			this.EnableFullScreen = Screen.fullScreen;
            this.FullScreenToggle.isOn = Screen.fullScreen;
		}
    }

    public void EnableAuthorsWindow(bool value)
    {
        this.AuthorsWindow.SetActive(value);
    }

    /// <summary>
    /// On opening with no difficulty chosen, switching the casual toggle on makes casual the
    /// preselected choice; otherwise only the matching description text is refreshed.
    /// </summary>
    public void EnableDifficultyWindow(bool value)
    {
        if (value)
        {
            if (this.DifficultyMode == Difficulty.None)
            {
                this.CasualModeToggle.isOn = true;
            }
            else if (this.DifficultyMode == Difficulty.Casual)
            {
                this.DifficultyDiscriptionText.text = Localizator.GetText("options_casual_discription_txt");
            }
            else if (this.DifficultyMode == Difficulty.Advenced)
            {
                this.DifficultyDiscriptionText.text = Localizator.GetText("options_advanced_discription_txt");
            }
        }

        this.DifficultyWindow.SetActive(value);
    }

	/// <summary>
	/// Checks every frame for a fullscreen change, whatever caused it, and saves only when the
	/// state differs from the stored one, so an unchanged screen costs no writes. The toggle is
	/// touched only while the options window is shown.
	/// </summary>
	private void Update()
	{
		if(Screen.fullScreen != PlayerController.Instance.CurrentPlayerData.IsFullscreen)
		{
			if(this.OptionsWindow.activeInHierarchy)
			{
				this.FullScreenToggle.isOn = Screen.fullScreen;
			}

			PlayerController.Instance.CurrentPlayerData.IsFullscreen = Screen.fullScreen;

			PlayerController.Instance.SaveData();
		}
	}
}
