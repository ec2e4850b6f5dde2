/*
 * Shows one tutorial's steps one at a time. ActivateStep hides every step and then shows the one
 * at CurrentStep, or deactivates the whole page once CurrentStep is past the last step. Start
 * shows the stored step, NextStep advances by one and Reset returns to the first step.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialPage : MonoBehaviour
{
    [SerializeField]
    private int pageLevel;
    [SerializeField]
    private int id;
    [SerializeField]
    private bool isAuto;
    [SerializeField]
    private bool isRepeatable;
    [SerializeField]
    private List<TutorialStep> pageSteps;
    [SerializeField]
    private int currentStep;

    public int PageLevel { get => pageLevel; set => pageLevel = value; }
    public int Id { get => id; set => id = value; }
    public bool IsAuto { get => isAuto; set => isAuto = value; }
    public bool IsRepeatable { get => isRepeatable; set => isRepeatable = value; }
    public List<TutorialStep> PageSteps { get => pageSteps; set => pageSteps = value; }
    public int CurrentStep { get => currentStep; set => currentStep = value; }


    private void Start()
    {
        ActivateStep();
    }

    public void NextStep()
    {
        CurrentStep++;
        ActivateStep();
    }

    private void ActivateStep()
    {
        for (int i = 0; i < PageSteps.Count; i++)
        {
            PageSteps[i].gameObject.SetActive(false);
        }

        // With 3 steps, CurrentStep 2 shows the last step and CurrentStep 3 hides the page.
        if (CurrentStep < PageSteps.Count)
        {
            PageSteps[CurrentStep].gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void Reset()
    {
        CurrentStep = 0;
        ActivateStep();
    }
}
