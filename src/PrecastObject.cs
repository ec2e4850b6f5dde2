/*
 * Controls one object the player rebuilds from draggable parts. On Awake it reads whether the
 * object is already assembled. If it is, only AssembledEvent fires. Otherwise each part is placed
 * according to the furthest open world and completed level, and pulsing is turned on while parts
 * remain to be placed. Check marks the object assembled once every part is fixed, saves that
 * state, starts the unlock animation and fires AssemblingEvent. UpdateText keeps the
 * fixed-over-total counter current.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PrecastObject : MonoBehaviour
{
    [Space]
    [SerializeField]
    private int id;

    [Space]
    [SerializeField]
    private bool isAssembled;

    [Space]
    [SerializeField]
    private Animator animator;

    [Space]
    [SerializeField]
    private Animator nextButtonAnimator;

    [Space]
    [SerializeField]
    private GameObject assembleWindowObject;

    [Space]
    [SerializeField]
    private List<PrecastObjectPart> precastObjectParts;

    [Space]
    [SerializeField]
    private TMP_Text precastObjectPartsFixedCountText;

    [Space]
    [SerializeField]
    private List<Image> listBrokenObjects;

    [Space]
    [SerializeField]
    private List<Image> listRepairedObjects;

    [Header("Events")]
    [Space]
    [SerializeField]
    private UnityEvent assemblingEvent;

    [Space]
    [SerializeField]
    private UnityEvent assembledEvent;

    public int Id
    {
        get => id;
        set => id = value;
    }

    public bool IsAssembled
    {
        get => isAssembled;
        set => isAssembled = value;
    }

    public Animator Animator
    {
        get => animator;
        set => animator = value;
    }

    public Animator NextButtonAnimator
    {
        get => nextButtonAnimator;
        set => nextButtonAnimator = value;
    }

    public GameObject AssembleWindowObject
    {
        get => assembleWindowObject;
        set => assembleWindowObject = value;
    }

    public List<PrecastObjectPart> PrecastObjectParts
    {
        get => precastObjectParts;
        set => precastObjectParts = value;
    }

    public TMP_Text PrecastObjectPartsFixedCountText
    {
        get => precastObjectPartsFixedCountText;
        set => precastObjectPartsFixedCountText = value;
    }

    public List<Image> ListBrokenObjects
    {
        get => listBrokenObjects;
        set => listBrokenObjects = value;
    }

    public List<Image> ListRepairedObjects
    {
        get => listRepairedObjects;
        set => listRepairedObjects = value;
    }

    public UnityEvent AssemblingEvent
    {
        get => assemblingEvent;
        set => assemblingEvent = value;
    }

    public UnityEvent AssembledEvent
    {
        get => assembledEvent;
        set => assembledEvent = value;
    }

    private void Awake()
    {
        // These progress bounds decide which parts are available: the highest open world and its
        // highest completed level.
        WorldData maxOpenWorldData = PlayerController.Instance.GetMaxOpenWorld();
        LevelData maxCompleteLevelData = PlayerController.Instance.GetMaxCompleteLevel(maxOpenWorldData);

        IsAssembled = PlayerController.Instance.GetPrecastObjectState(Id).Achieved;
        if (!IsAssembled)
        {
            for (int i = 0; i < PrecastObjectParts.Count; i++)
            {
                PrecastObjectParts[i].Initialize(maxOpenWorldData.Id, maxCompleteLevelData.Id);
            }

            // Pulsing is on exactly when CheckParts returns false, that is, when every part is
            // available but some are still unfixed.
            Pulsate(!CheckParts(maxOpenWorldData.Id, maxCompleteLevelData.Id));
        }
        else
        {
            // An object that is already assembled skips part setup and pulsing.
            AssembledEvent.Invoke();
        }

        UpdateText();
    }

    public void EnableAssembleWindow(bool value)
    {
        AssembleWindowObject.SetActive(value);
    }

    public void Check()
    {
        if (!IsAssembled)
        {
            // IsAssembled ends true only if every part is fixed. The first unfixed part sets it
            // false and stops the scan, and with an empty part list it stays false.
            for (int i = 0; i < PrecastObjectParts.Count; i++)
            {
                if (PrecastObjectParts[i].IsFixed)
                {
                    IsAssembled = true;
                }
                else
                {
                    IsAssembled = false;
                    break;
                }
            }

            if (IsAssembled)
            {
                // The state is saved before the animation or the fallback scene load starts, so
                // the assembled state persists through a reload of the Map scene.
                PlayerController.Instance.SetPrecastObjectState(Id, true);

                OpenWorldWithAnimation();

                AssemblingEvent.Invoke();
            }

            UpdateText();
        }
    }

    public void OpenWorldWithAnimation()
    {
        // Without a next-button animator, the Map scene is reloaded instead of playing Unlock.
        if(NextButtonAnimator != null)
        {
            Debug.Log("Animation start");
            NextButtonAnimator.gameObject.SetActive(true);
            NextButtonAnimator.Play("Unlock");
        }
        else
        {
            SceneManager.LoadScene("Map");
        }
    }

    /// <summary>
    /// Returns false only when every part is available and at least one is not fixed; every other
    /// combination returns true. Example: 8 parts, all 8 active and 5 fixed gives false, while 6
    /// active and 5 fixed gives true.
    /// </summary>
    public bool CheckParts(int maxOpenWorldId, int maxOpenLevelId)
    {
        int countActiveParts = 0;
        int countFixedParts = 0;

        for (int i = 0; i < PrecastObjectParts.Count; i++)
        {
            if (PrecastObjectParts[i].IsActive(maxOpenWorldId, maxOpenLevelId))
            {
                countActiveParts++;
            }

            if (PrecastObjectParts[i].IsFixed)
            {
                countFixedParts++;
            }
        }

        if (countActiveParts == PrecastObjectParts.Count && countFixedParts != PrecastObjectParts.Count)
        {
            return false;
        }
        else if (countActiveParts == countFixedParts)
        {
            return true;
        }

        return true;
    }

    public void UpdateText()
    {
        int countFixedParts = 0;

        for (int i = 0; i < PrecastObjectParts.Count; i++)
        {
            if (PrecastObjectParts[i].IsFixed)
            {
                countFixedParts++;
            }
        }

        // Example: 3 of 8 parts fixed shows 3/8.
        PrecastObjectPartsFixedCountText.text = countFixedParts.ToString() + "/" + PrecastObjectParts.Count.ToString();
    }

    public void Pulsate(bool value)
    {
        // Pulsing is switched by enabling or disabling the whole Animator, which stops its updates
        // when disabled.
        Animator.enabled = value;
    }
}
