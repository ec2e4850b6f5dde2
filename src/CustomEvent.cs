/*
 * Serializable pair of a name and a UnityEvent, which AnimationEvents invokes either by list index
 * or by matching Name.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class CustomEvent
{
    [SerializeField] private string name;

    [Space]
    [SerializeField] private UnityEvent mainEvent = null;

    public string Name { get => name; set => name = value; }
    public UnityEvent MainEvent { get => mainEvent; set => mainEvent = value; }
}
