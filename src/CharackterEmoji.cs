using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One dialog character's emotion objects, found by the character's id.
/// </summary>
[Serializable]
public class CharackterEmoji
{
    [SerializeField] private char characterID;
    [SerializeField] private List<CharacterEmotion> characterEmotions;

    public char CharacterID { get => characterID; set => characterID = value; }
    public List<CharacterEmotion> CharacterEmotions { get => characterEmotions; set => characterEmotions = value; }

    /// <summary>
    /// The object that shows one emotion.
    /// </summary>
    [Serializable]
    public class CharacterEmotion
    {
        [SerializeField] private EmojiType emojiIndex;
        [SerializeField] private GameObject characterEmotions;

        public EmojiType EmojiIndex { get => emojiIndex; set => emojiIndex = value; }
        public GameObject CharacterEmotions { get => characterEmotions; set => characterEmotions = value; }
    }
}
