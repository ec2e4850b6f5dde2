/*
 * Manages player profiles. It keeps a list of PlayerData, stores that list as JSON in a Players
 * file under Application.persistentDataPath, and drives the windows for choosing, creating and
 * deleting a profile. Awake makes this object the shared Instance and keeps it across scene loads.
 * Initialize must run next: it loads the file, and when there is no profile it waits for the Title
 * scene to open the creation window. The progress setters change CurrentPlayerData and write the
 * whole list back at once through SaveData. The getters read the same object, so a profile must
 * already be current.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Json;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Backing field for Instance. Awake writes it, so it holds whichever PlayerController woke
    /// most recently.
    /// </summary>
    private static PlayerController instance = null;

    /// <summary>
    /// Список игроков.
    /// </summary>
    [Space, Header("Players Data"), SerializeField]
    private List<PlayerData> players = null;

    /// <summary>
    /// Данные игрока по умолчанию.
    /// </summary>
    [Space, SerializeField]
    private PlayerData defaultPlayerData = null;

    /// <summary>
    /// Данные выбранного игрока.
    /// </summary>
    [Space, SerializeField]
    private PlayerData currentPlayerData = null;



    /// <summary>
    /// Окно выбора игрока.
    /// </summary>
    [Space, Header("Static Components"), SerializeField]
    private GameObject playersWindow = null;

    /// <summary>
    /// Кнопка создания нового игрока.
    /// </summary>
    [Space, SerializeField]
    private MultipleButtonState playerCreateButton = null;

    /// <summary>
    /// Кнопка удаления игрока.
    /// </summary>
    [Space, SerializeField]
    private MultipleButtonState playerDeleteButton = null;

    /// <summary>
    /// Список кнопок игроков.
    /// </summary>
    [Space, SerializeField]
    private List<GameObject> playersButtons = null;

    /// <summary>
    /// Список тестовых полей с именами игроков.
    /// </summary>
    [Space, SerializeField]
    private List<TMP_Text> playersNamesTexts = null;

    /// <summary>
    /// Список рамок кнопок игроков.
    /// </summary>
    [Space, SerializeField]
    private List<Image> playersBorders = null;

    /// <summary>
    /// Спрайт активной рамки.
    /// </summary>
    [Space, SerializeField]
    private Sprite selectBorder = null;

    /// <summary>
    /// Спрайт обычной рамки.
    /// </summary>
    [SerializeField]
    private Sprite normalBorder = null;



    /// <summary>
    /// Окно создания нового игрока.
    /// </summary>
    [Space, SerializeField]
    private GameObject createPlayerWindow = null;

    /// <summary>
    /// Поле ввода имени создаваемого игрока.
    /// </summary>
    [SerializeField]
    private InputField playerNameInputField = null;

    /// <summary>
    /// Кнопка создания игрока.
    /// </summary>
    [SerializeField]
    private MultipleButtonState playerCreateWindowButton = null;

    /// <summary>
    /// Кнопка отмены создания игрока.
    /// </summary>
    [SerializeField]
    private MultipleButtonState playerCancelCreateWindowButton = null;

    /// <summary>
    /// Объект с текстом о существовании игрока с таким же именем.
    /// </summary>
    [SerializeField]
    private GameObject existPlayerTextObject = null;



    /// <summary>
    /// Окно удаления игрока.
    /// </summary>
    [Space, SerializeField]
    private GameObject deletePlayerWindow = null;



    public static PlayerController Instance { get => instance; set => instance = value; }
    /// <summary>
    /// SaveData writes this whole list to disk, and LoadData replaces it with what it reads.
    /// </summary>
    public List<PlayerData> Players { get => players; set => players = value; }
    public PlayerData DefaultPlayerData { get => defaultPlayerData; set => defaultPlayerData = value; }
    /// <summary>
    /// Selection sets this object, and so does LoadData when a stored profile is flagged as
    /// selected. Every progress setter and getter below works on it.
    /// </summary>
    public PlayerData CurrentPlayerData { get => currentPlayerData; set => currentPlayerData = value; }

    public GameObject PlayersWindow { get => playersWindow; set => playersWindow = value; }
    public MultipleButtonState PlayerCreateButton { get => playerCreateButton; set => playerCreateButton = value; }
    public MultipleButtonState PlayerDeleteButton { get => playerDeleteButton; set => playerDeleteButton = value; }
    /// <summary>
    /// PlayersButtons, PlayersNamesTexts and PlayersBorders are matched by index. The button count
    /// is the profile limit, because creation is disabled once Players.Count reaches it.
    /// </summary>
    public List<GameObject> PlayersButtons { get => playersButtons; set => playersButtons = value; }
    public List<TMP_Text> PlayersNamesTexts { get => playersNamesTexts; set => playersNamesTexts = value; }
    public List<Image> PlayersBorders { get => playersBorders; set => playersBorders = value; }
    public Sprite SelectBorder { get => selectBorder; set => selectBorder = value; }
    public Sprite NormalBorder { get => normalBorder; set => normalBorder = value; }

    public GameObject CreatePlayerWindow { get => createPlayerWindow; set => createPlayerWindow = value; }
    public InputField PlayerNameInputField { get => playerNameInputField; set => playerNameInputField = value; }
    public MultipleButtonState PlayerCreateWindowButton { get => playerCreateWindowButton; set => playerCreateWindowButton = value; }
    public MultipleButtonState PlayerCancelCreateWindowButton { get => playerCancelCreateWindowButton; set => playerCancelCreateWindowButton = value; }
    public GameObject ExistPlayerTextObject { get => existPlayerTextObject; set => existPlayerTextObject = value; }

    public GameObject DeletePlayerWindow { get => deletePlayerWindow; set => deletePlayerWindow = value; }



    private void Awake()
    {
        Instance = this;

        // The object survives scene loads, so the profile list and the sceneLoaded handler added
        // in Initialize still exist when the Title scene loads.
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Начальная инициализация.
    /// </summary>
    public void Initialize()
    {
        // When the file is missing, the list assigned in the inspector is kept, and the creation
        // window is opened once the Title scene loads.
        if (File.Exists(Application.persistentDataPath + "/Players") == true)
        {
            LoadData();

            // A file that loads but holds no profiles is handled the same way as a missing file.
            if (Players.Count <= 0)
            {
                SceneManager.sceneLoaded += OnSceneLoaded;
            }
        }
        else
        {
            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        // This runs on both paths, so the create and delete buttons match the profile count before
        // the loader is told that profile data is ready.
        ResetWindowButtonsState();

        // Tells the loader that profile data has been prepared.
        LoaderController.Instance.PlayerReady = true;
    }

    /// <summary>
    /// Сбросить состояния кнопок окна выбора игрока.
    /// </summary>
    public void ResetWindowButtonsState()
    {
        // Example: with 4 profile buttons, 4 profiles disable the create button. With 1 profile
        // the delete button is disabled, so this window never allows removing the last profile.
        if (Players.Count >= PlayersButtons.Count)
        {
            PlayerCreateButton.Disabled();
        }
        else
        {
            PlayerCreateButton.Enabled();
        }

        if (Players.Count <= 1)
        {
            PlayerDeleteButton.Disabled();
        }
        else
        {
            PlayerDeleteButton.Enabled();
        }
    }



    /// <summary>
    /// Загрузить данные игроков.
    /// </summary>
    public void LoadData()
    {
        // If reading fails, Players keeps its previous contents, and the selection scan below runs
        // over those.
        DataContractJsonSerializer formatter = new DataContractJsonSerializer(typeof(List<PlayerData>));

        try
        {
            using(FileStream fileStream = new FileStream(Application.persistentDataPath + "/Players", FileMode.Open, FileAccess.Read))
            {
                // The file is read as a JSON list of PlayerData. A malformed file is only logged, as
                // in SaveData, and leaves the profile list as it was.
                Players = (List<PlayerData>)formatter.ReadObject(fileStream);
            }
        }
        catch(Exception e)
        {
            Debug.LogError(e.Message);
        }

        // Picks the first profile whose IsSelected flag is set. If no profile is flagged,
        // CurrentPlayerData keeps the value it had.
        for(int i= 0;  i < Players.Count; i++)
        {
            if(Players[i].IsSelected == true)
            {
                CurrentPlayerData = Players[i];

                return;
            }
        }
    }

    /// <summary>
    /// Сохранить данные игроков.
    /// </summary>
    public void SaveData()
    {
        try
        {
            DataContractJsonSerializer formatter = new DataContractJsonSerializer(typeof(List<PlayerData>));

            // FileMode.Create truncates an existing file, so each save rewrites the full list. A
            // failure is only logged, and the data in memory is not touched.
            using(FileStream fileStream = new FileStream(Application.persistentDataPath + "/Players", FileMode.Create, FileAccess.Write))
            {
                formatter.WriteObject(fileStream, Players);
            }
        }
        catch(Exception e)
        {
            Debug.LogError(e.Message);
        }
    }

    /// <summary>
    /// Создать нового игрока.
    /// </summary>
    /// <param name="name">Имя игрока.</param>
    public void CreatePlayer(string name)
    {
        // Names are compared trimmed and case-insensitively by ContainsPlayer. A name that matches
        // an existing profile that way leaves the list and the file unchanged.
        if (ContainsPlayer(name) == false)
        {
            PlayerData newPlayerData = new PlayerData();

            newPlayerData.Name = name;
            newPlayerData.IsSelected = true;

            // Builds WorldsCount worlds of LevelsInWorldCount levels each, with 1-based ids. Only
            // world 1 and its level 1 start open. Example: 3 worlds of 10 levels give 30 LevelData
            // entries, exactly one of them open, all with 0 stars.
            for (int j = 0; j < Game.WorldsCount; j++)
            {
                List<LevelData> levelsData = new List<LevelData>();

                for (int i = 0; i < Game.LevelsInWorldCount; i++)
                {
                    if (j == 0 && i == 0)
                    {
                        levelsData.Add(new LevelData(i + 1, true, false, 0));
                    }
                    else
                    {
                        levelsData.Add(new LevelData(i + 1, false, false, 0));
                    }
                }

                newPlayerData.WorldsData.Add(new WorldData(j + 1, j == 0, levelsData));
            }
            // Default settings for a fresh profile: half volume for music and sound, fullscreen,
            // custom cursor, no difficulty chosen, and position at world 1, level 1.
            newPlayerData.MusicVolume = 0.5f;
            newPlayerData.SoundVolume = 0.5f;
            newPlayerData.IsFullscreen = true;
            newPlayerData.IsCustomCursor = true;
            newPlayerData.DifficultyMode = Difficulty.None;
            newPlayerData.SelectedTextureIndex = 0;
            newPlayerData.CurrentWorld = 1;
            newPlayerData.CurrentLevel = 1;
            newPlayerData.IsTutorialActive = true;
            newPlayerData.CurrencyQuantity = 0;

            // Each achievement list gets one unachieved entry per configured count, with ids
            // starting at 1. The id-based Set and Get methods below search these lists by that id.
            for (int i = 0; i < Game.ComicsCount; i++)
            {
                newPlayerData.ComicsStates.Add(new AchievedObject(i + 1, false));
            }
            for (int i = 0; i < Game.DialogsCount; i++)
            {
                newPlayerData.DialogsShowedStates.Add(new AchievedObject(i + 1, false));
            }
            for (int i = 0; i < Game.PrecastObjectsCount; i++)
            {
                newPlayerData.PrecastObjectsStates.Add(new AchievedObject(i + 1, false));
            }
            for (int i = 0; i < Game.PrecastObjectsPartsCount; i++)
            {
                newPlayerData.PrecastObjectsPartsStates.Add(new AchievedObject(i + 1, false));
            }
            for (int i = 0; i < Game.OtherEventsCount; i++)
            {
                newPlayerData.OtherEvents.Add(new AchievedObject(i + 1, false));
            }
            for (int i = 0; i < Game.TutorialStatesCount; i++)
            {
                newPlayerData.TutorialStates.Add(new AchievedObject(i + 1, false));
            }

            // SelectPlayer clears the flag on every other profile, saves and refreshes the
            // buttons. The save and refresh that follow repeat that work on the same data.
            Players.Add(newPlayerData);
            SelectPlayer(name);

            SaveData();

            ResetPlayersButtons();
        }
    }

    /// <summary>
    /// Создать нового игрока.
    /// </summary>
    public void CreatePlayer()
    {
        // Same profile setup as CreatePlayer(string), but the name comes from the input field.
        // This overload also applies fullscreen to the screen and closes the creation window on
        // success.
        string curName = PlayerNameInputField.text;

        if (ContainsPlayer(curName) == false)
        {
            PlayerData newPlayerData = new PlayerData();

            newPlayerData.Name = curName;
            newPlayerData.IsSelected = true;

            for (int j = 0; j < Game.WorldsCount; j++)
            {
                List<LevelData> levelsData = new List<LevelData>();

                for (int i = 0; i < Game.LevelsInWorldCount; i++)
                {
                    if (j == 0 && i == 0)
                    {
                        levelsData.Add(new LevelData(i + 1, true, false, 0));
                    }
                    else
                    {
                        levelsData.Add(new LevelData(i + 1, false, false, 0));
                    }
                }

                newPlayerData.WorldsData.Add(new WorldData(j + 1, j == 0, levelsData));
            }
            newPlayerData.MusicVolume = 0.5f;
            newPlayerData.SoundVolume = 0.5f;
            newPlayerData.IsFullscreen = true;
            // Applies the profile's fullscreen default to the screen right away. The string
            // overload only stores it.
            Screen.fullScreen = true;
            newPlayerData.IsCustomCursor = true;
            newPlayerData.DifficultyMode = Difficulty.None;
            newPlayerData.SelectedTextureIndex = 0;
            newPlayerData.CurrentWorld = 1;
            newPlayerData.CurrentLevel = 1;
            newPlayerData.IsTutorialActive = true;
            newPlayerData.CurrencyQuantity = 0;

            for (int i = 0; i < Game.ComicsCount; i++)
            {
                newPlayerData.ComicsStates.Add(new AchievedObject(i + 1, false));
            }
            for (int i = 0; i < Game.DialogsCount; i++)
            {
                newPlayerData.DialogsShowedStates.Add(new AchievedObject(i + 1, false));
            }
            for (int i = 0; i < Game.PrecastObjectsCount; i++)
            {
                newPlayerData.PrecastObjectsStates.Add(new AchievedObject(i + 1, false));
            }
            for (int i = 0; i < Game.PrecastObjectsPartsCount; i++)
            {
                newPlayerData.PrecastObjectsPartsStates.Add(new AchievedObject(i + 1, false));
            }
            for (int i = 0; i < Game.OtherEventsCount; i++)
            {
                newPlayerData.OtherEvents.Add(new AchievedObject(i + 1, false));
            }
            for (int i = 0; i < Game.TutorialStatesCount; i++)
            {
                newPlayerData.TutorialStates.Add(new AchievedObject(i + 1, false));
            }

            Players.Add(newPlayerData);
            SelectPlayer(curName);

            SaveData();

            ResetPlayersButtons();

            // Reached only when the name was new, so a duplicate name leaves the window open.
            EnableCreatePlayerWindow(false);
        }
    }

    /// <summary>
    /// Удалить выбранного игрока.
    /// </summary>
    public void DeletePlayer()
    {
        // Removes the profile held in CurrentPlayerData, matched by reference.
        Players.Remove(CurrentPlayerData);

        // The first remaining profile becomes current. With none left, the creation window opens,
        // and its cancel button is disabled because the list is empty.
        if (Players.Count > 0)
        {
            SelectPlayer(Players[0].Name);
        }
        else
        {
            EnableCreatePlayerWindow(true);
        }

        ResetPlayersButtons();

        // Closes the delete confirmation window after the list and buttons have been updated.
        EnableDeletePlayerWindow(false);
    }

    /// <summary>
    /// Выбрать игрока.
    /// </summary>
    /// <param name="name">Имя игрока.</param>
    public void SelectPlayer(string name)
    {
        // The match is exact and case-sensitive, unlike ContainsPlayer, and every non-matching
        // profile is unflagged. If no name matches, all flags end up false and CurrentPlayerData
        // keeps its old value.
        for (int i = 0; i < Players.Count; i++)
        {
            if (Players[i].Name == name)
            {
                Players[i].IsSelected = true;

                CurrentPlayerData = Players[i];
            }
            else
            {
                Players[i].IsSelected = false;
            }
        }

        SaveData();
        ResetPlayersButtons();
        // Options are reset after CurrentPlayerData changes. The welcome text is refreshed only
        // when a TitleController instance exists.
        Options.Instance.Reset();

        if (TitleController.Instance != null)
        {
            TitleController.Instance.ResetWelcomeText();
        }
    }

    /// <summary>
    /// Выбрать игрока.
    /// </summary>
    /// <param name="index">Индекс игрока.</param>
    public void SelectPlayer(int index)
    {
        // Any exception raised by these steps, such as one from an index outside Players, is
        // caught and ignored.
        try
        {
            for (int i = 0; i < Players.Count; i++)
            {
                Players[i].IsSelected = false;
            }

            // The profile is chosen by list position, not by name.
            Players[index].IsSelected = true;

            CurrentPlayerData = Players[index];

            SaveData();

            ResetPlayersButtons();
            Options.Instance.Reset();

            if (TitleController.Instance != null)
            {
                TitleController.Instance.ResetWelcomeText();
            }
        }
        catch
        {

        }
    }

    /// <summary>
    /// Проверить, существует ли игрок с таким именем.
    /// </summary>
    /// <param name="name">Имя проверяемого игрока.</param>
    /// <returns>Игрок существует?</returns>
    public bool ContainsPlayer(string name)
    {
        // Both names are trimmed and lowercased before comparing. Example: " Hero " and "hero"
        // count as the same name.
        for (int i = 0; i < Players.Count; i++)
        {
            if (Players[i].Name.Trim().ToLower() == name.Trim().ToLower())
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Событие изменения текста поля ввода имени создаваемго игрока.
    /// </summary>
    /// <param name="value"></param>
    public void PlayerNameInputFieldChange(string value)
    {
        // A duplicate name shows the warning and disables creation. For a new name, the button is
        // disabled if the text is empty, a single space, or rejected by ContainsSpecialChars.
        if (ContainsPlayer(value) == false)
        {
            ExistPlayerTextObject.SetActive(false);

            if (value == "" || value == " " || ContainsSpecialChars(value))
            {
                PlayerCreateWindowButton.Disabled();
            }
            else
            {
                PlayerCreateWindowButton.Enabled();
            }
        }
        else
        {
            ExistPlayerTextObject.SetActive(true);
            PlayerCreateWindowButton.Disabled();
        }
    }

    /// <summary>
    /// Сбросить состояния кнопок игроков.
    /// </summary>
    private void ResetPlayersButtons()
    {
        // All buttons are hidden first, so slots freed by a deletion disappear. Then one button
        // per profile is shown and labelled in list order. Players.Count must not exceed
        // PlayersButtons.Count or PlayersNamesTexts.Count.
        for (int i = 0; i < PlayersButtons.Count; i++)
        {
            PlayersButtons[i].SetActive(false);
        }

        for (int i = 0; i < Players.Count; i++)
        {
            PlayersButtons[i].SetActive(true);
            PlayersNamesTexts[i].text = Players[i].Name;
        }

        // Same create and delete rule as ResetWindowButtonsState, applied after the buttons are
        // relabelled.
        if (Players.Count >= PlayersButtons.Count)
        {
            PlayerCreateButton.Disabled();
        }
        else
        {
            PlayerCreateButton.Enabled();
        }

        if (Players.Count <= 1)
        {
            PlayerDeleteButton.Disabled();
        }
        else
        {
            PlayerDeleteButton.Enabled();
        }

        // Runs last, because it reads the labels written just above.
        MarkSelectPlayer();
    }

    /// <summary>
    /// Пометить выбранного игрока.
    /// </summary>
    private void MarkSelectPlayer()
    {
        // Matching is by label text, not by index. The border whose label equals the current
        // profile's name gets SelectBorder, and every other border gets NormalBorder.
        for (int i = 0; i < PlayersBorders.Count; i++)
        {
            if (PlayersNamesTexts[i].text == CurrentPlayerData.Name)
            {
                PlayersBorders[i].sprite = SelectBorder;
            }
            else
            {
                PlayersBorders[i].sprite = NormalBorder;
            }
        }
    }

    /// <summary>
    /// Инициализировать стандартное имя игрока при открытии окна создания нового игрока.
    /// </summary>
    /// <returns></returns>
    private IEnumerator InstilizePlayerCreateDefaultName()
    {
        // The field is cleared and focused now. After one frame, the localized default name is
        // filled in and the caret is moved to its end.
        PlayerNameInputField.text = "";
        PlayerNameInputField.ActivateInputField();

        yield return null;

        PlayerNameInputField.text = Localizator.GetText("profile_default_name");
        PlayerNameInputField.caretPosition = PlayerNameInputField.text.Length;
    }

    /// <summary>
    /// Открыть или закрыть окно выбора игрока.
    /// </summary>
    /// <param name="value">Открыть?</param>
    public void EnablePlayersWindow(bool value)
    {
        // Buttons are rebuilt only when the window opens. Closing it just hides it.
        PlayersWindow.SetActive(value);

        if (value == true)
        {
            ResetPlayersButtons();
        }
    }

    /// <summary>
    /// Открыть или закрыть окно создания игрока.
    /// </summary>
    /// <param name="value">Открыть?</param>
    public void EnableCreatePlayerWindow(bool value)
    {
        CreatePlayerWindow.SetActive(value);

        // StartCoroutine runs the coroutine up to its first yield immediately. The check below
        // therefore sees the cleared, empty text, not the default name, which arrives a frame
        // later.
        StartCoroutine(InstilizePlayerCreateDefaultName());

        if (ContainsPlayer(PlayerNameInputField.text))
        {
            PlayerCreateWindowButton.Disabled();

            ExistPlayerTextObject.SetActive(true);
        }
        else
        {
            PlayerCreateWindowButton.Enabled();

            ExistPlayerTextObject.SetActive(false);
        }

        // With no profiles the cancel button is disabled, so the window can only be left by
        // creating a profile.
        if (Players.Count <= 0)
        {
            PlayerCancelCreateWindowButton.Disabled();
        }
        else
        {
            PlayerCancelCreateWindowButton.Enabled();
        }
    }

    /// <summary>
    /// Открыть или закрыть окно удаления игрока.
    /// </summary>
    /// <param name="value">Открыть?</param>
    public void EnableDeletePlayerWindow(bool value)
    {
        DeletePlayerWindow.SetActive(value);
    }



    /// <summary>
    /// Вызывается при загрузке новой сцены.
    /// </summary>
    /// <param name="scene">Загружаемая сцена.</param>
    /// <param name="mode">Загружаемый режим.</param>
    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // The handler ignores its scene argument and checks the active scene's name. It
        // unsubscribes after the first Title load, so the window opens only once.
        if (ScenesController.GetActiveSceneName() == Scenes.Title)
        {
            EnableCreatePlayerWindow(true);

            SceneManager.sceneLoaded -= OnSceneLoaded;
        }
    }



    /// <summary>
    /// Открыть следующий уровень.
    /// </summary>
    public void OpenNextLevel()
    {
        // Moves CurrentLevel forward within CurrentWorld. If that level is closed, it is opened
        // through SetLevelState, which also saves. Otherwise only the new CurrentLevel is saved.
        // Example: at world 1, level 3, level 4 becomes current and, if closed, opens with 0
        // stars.
        CurrentPlayerData.CurrentLevel++;

        LevelData nextData = GetLevelState(CurrentPlayerData.CurrentWorld, CurrentPlayerData.CurrentLevel);

        if(nextData.IsOpen == false)
        {
            SetLevelState(CurrentPlayerData.CurrentWorld, CurrentPlayerData.CurrentLevel, true, false);
        }
        else
        {
            SaveData();
        }
    }

    /// <summary>
    /// Добавить валюту.
    /// </summary>
    /// <param name="value">Количество валюты.</param>
    public void AddCurrency(int value)
    {
        // The amount is added as given, and each change is written at once.
        CurrentPlayerData.CurrencyQuantity += value;

        SaveData();
    }
    /// <summary>
    /// Убрать валюту.
    /// </summary>
    /// <param name="value">Количество валюты.</param>
    public void RemoveCurrency(int value)
    {
        // The amount is subtracted as given and saved at once.
        CurrentPlayerData.CurrencyQuantity -= value;

        SaveData();
    }

    /// <summary>
    /// Задать состояния мира.
    /// </summary>
    /// <param name="isOpen">Данные о состоянии.</param>
    public void SetWorldState(int world, bool isOpen)
    {
        // Worlds are found by their Id, not by list position. Only the first match is changed and
        // saved. An unknown id changes nothing and writes nothing.
        for (int i = 0; i < CurrentPlayerData.WorldsData.Count; i++)
        {
            if (CurrentPlayerData.WorldsData[i].Id == world)
            {
                CurrentPlayerData.WorldsData[i].IsOpen = isOpen;

                SaveData();

                return;
            }
        }
    }

    /// <summary>
    /// Задать состояние уровня.
    /// </summary>
    /// <param name="level">Идентификатор уровня.</param>
    /// <param name="isOpen">Состояние об открытии.</param>
    /// <param name="isPassed">Состояние о прохождении.</param>
    public void SetLevelState(int world, int level, bool isOpen, bool isPassed)
    {
        for(int i = 0; i < CurrentPlayerData.WorldsData.Count; i++)
        {
            if (CurrentPlayerData.WorldsData[i].Id == world)
            {
                // This overload always passes 0 stars. Use the five-argument overload to record a
                // star count.
                CurrentPlayerData.WorldsData[i].SetLevelData(level, isOpen, isPassed, 0);

                SaveData();

                return;
            }
        }
    }

    /// <summary>
    /// Задать состояние уровня.
    /// </summary>
    /// <param name="level">Идентификатор уровня.</param>
    /// <param name="isOpen">Состояние об открытии.</param>
    /// <param name="isPassed">Состояние о прохождении.</param>
    /// <param name="starsCount">Количество собранных звёзд на уровне.</param>
    public void SetLevelState(int world, int level, bool isOpen, bool isPassed, int starsCount)
    {
        for (int i = 0; i < CurrentPlayerData.WorldsData.Count; i++)
        {
            if (CurrentPlayerData.WorldsData[i].Id == world)
            {
                // Stores the given star count along with the open and passed flags, then saves.
                CurrentPlayerData.WorldsData[i].SetLevelData(level, isOpen, isPassed, starsCount);

                SaveData();

                return;
            }
        }
    }

    /// <summary>
    /// Задать состояние о просмотренном диалоге по id.
    /// </summary>
    /// <param name="id">Идентификтор диалога.</param>
    /// <param name="value">Данные о состоянии.</param>
    public void SetDialogsShowedStateWithId(int id, bool value)
    {
        // Same find-by-id, change and save pattern as SetWorldState, applied to dialog entries.
        for (int i = 0; i < CurrentPlayerData.DialogsShowedStates.Count; i++)
        {
            if (CurrentPlayerData.DialogsShowedStates[i].Id == id)
            {
                CurrentPlayerData.DialogsShowedStates[i].Achieved = value;

                SaveData();

                return;
            }
        }
    }



    /// <summary>
    /// Задать состояние комикса.
    /// </summary>
    /// <param name="id">Идентификатор комикса.</param>
    /// <param name="value">Значение состояния.</param>
    public void SetComicsState(int id, bool value)
    {
        // Same pattern, applied to comic entries. An id that was never created is ignored.
        for (int i = 0; i < CurrentPlayerData.ComicsStates.Count; i++)
        {
            if (CurrentPlayerData.ComicsStates[i].Id == id)
            {
                CurrentPlayerData.ComicsStates[i].Achieved = value;

                SaveData();

                return;
            }
        }
    }



    /// <summary>
    /// Задать состояние предмета.
    /// </summary>
    /// <param name="id">Идентификатор предмета.</param>
    /// <param name="value">Значение состояния.</param>
    public void SetPrecastObjectState(int id, bool value)
    {
        // Same pattern, applied to item entries.
        for (int i = 0; i < CurrentPlayerData.PrecastObjectsStates.Count; i++)
        {
            if (CurrentPlayerData.PrecastObjectsStates[i].Id == id)
            {
                CurrentPlayerData.PrecastObjectsStates[i].Achieved = value;

                SaveData();

                return;
            }
        }
    }

    /// <summary>
    /// Задать состояние части предмета.
    /// </summary>
    /// <param name="id">Идентификатор части предмета.</param>
    /// <param name="value">Значение состояния.</param>
    public void SetPrecastObjectPartState(int id, bool value)
    {
        // Same pattern, applied to item part entries.
        for (int i = 0; i < CurrentPlayerData.PrecastObjectsPartsStates.Count; i++)
        {
            if (CurrentPlayerData.PrecastObjectsPartsStates[i].Id == id)
            {
                CurrentPlayerData.PrecastObjectsPartsStates[i].Achieved = value;

                SaveData();

                return;
            }
        }
    }



    /// <summary>
    /// Задать состояние побочного события.
    /// </summary>
    /// <param name="id">Идентификатор побочного события.</param>
    /// <param name="value">Значение состояния.</param>
    public void SetOtherEventState(int id, bool value)
    {
        // Same pattern, applied to side event entries.
        for (int i = 0; i < CurrentPlayerData.OtherEvents.Count; i++)
        {
            if (CurrentPlayerData.OtherEvents[i].Id == id)
            {
                CurrentPlayerData.OtherEvents[i].Achieved = value;

                SaveData();

                return;
            }
        }
    }



    /// <summary>
    /// Задать состояние обучения по id.
    /// </summary>
    /// <param name="id">Идентификтор обучения.</param>
    /// <param name="value">Данные о состоянии.</param>
    public void SetTutorialState(int id, bool value)
    {
        // Same pattern, applied to tutorial entries.
        for (int i = 0; i < CurrentPlayerData.TutorialStates.Count; i++)
        {
            if (CurrentPlayerData.TutorialStates[i].Id == id)
            {
                CurrentPlayerData.TutorialStates[i].Achieved = value;

                SaveData();

                return;
            }
        }
    }



    /// <summary>
    /// Получить данные настоящего открытого мира.
    /// </summary>
    /// <returns>Данные мира.</returns>
    public WorldData GetMaxOpenWorld()
    {
        // Keeps overwriting the result, so it returns the last open world in list order, or null
        // when no world is open.
        WorldData worldData = null;

        for (int i = 0; i < CurrentPlayerData.WorldsData.Count; i++)
        {
            if (CurrentPlayerData.WorldsData[i].IsOpen == true)
            {
                worldData = CurrentPlayerData.WorldsData[i];
            }
        }

        return worldData;
    }

    /// <summary>
    /// Получить данные настоящего открытого уровня определённого мира.
    /// </summary>
    /// <param name="worldID">Идентификатор мира.</param>
    /// <returns>Данные уровня.</returns>
    public LevelData GetMaxOpenLevel(int worldID)
    {
        LevelData levelData = null;
        // worldID is 1-based here and is converted to a list index. World N is read from
        // WorldsData[N-1], so world 2 reads WorldsData[1]. Out-of-range values return null.
        worldID--;

        if(worldID < 0 || worldID >= CurrentPlayerData.WorldsData.Count)
        {
            return null;
        }

        // Keeps the last open level in list order, or null if none is open.
        for(int i = 0; i < CurrentPlayerData.WorldsData[worldID].LevelsData.Count; i++)
        {
            if(CurrentPlayerData.WorldsData[worldID].LevelsData[i].IsOpen == true)
            {
                levelData = CurrentPlayerData.WorldsData[worldID].LevelsData[i];
            }
        }

        return levelData;
    }

    /// <summary>
    /// Получить данные настоящего открытого уровня.
    /// </summary>
    /// <returns>Данные уровня.</returns>
    public LevelData GetMaxOpenLevel()
    {
        // Walks every world and level in list order and keeps the last open level found, across
        // all worlds.
        LevelData levelData = null;

        for (int i = 0; i < CurrentPlayerData.WorldsData.Count; i++)
        {
            for (int j = 0; j < CurrentPlayerData.WorldsData[i].LevelsData.Count; j++)
            {
                if (CurrentPlayerData.WorldsData[i].LevelsData[j].IsOpen == true)
                {
                    levelData = CurrentPlayerData.WorldsData[i].LevelsData[j];
                }
            }
        }

        return levelData;
    }

    /// <summary>
    /// Получить данные последнего пройденного уровня в открытом мире.
    /// </summary>
    /// <param name="worldID">Индекс мира.</param>
    /// <returns>Данные уровня.</returns>
    public LevelData GetMaxCompleteLevelInWorld(int worldID)
    {
        LevelData levelData = null;

        // worldID is used directly as a zero-based index here, unlike GetMaxOpenLevel(int). The
        // result is the end of the unbroken run of levels with stars from the start. Example:
        // stars 3,1,0,2 return the second level. A first level with 0 stars returns null.
        for (int i = 0; i < CurrentPlayerData.WorldsData[worldID].LevelsData.Count; i++)
        {
            if (CurrentPlayerData.WorldsData[worldID].LevelsData[i].StarsCount > 0)
            {
                levelData = CurrentPlayerData.WorldsData[worldID].LevelsData[i];
            }
            else
            {
                return levelData;
            }
        }

        return levelData;
    }

    /// <summary>
    /// Получить данные последнего пройденного уровня.
    /// </summary>
    /// <returns>Данные уровня.</returns>
    public LevelData GetMaxCompleteLevel()
    {
        // Starts from world 1, level 1, so the result is not null. It stops at the first level
        // without stars, going through the worlds in order. Example: two worlds with stars 3,2 and
        // 0,1 return world 1, level 2.
        LevelData levelData = CurrentPlayerData.WorldsData[0].LevelsData[0];

        for (int i = 0; i < CurrentPlayerData.WorldsData.Count; i++)
        {
            for (int j = 0; j < CurrentPlayerData.WorldsData[i].LevelsData.Count; j++)
            {
                if (CurrentPlayerData.WorldsData[i].LevelsData[j].StarsCount > 0)
                {
                    levelData = CurrentPlayerData.WorldsData[i].LevelsData[j];
                }
                else
                {
                    return levelData;
                }
            }
        }

        return levelData;
    }

    /// <summary>
    /// Получить количество пройденных уровней.
    /// </summary>
    /// <returns>Счётчик пройденных уровней.</returns>
    public int GetMaxCompleteLevelInt()
    {
        LevelData levelData = CurrentPlayerData.WorldsData[0].LevelsData[0];
        int count = 0;

        // Counts every level with stars, including those after a gap. Example: stars 3,0,2 give 2.
        for (int i = 0; i < CurrentPlayerData.WorldsData.Count; i++)
        {
            for (int j = 0; j < CurrentPlayerData.WorldsData[i].LevelsData.Count; j++)
            {
                if (CurrentPlayerData.WorldsData[i].LevelsData[j].StarsCount > 0)
                {
                    count++;
                }
            }
        }

        return count;
    }

    /// <summary>
    /// Получить данные максимального пройденного уровня.
    /// </summary>
    /// <returns>Данные уровня.</returns>
    public LevelData GetMaxCompleteLevel(WorldData worldData)
    {
        // A closed world gives null. An open world follows the same leading-run rule, starting
        // from its first level.
        if (worldData.IsOpen)
        {
            LevelData levelData = worldData.LevelsData[0];

            for (int i = 0; i < worldData.LevelsData.Count; i++)
            {
                if (worldData.LevelsData[i].StarsCount > 0)
                {
                    levelData = worldData.LevelsData[i];
                }
                else
                {
                    return levelData;
                }
            }

            return levelData;
        }

        return null;
    }

    /// <summary>
    /// Получить данные уровня.
    /// </summary>
    /// <param name="level">Идентификатор уровня.</param>
    /// <returns>Данные уровня.</returns>
    public LevelData GetLevelState(int world, int level)
    {
        // Looks up the world by Id and hands the level lookup to its GetLevelData. An unknown
        // world gives null.
        for(int i = 0; i < CurrentPlayerData.WorldsData.Count; i++)
        {
            if(CurrentPlayerData.WorldsData[i].Id == world)
            {
                return CurrentPlayerData.WorldsData[i].GetLevelData(level);
            }
        }

        return null;
    }



    /// <summary>
    /// Получить состояние диалога по id.
    /// </summary>
    /// <param name="id">Идентификтор диалога.</param>
    /// <returns>Данные о состоянии.</returns>
    public AchievedObject GetDialogsShowedStateWithId(int id)
    {
        // Returns the stored object itself. Changes made through it alter the profile in memory
        // but reach the file only at a later SaveData. An unknown id gives null.
        for (int i = 0; i < CurrentPlayerData.DialogsShowedStates.Count; i++)
        {
            if (CurrentPlayerData.DialogsShowedStates[i].Id == id)
            {
                return CurrentPlayerData.DialogsShowedStates[i];
            }
        }

        return null;
    }



    /// <summary>
    /// Получить состояние комикса.
    /// </summary>
    /// <param name="id">Идентификатор комикса.</param>
    /// <returns>Значение состояния комикса.</returns>
    public AchievedObject GetComicsState(int id)
    {
        // Same lookup as for dialogs, over the comic entries.
        for (int i = 0; i < CurrentPlayerData.ComicsStates.Count; i++)
        {
            if (CurrentPlayerData.ComicsStates[i].Id == id)
            {
                return CurrentPlayerData.ComicsStates[i];
            }
        }

        return null;
    }



    /// <summary>
    /// Получить состояние предмета.
    /// </summary>
    /// <param name="id">Идентификатор предмета.</param>
    /// <returns>Значение состояния.</returns>
    public AchievedObject GetPrecastObjectState(int id)
    {
        // Same lookup, over the item entries.
        for (int i = 0; i < CurrentPlayerData.PrecastObjectsStates.Count; i++)
        {
            if (CurrentPlayerData.PrecastObjectsStates[i].Id == id)
            {
                return CurrentPlayerData.PrecastObjectsStates[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Получить состояние части предмета.
    /// </summary>
    /// <param name="id">Идентификатор части предмета.</param>
    /// <returns>Значение состояния.</returns>
    public AchievedObject GetPrecastObjectPartState(int id)
    {
        // Same lookup, over the item part entries.
        for (int i = 0; i < CurrentPlayerData.PrecastObjectsPartsStates.Count; i++)
        {
            if (CurrentPlayerData.PrecastObjectsPartsStates[i].Id == id)
            {
                return CurrentPlayerData.PrecastObjectsPartsStates[i];
            }
        }

        return null;
    }



    /// <summary>
    /// Получить событие по id.
    /// </summary>
    /// <param name="id">Идентификтор побочного события.</param>
    /// <returns>Данные о возможном побочном событии.</returns>
    public AchievedObject GetOtherEvent(int id)
    {
        // Same lookup, over the side event entries.
        for (int i = 0; i < CurrentPlayerData.OtherEvents.Count; i++)
        {
            if (CurrentPlayerData.OtherEvents[i].Id == id)
            {
                return CurrentPlayerData.OtherEvents[i];
            }
        }

        return null;
    }



    /// <summary>
    /// Получить состояние обучения по id.
    /// </summary>
    /// <param name="id">Идентификтор обучения.</param>
    /// <returns>Данные о состоянии.</returns>
    public AchievedObject GetTutorialStates(int id)
    {
        // Same lookup, over the tutorial entries.
        for (int i = 0; i < CurrentPlayerData.TutorialStates.Count; i++)
        {
            if (CurrentPlayerData.TutorialStates[i].Id == id)
            {
                return CurrentPlayerData.TutorialStates[i];
            }
        }

        return null;
    }



    /// <summary>
    /// Получить максимальный номер открытой настоящей части мира.
    /// </summary>
    /// <returns>Максимальный номер открытой настоящей части мира.</returns>
    public int GetMaxOpenBack()
    {
        int back = 0;
        WorldData maxWorldData = GetMaxOpenWorld();

        // Each world has two halves numbered in sequence, so world N owns halves 2N-1 and 2N. The
        // second half counts as reached once level LevelsInWorldCount/2 (at index
        // LevelsInWorldCount/2-1) is open. Example: with 10 levels per world, world 2 gives 4 if
        // level 5 is open, otherwise 3.
        if (maxWorldData.LevelsData[Game.LevelsInWorldCount / 2 - 1].IsOpen == true)
        {
            back = maxWorldData.Id * 2;
        }
        else
        {
            back = maxWorldData.Id * 2 - 1;
        }

        return back;
    }

    /// <summary>
    /// Получить номер настоящей части мира по данным выбранного игрока.
    /// </summary>
    /// <returns>Номер настоящей части мира.</returns>
    public int GetCurrentBack()
    {
        int currentWorld = CurrentPlayerData.CurrentWorld;
        // A 1-based CurrentLevel at or past LevelsInWorldCount/2 is in the second half. The sum
        // equals 2*CurrentWorld-1 plus the half. Example: with 10 levels, world 2, level 5 gives
        // 2+1+1 = 4, and level 4 gives 2+0+1 = 3.
        int partOfWorld = (CurrentPlayerData.CurrentLevel < Game.LevelsInWorldCount / 2 ? 0 : 1);
        int mulWorldBuff = (CurrentPlayerData.CurrentWorld - 1);

        return (currentWorld + partOfWorld + mulWorldBuff);
    }
}
