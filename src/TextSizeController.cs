/*
 * Gives a group of TextMeshPro texts one shared font size, the smallest among them, shortly after
 * start. Example: sizes 24, 18 and 30 all become 18, with 18 also set as each text's maximum.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class TextSizeController : MonoBehaviour
{
    [SerializeField]
    private List<TextMeshProUGUI> texts;
    #region Properties

    public List<TextMeshProUGUI> Texts
    {
        get
        {
            return this.texts;
        }
    }

    [SerializeField]
    private float minSize;

    public float MinSize
    {
        get
        {
            return this.minSize;
        }
        set
        {
            this.minSize = value;
        }
    }
    #endregion Properties

    IEnumerator Start ()
    {
        yield return new WaitForSeconds(0.05f);

        // 999 is the starting bound; with an empty list it stays 999 and no text changes.
        this.MinSize = 999;

        for (int i = 0; i < this.texts.Count; i++)
        {
            if (this.texts[i].fontSize < this.MinSize)
            {
                this.MinSize = this.texts[i].fontSize;
            }
        }

        for (int i = 0; i < this.texts.Count; i++)
        {
            this.texts[i].fontSizeMax = this.MinSize;
            this.texts[i].fontSize = this.MinSize;
        }
    }
}
