/*
 * Moves up to three title-screen layers toward targets taken from the mouse position, each layer
 * with its own range and step size. Nothing moves while any game window is open.
 */
using UnityEngine;

public class TitleObjectMover : MonoBehaviour
{
    #region Variables
    [SerializeField]
    private GameObject backObject;
    [SerializeField]
    private GameObject midObject;
    [SerializeField]
    private GameObject frontObject;

    [SerializeField]
    private float sensitivityBack;
    [SerializeField]
    private float sensitivityMid;
    [SerializeField]
    private float sensitivityFront;

    [SerializeField]
    private bool enableBackMove;
    [SerializeField]
    private bool enableMidMove;
    [SerializeField]
    private bool enableFrontMove;
    #endregion

    #region Properties
    public GameObject BackObject { get => backObject; set => backObject = value; }
    public GameObject MidObject { get => midObject; set => midObject = value; }
    public GameObject FrontObject { get => frontObject; set => frontObject = value; }
    public float SensitivityBack { get => sensitivityBack; set => sensitivityBack = value; }
    public float SensitivityMid { get => sensitivityMid; set => sensitivityMid = value; }
    public float SensitivityFront { get => sensitivityFront; set => sensitivityFront = value; }
    public bool EnableBackMove { get => enableBackMove; set => enableBackMove = value; }
    public bool EnableMidMove { get => enableMidMove; set => enableMidMove = value; }
    public bool EnableFrontMove { get => enableFrontMove; set => enableFrontMove = value; }
    #endregion

    #region Functions
    /// <summary>
    /// Maps a screen x coordinate onto 0 to 4 across the screen width, then clamps it. With a width
    /// of 1920, x = 960 gives 2, which stays 2 within -3 to 3 but becomes 1 within -1 to 1.
    /// </summary>
    private float ClampX(float position, float min, float max)
    {
        position = (position / Screen.width) * 4;
        return Mathf.Clamp(position, min, max);
    }
    /// <summary>
    /// Same mapping as ClampX, but over the screen height.
    /// </summary>
    private float ClampY(float position, float min, float max)
    {
        position = (position / Screen.height) * 4;
        return Mathf.Clamp(position, min, max);
    }
    #endregion

    #region Unity Events
    private void Update()
    {
        if (Game.AnyWindowActive == false)
        {
            Vector3 backPosition = new Vector3(ClampX(Input.mousePosition.x, -3f, 3f), ClampY(Input.mousePosition.y, -2.5f, 2.5f), 0);
            Vector3 midPosition = new Vector3(ClampX(Input.mousePosition.x, -1f, 1f), ClampY(Input.mousePosition.y, -2f, 2f), 0);
            // The front layer's y range of -0.5 to 1 is asymmetric. Its target is negated below,
            // so the front layer moves opposite to the mouse.
            Vector3 frontPosition = new Vector3(ClampX(Input.mousePosition.x, -3.5f, 3.5f), ClampY(Input.mousePosition.y, -.5f, 1f), 0);

            // MoveTowards moves at most the sensitivity per frame, not per second, so the speed
            // follows the frame rate.
            if (EnableBackMove)
                BackObject.transform.localPosition = Vector3.MoveTowards(BackObject.transform.localPosition, backPosition, SensitivityBack);

            if (EnableMidMove)
                MidObject.transform.localPosition = Vector3.MoveTowards(MidObject.transform.localPosition, midPosition, SensitivityMid);

            if (EnableFrontMove)
                FrontObject.transform.localPosition = Vector3.MoveTowards(FrontObject.transform.localPosition, -frontPosition, SensitivityFront);
        }
    }
    #endregion
}
