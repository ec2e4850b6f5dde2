/*
 * Handles one step of a tutorial and reports the player's actions through UnityEvents assigned in
 * the inspector. Each lifecycle method fires its own event and resets the idle timer and the press
 * flag. While the step is enabled, Update fires an idle event after each stretch of inactivity and
 * fires left or right click events on release. Coroutines watch grid cells and precast parts until
 * all are done. Buttons in Objects forward their clicks to ButtonEvent only while the step is
 * enabled, because OnEnable adds that listener and OnDisable removes it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TutorialStep : MonoBehaviour
{
    [Header("Action")]
    [SerializeField]
    private bool onMouseButtonDown;
    [SerializeField]
    private List<Button> objects;
    /// <summary>
    /// Seconds of inactivity before NoActionEvent fires. The event then repeats after each such
    /// interval while the player stays idle.
    /// </summary>
    [SerializeField]
    private float maxNoActionTime;
    [SerializeField]
    private float currentNoActionTime;
    /// <summary>
    /// Grid coordinates into GameplayController.Instance.Cells, with x as the first index and y as
    /// the second, truncated to whole numbers.
    /// </summary>
    [SerializeField]
    private List<Vector2> cellsToMonitor;

    [Header("Animation")]
    [SerializeField]
    [Space(10)]
    private Animator animators;

    [Header("Events")]
    [Space(10)]
    [SerializeField]
    private UnityEvent awaken;
    [SerializeField]
    private UnityEvent starting;
    [SerializeField]
    private UnityEvent updating;
    [SerializeField]
    private UnityEvent enabled;
    [SerializeField]
    private UnityEvent disabled;
    [SerializeField]
    private UnityEvent leftMouseButtonDown;
    [SerializeField]
    private UnityEvent rightMouseButtonDown;
    [SerializeField]
    private UnityEvent buttonEvent;
    [SerializeField]
    private UnityEvent noActionEvent;
    [SerializeField]
    private UnityEvent disableActionEvent;
    [SerializeField]
    private UnityEvent cellsDoneEvent;
    [SerializeField]
    private UnityEvent precastObjectPartsDoneEvent;

    [Header("Other")]
    [SerializeField]
    private List<PrecastObjectPart> precastObjectParts;
    [SerializeField]
    private List<UnityEvent> otherEvents;

    public bool OnMouseButtonDown { get => onMouseButtonDown; set => onMouseButtonDown = value; }
    public List<Button> Objects { get => objects; set => objects = value; }
    public float MaxNoActionTime { get => maxNoActionTime; set => maxNoActionTime = value; }
    public float CurrentNoActionTime { get => currentNoActionTime; set => currentNoActionTime = value; }
    public List<Vector2> CellsToMonitor { get => cellsToMonitor; set => cellsToMonitor = value; }
    public Animator Animator { get => animators; set => animators = value; }
    public UnityEvent Awaken { get => awaken; set => awaken = value; }
    private UnityEvent Starting { get => starting; set => starting = value; }
    private UnityEvent Updating { get => updating; set => updating = value; }
    public UnityEvent Enabled { get => enabled; set => enabled = value; }
    public UnityEvent Disabled { get => disabled; set => disabled = value; }
    public UnityEvent LeftMouseButtonDown { get => leftMouseButtonDown; set => leftMouseButtonDown = value; }
    public UnityEvent RightMouseButtonDown { get => rightMouseButtonDown; set => rightMouseButtonDown = value; }
    public UnityEvent ButtonEvent { get => buttonEvent; set => buttonEvent = value; }
    public UnityEvent NoActionEvent { get => noActionEvent; set => noActionEvent = value; }
    public UnityEvent DisableActionEvenet { get => disableActionEvent; set => disableActionEvent = value; }
    public UnityEvent CellsDoneEvent { get => cellsDoneEvent; set => cellsDoneEvent = value; }
    public UnityEvent PrecastObjectPartsDoneEvent { get => precastObjectPartsDoneEvent; set => precastObjectPartsDoneEvent = value; }
    public List<PrecastObjectPart> PrecastObjectParts { get => precastObjectParts; set => precastObjectParts = value; }
    public List<UnityEvent> OtherEvents { get => otherEvents; set => otherEvents = value; }

    public void Initialize()
    {
        for (int i = 0; i < Objects.Count; i++)
        {
            // The listener is the Invoke method of the ButtonEvent object present at this moment.
            // If ButtonEvent is replaced while the step is enabled, Finalize removes the new
            // object's delegate and leaves this one attached.
            Objects[i].onClick.AddListener(ButtonEvent.Invoke);
        }
    }

    public void Finalize()
    {
        for (int i = 0; i < Objects.Count; i++)
        {
            Objects[i].onClick.RemoveListener(ButtonEvent.Invoke);
        }
    }

    #region Unity Events
    void Awake()
    {
        Awaken.Invoke();

        CurrentNoActionTime = 0;
        OnMouseButtonDown = false;
    }

    // Start is called before the first frame update
    void Start()
    {
        Starting.Invoke();

        CurrentNoActionTime = 0;
        OnMouseButtonDown = false;
    }

    // Update is called once per frame
    void Update()
    {
        CurrentNoActionTime += Time.deltaTime;

        // Example: with MaxNoActionTime 5 and no clicks, NoActionEvent fires at about 5, 10 and 15
        // seconds. A pending press holds it back, and with a value of 0 it fires every frame.
        if (OnMouseButtonDown == false && CurrentNoActionTime >= MaxNoActionTime)
        {
            NoActionEvent.Invoke();
            CurrentNoActionTime = 0;
        }

        // Clicks count only while the controller allows them, so a press made while clicks are
        // locked is not recorded.
        if (TutorialController.Instance.IsClickAvailable)
        {
            // A press of either button only sets the flag. The events fire on release, so a
            // release with no recorded press does nothing.
            if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
            {
                OnMouseButtonDown = true;
            }

            // A left release takes priority when both buttons are released in the same frame. Both
            // branches also fire DisableActionEvenet and restart the idle timer.
            if (Input.GetMouseButtonUp(0) && OnMouseButtonDown)
            {
                LeftMouseButtonDown.Invoke();
                DisableActionEvenet.Invoke();

                CurrentNoActionTime = 0;
                OnMouseButtonDown = false;
            }
            else if (Input.GetMouseButtonUp(1) && OnMouseButtonDown)
            {
                RightMouseButtonDown.Invoke();
                DisableActionEvenet.Invoke();

                CurrentNoActionTime = 0;
                OnMouseButtonDown = false;
            }
        }
    }

    private void OnEnable()
    {
        Initialize();
        Enabled.Invoke();

        // DisableActionEvenet also fires on disable, after each click and in ActiveEvent.
        DisableActionEvenet.Invoke();

        CurrentNoActionTime = 0;
        OnMouseButtonDown = false;

        // Disabling the step stops its coroutines, so the monitors start again on each enable.
        if (CellsToMonitor.Count > 0)
            StartCoroutine(Monitor());

        if (PrecastObjectParts.Count > 0)
            StartCoroutine(MonitorPrecastObjectParts());
    }

    private void OnDisable()
    {
        Finalize();
        Disabled.Invoke();

        DisableActionEvenet.Invoke();

        CurrentNoActionTime = 0;
        OnMouseButtonDown = false;
    }
    #endregion

    #region Actions
    public IEnumerator MonitorPrecastObjectParts()
    {
        while (true)
        {
            int counter = 0;

            for (int i = 0; i < PrecastObjectParts.Count; i++)
            {
                if (PrecastObjectParts[i].IsFixed)
                {
                    counter++;
                }
            }

            // An empty list would fire immediately, but OnEnable only runs this when the list is
            // non-empty.
            if (counter == PrecastObjectParts.Count)
            {
                PrecastObjectPartsDoneEvent.Invoke();
                StopCoroutine(MonitorPrecastObjectParts());
                // The break ends the loop after the event fires, so each enable reports completion
                // at most once.
                break;
            }

            yield return null;
        }
    }

    public IEnumerator Monitor()
    {
        while (true)
        {
            int counter = 0;
            for (int i = 0; i < CellsToMonitor.Count; i++)
            {
                // Every listed cell is checked again each frame, so completion is noticed in the
                // first frame in which all of them report IsDone.
                if (GameplayController.Instance.Cells[(int)CellsToMonitor[i].x][(int)CellsToMonitor[i].y].IsDone == true)
                {
                    counter++;
                }
            }

            if (counter == CellsToMonitor.Count)
            {
                CellsDoneEvent.Invoke();
                StopCoroutine(Monitor());
                break;
            }

            yield return null;
        }
    }

    public void RestartAnimation(string name)
    {
        if (Animator != null)
        {
            // Layer -1 plays the first state with this name on any layer, and a normalized time of
            // 0 starts it from the beginning.
            Animator.Play(name, -1, 0f);
        }
    }

    public void ActiveOtherEvent(int value)
    {
        try
        {
            // An index outside OtherEvents, or an exception thrown by a listener, is swallowed.
            OtherEvents[value].Invoke();
        }
        catch { }
    }

    public void ActiveEvent(int value)
    {
        try
        {
            // With an invalid index, the exception also skips DisableActionEvenet and the timer
            // reset.
            OtherEvents[value].Invoke();
            DisableActionEvenet.Invoke();
            CurrentNoActionTime = 0;
        }
        catch { }
    }
    #endregion
}
