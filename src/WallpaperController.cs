/*
 * Shows a gallery of background images that unlock with game progress and can set the selected one
 * as the Windows desktop wallpaper. SetBack drives the view: it picks the sprite for CurrentBack,
 * shows a lock overlay or the set button, and enables the browse buttons by position. SetWallpaper
 * passes the index to Set, which writes the style into the user's registry and calls user32's
 * SystemParametersInfo with the image path. A separate coroutine runs an AppleScript command
 * through osascript after leaving fullscreen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
public class WallpaperController : MonoBehaviour
{
    public enum Style : int
    {
        Tiled,
        Centered,
        Stretched
    }

    /// <summary>
    /// Win32 call; with SPI_SETDESKWALLPAPER the string argument is the path of the new wallpaper
    /// image.
    /// </summary>
    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    static extern int SystemParametersInfo(int uAction, int uParam, string lpvParam, int fuWinIni);

    private const int SPI_SETDESKWALLPAPER = 20;
    private const int SPIF_UPDATEINIFILE = 0x01;
    /// <summary>
    /// Combined with SPIF_UPDATEINIFILE so the change is stored in the user profile and broadcast
    /// to other windows.
    /// </summary>
    private const int SPIF_SENDWININICHANGE = 0x02;

    public void Set(int index, Style style)
    {
        // The file is found by the sprite's name, so each sprite needs a .jpg of the same name
        // under Resources/Backgrounds in the data folder.
        string bgPath = Application.dataPath + "/Resources/Backgrounds/" + backgrounds[index].name + ".jpg";
        RegistryKey key = Registry.CurrentUser.OpenSubKey("Control Panel\\Desktop", true);
        // Registry strings per style, as WallpaperStyle/TileWallpaper: Stretched 2/0, Centered
        // 1/0, Tiled 1/1.
        if (style == Style.Stretched)
        {
            key.SetValue(@"WallpaperStyle", 2.ToString());
            key.SetValue(@"TileWallpaper", 0.ToString());
        }
        if (style == Style.Centered)
        {
            key.SetValue(@"WallpaperStyle", 1.ToString());
            key.SetValue(@"TileWallpaper", 0.ToString());
        }
        if (style == Style.Tiled)
        {
            key.SetValue(@"WallpaperStyle", 1.ToString());
            key.SetValue(@"TileWallpaper", 1.ToString());
        }
        key.Dispose();
        // Any exception from the native call is discarded, and its return value is not checked.
        try
        {
            SystemParametersInfo(SPI_SETDESKWALLPAPER, 0, bgPath, SPIF_UPDATEINIFILE | SPIF_SENDWININICHANGE);
        }
        catch { }
    }


    [SerializeField]
    private GameObject wallpapersWindow;

    [SerializeField]
    private Image backgroundImage;

    [SerializeField]
    private GameObject lockBackgroundObject;

    [SerializeField]
    private GameObject setWallpaperButton;

    [SerializeField]
    private List<Sprite> backgrounds;

    [SerializeField]
    private ButtonState nextButton;

    [SerializeField]
    private ButtonState previousButton;

    /// <summary>
    /// Index into backgrounds; NextBack and PreviosBack change it by one and leave the range to
    /// SetBack, which disables the button at each end.
    /// </summary>
    [SerializeField]
    private int currentBack;

    [SerializeField]
    private InputField scriptText;

    #region Properties

    public GameObject WallpapersWindow
    {
        get
        {
            return this.wallpapersWindow;
        }
        set
        {
            this.wallpapersWindow = value;
        }
    }

    public Image BackgroundImage
    {
        get
        {
            return this.backgroundImage;
        }
        set
        {
            this.backgroundImage = value;
        }
    }

    public GameObject LockBackgroundObject
    {
        get
        {
            return this.lockBackgroundObject;
        }
        set
        {
            this.lockBackgroundObject = value;
        }
    }
    public GameObject SetWallpaperButton
    {
        get
        {
            return this.setWallpaperButton;
        }
        set
        {
            this.setWallpaperButton = value;
        }
    }

    public List<Sprite> Backgrounds
    {
        get
        {
            return this.backgrounds;
        }
        set
        {
            this.backgrounds = value;
        }
    }

    public ButtonState NextButton
    {
        get
        {
            return this.nextButton;
        }
        set
        {
            this.nextButton = value;
        }
    }

    public ButtonState PreviousButton
    {
        get
        {
            return this.previousButton;
        }
        set
        {
            this.previousButton = value;
        }
    }

    public int CurrentBack
    {
        get
        {
            return this.currentBack;
        }
        set
        {
            this.currentBack = value;
        }
    }
    #endregion Properties

    /// <summary>
    /// Refreshes the view at load; it reads PlayerController.Instance, which must exist by then.
    /// </summary>
    private void Awake()
    {
        SetBack();
    }

    public void EnableWallpaperWindow(bool value)
    {
        this.WallpapersWindow.SetActive(value);

        if(value)
        {
            this.CurrentBack = 0;

            SetBack();
        }
    }

    public void NextBack()
    {
        this.CurrentBack++;

        SetBack();
    }

    public void PreviosBack()
    {
        this.CurrentBack--;

        SetBack();
    }

    /// <summary>
    /// Does nothing until a player exists. Background n unlocks once the highest completed level is
    /// at least n × 30: with 45 levels done, index 1 (needs 30) is open and index 2 (needs 60)
    /// shows the lock.
    /// </summary>
    public void SetBack()
    {
        if(PlayerController.Instance.Players.Count > 0)
        { 
            bool canSet = PlayerController.Instance.GetMaxCompleteLevelInt() >= this.CurrentBack * 30;

            this.LockBackgroundObject.SetActive(!canSet);
            this.SetWallpaperButton.SetActive(canSet);
        
            this.BackgroundImage.sprite = this.Backgrounds[this.CurrentBack];

            if(this.CurrentBack == 0)
            {
                this.PreviousButton.Disabled();
            }
            else
            {
                this.PreviousButton.Enabled();
            }

            if(this.CurrentBack == this.Backgrounds.Count - 1)
            {
                this.NextButton.Disabled();
            }
            else
            {
                this.NextButton.Enabled();
            }
        }
    }

    public void SetWallpaper()
    {
        Set(this.CurrentBack, Style.Stretched);
    }

    /// <summary>
    /// Leaves fullscreen for half a second around launching osascript, then restores the earlier
    /// mode; the command goes to -e inside single quotes, and the process is not waited on.
    /// </summary>
    private IEnumerator SetWallpaperOnMac(string command)
    {
        bool tempFullScreenState = Screen.fullScreen;
        Screen.fullScreen = false;

        yield return new WaitForSeconds(0.5f);

        var scriptProcess = new Process
        {
            StartInfo = new ProcessStartInfo
            {
                FileName = "osascript",
                Arguments = $"-e '{command}'",
                UseShellExecute = false,
                RedirectStandardOutput = true
            }
        };

        scriptProcess.Start();

        yield return new WaitForSeconds(0.5f);

        Screen.fullScreen = tempFullScreenState;

        yield return null;
    }
}
