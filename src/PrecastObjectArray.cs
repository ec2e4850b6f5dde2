/*
 * On map load, scans every part of every rebuildable object. For each object it takes the first
 * part whose unlocking level has stars and whose one-time event has not run yet. For that part it
 * shows the matching reveal window, disables the object buttons if the part is not fixed, and
 * marks the event done. PrecastObjects holds the window objects for each object, indexed in
 * parallel with that object's parts.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class PrecastObjects
{
    [SerializeField]
    private GameObject[] listObjects;

    public GameObject[] ListObjects
    {
        get => listObjects;
        set => listObjects = value;
    }
}

public class PrecastObjectArray : MonoBehaviour
{
    [SerializeField]
    private PrecastObject[] precastArrayObjects;

    [SerializeField]
    private PrecastObjects[] precastObjectsWindows;

    [Header("Buttons")]
    [SerializeField]
    private GameObject[] guiButtons;

    [SerializeField]
    private Button[] precastArrayButton;

    [SerializeField]
    private ButtonState[] precastArrayButtonState;

    bool lastWordOne = false;

    PrecastObject[] PrecastArrayObjects
    {
        get => precastArrayObjects;
        set => precastArrayObjects = value;
    }

    PrecastObjects[] PrecastObjectsWindows
    {
        get => precastObjectsWindows;
        set => precastObjectsWindows = value;
    }

    GameObject[] GUIButtons
    {
        get => guiButtons;
        set => guiButtons = value;
    }

    Button[] PrecastArrayButton
    {
        get => precastArrayButton;
        set => precastArrayButton = value;
    }

    ButtonState[] PrecastArrayButtonState
    {
        get => precastArrayButtonState;
        set => precastArrayButtonState = value;
    }

    public void SetActivePrecastButton(bool value)
    {
        // The loop runs over PrecastArrayObjects.Length, so both button arrays need at least as
        // many entries as there are objects.
        for (int i = 0; i < PrecastArrayObjects.Length; i++)
        {
            PrecastArrayButton[i].enabled = value;
            PrecastArrayButtonState[i].enabled = value;
        }
    }

    private void Awake()
    {
        int id = 0;
        LevelData levelData = new LevelData();

        for (int i = 0; i < PrecastArrayObjects.Length; i++)
        {
            for (int j = 0; j < PrecastArrayObjects[i].PrecastObjectParts.Count; j++)
            {
                levelData = PlayerController.Instance.GetLevelState(PrecastArrayObjects[i].PrecastObjectParts[j].WorldIdToAvailable,
                                                                    PrecastArrayObjects[i].PrecastObjectParts[j].LevelIdToAvailable);

                Debug.Log(" ");

                if (levelData.IsOpen && levelData.StarsCount > 0)
                {
                    Debug.Log("Axe");

                    id = PrecastArrayObjects[i].PrecastObjectParts[j].Id;

                    // The part id doubles as the other-event id, so each part's reveal is shown at
                    // most once.
                    if (!PlayerController.Instance.GetOtherEvent(id).Achieved)
                    {
                        if (!PlayerController.Instance.GetPrecastObjectPartState(id).Achieved)
                        {
                            PrecastObjectsWindows[i].ListObjects[j].gameObject.SetActive(true);

                            // This turns off every object's button, not only the one for this
                            // object.
                            SetActivePrecastButton(false);
                        }

                        PlayerController.Instance.SetOtherEventState(id, true);

                        // The break stops at the first newly revealed part of each object; later
                        // parts wait for another load.
                        break;
                    }
                }
            }
        }

        // Reads the part at index 7 of the first object, so that object needs at least eight
        // parts.
        LevelData anchor = PlayerController.Instance.GetLevelState(PrecastArrayObjects[0].PrecastObjectParts[7].WorldIdToAvailable,
                                                            PrecastArrayObjects[0].PrecastObjectParts[7].LevelIdToAvailable);

        // If that part's level has no stars but event 8 is recorded, the event is cleared so its
        // reveal can run again later.
        if (anchor.StarsCount == 0 && PlayerController.Instance.GetOtherEvent(8).Achieved)
        {
            PlayerController.Instance.SetOtherEventState(8, false);
        }
    }
}
