/*
 * Serializable record pairing an integer id with an achieved flag; Unity serializes the private
 * fields, and the properties read and write them directly.
 */
using System;
using UnityEngine;

[Serializable]
public class AchievedObject
{
    [SerializeField] private int id;
    [SerializeField] private bool achieved;

    public int Id { get => id; set => id = value; }
    public bool Achieved { get => achieved; set => achieved = value; }

    public AchievedObject() { }
    public AchievedObject(int id, bool achieved) { Id = id; Achieved = achieved; }
}
