/*
 * Shows a comic as a sequence of frame objects, one visible at a time, with a caption fetched from
 * the localizer by comic index and 1-based frame number. On start it shows the current frame and
 * records the comic as seen in the player's progress. Each NextFrame call hides every frame and
 * shows the next one. Passing the last frame closes the comic.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class Comics : Window
{
    #region PROPERTIES

    #region Public

    [SerializeField] private int index;
    [SerializeField] private GameObject mainWindow;
    [SerializeField] private List<GameObject> frames;
    [SerializeField] private TextMeshProUGUI comicsText;

    [SerializeField] private int currentFrame;

    public int Index { get => index; set => index = value; }
    public GameObject MainWindow { get => mainWindow; set => mainWindow = value; }
    public List<GameObject> Frames { get => frames; set => frames = value; }
    public TextMeshProUGUI ComicsText { get => comicsText; set => comicsText = value; }
    public int CurrentFrame { get => currentFrame; set => currentFrame = value; }

    #endregion

    #endregion

    #region UNITY EVENTS

    private void Start()
    {
        EnableFrame(CurrentFrame);
        // The comic is marked as seen as soon as it starts, so it counts as achieved even if the
        // player leaves before the last frame.
        PlayerController.Instance.SetComicsState(Index,true);
    }

    #endregion

    public void NextFrame()
    {
        CurrentFrame++;

        if (CurrentFrame < Frames.Count)
        {
            for (int i=0; i< Frames.Count; i++)
            {
                Frames[i].SetActive(false);
            }

            EnableFrame(CurrentFrame);
        }
        else
        {
            // Closing resets any running tutorial and destroys the root object. For every index
            // except 1 and 6 it also reloads the active scene.
            Close();
        }
    }

    public void Close()
    {
        if (TutorialController.Instance != null)
        {
            TutorialController.Instance.Reset();
        }

        Destroy(MainWindow);

        if (Index !=1 && Index != 6)
        {
            ScenesController.LoadScene(ScenesController.GetActiveSceneName());
        }
    }

    private void EnableFrame(int value)
    {
        Frames[value].SetActive(true);
        // The caption key uses the 1-based frame number, so comic 3 at frame index 0 reads
        // "comics_3_step_1".
        ComicsText.text = Localizator.GetText("comics_" + Index + "_step_" + (value + 1));
    }
}
