/*
 * Loads key-value strings for Game.Language from an XML table into a static dictionary that
 * GetText and GetRegexText read, and retitles the Windows game window. Until Initialize has run,
 * every lookup returns its key unchanged.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using UnityEngine;

public class Localizator
{
    [DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
    static extern System.IntPtr FindWindow(System.String lpClassName, System.String lpWindowName);

    [DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
    static extern bool SetWindowText(System.IntPtr hwnd, System.String lpString);

    private static Dictionary<string, string> text = new Dictionary<string, string>();
    public static Dictionary<string, string> Text { get => text; set => text = value; }

    public static void Initialize()
    {
        Text = new Dictionary<string, string>();

        System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
        // A null resolver stops the parser from fetching external DTDs or entities.
        doc.XmlResolver = null;

        System.Xml.XmlNodeList nodes;

        try
        {
            doc.Load(Application.dataPath + "/Resources/Localization/" + Game.Language + "/strings.xml");
        }
        catch
        {
            // If the file under the data folder fails to load for any reason, the same relative
            // path is read from Resources as a TextAsset.
            TextAsset stringsAsset = (TextAsset)Resources.Load("Localization/" + Game.Language + "/strings");
            doc.LoadXml(stringsAsset.text);
        }

        nodes = doc.GetElementsByTagName("Row");

        for (int i = 0; i < nodes.Count; i++)
        {
            // Each Row's first cell supplies the key and its last cell supplies the value. Empty
            // keys are skipped, and when a key repeats, the first row wins.
            if (!Text.ContainsKey(nodes[i].FirstChild.FirstChild.InnerText) && nodes[i].FirstChild.FirstChild.InnerText.Length >= 1)
                Text.Add(nodes[i].FirstChild.FirstChild.InnerText, nodes[i].LastChild.FirstChild.InnerText);
        }

        #region Window naming
        // Finds the window titled Application.productName and gives it the localized
        // "windowname_pc" text.
        SetWindowText(FindWindow(null, Application.productName), GetText("windowname_pc"));
        #endregion
    }

    public static string GetText(string key)
    {
        if (Text.ContainsKey(key))
            return Text[key];

        return key;
    }

    public static string GetRegexText(string key, string symbol, string replace)
    {
        // symbol is placed in the pattern as is, so any regex metacharacters in it keep their
        // meaning. With symbol "N" and replace "5", "Level N." becomes "Level 5".
        return Regex.Replace(GetText(key), "(" + symbol + @"\.?)", replace);
    }
}
