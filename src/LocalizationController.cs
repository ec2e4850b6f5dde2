/*
 * At Start, calls LocalizeText on each listed LocalizationModule in order, so every listed text is
 * set once when this component starts.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocalizationController : MonoBehaviour
{
    [SerializeField] private List<LocalizationModule> localizationKeys = null;

    public List<LocalizationModule> LocalizationKeys { get => localizationKeys; set => localizationKeys = value; }

    void Start()
    {
        for (int i = 0; i < LocalizationKeys.Count; i++)
            LocalizationKeys[i].LocalizeText();
    }
}
