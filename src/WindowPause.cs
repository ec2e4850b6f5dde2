/*
 * A pause window. While enabled it blocks clicks in any active dialog or tutorial, raises
 * Game.AnyWindowActive so map and select widgets ignore input, and pauses the music track.
 * Disabling it undoes each of these.
 */
using UnityEngine;

public class WindowPause : Window
{
  private void OnEnable()
  {
    if (DialogsController.Instance != null && DialogsController.Instance.CurrentPage != null)
    {
      // Blocked only when a dialog page is actually showing, so dialogs that are not running are
      // left alone.
      DialogsController.Instance.IsClickAvailable = false;
    }

    if (TutorialController.Instance != null && TutorialController.Instance.TutorialIsActive())
    {
      TutorialController.Instance.IsClickAvailable = false;
    }

    Game.AnyWindowActive = true;

    AudioController.PauseTrack();
  }

  private void OnDisable()
  {
    if (DialogsController.Instance != null && DialogsController.Instance.CurrentPage != null)
    {
      DialogsController.Instance.UnLockClick();
    }

    if (TutorialController.Instance != null && TutorialController.Instance.TutorialIsActive())
    {
      TutorialController.Instance.UnLockClick();
    }

    Game.AnyWindowActive = false;

    AudioController.ResumeTrack();
  }

  private void FixedUpdate()
  {
    // Sets the flag again every physics step, so if other code clears it the window still counts
    // as active.
    Game.AnyWindowActive = true;
  }

  public void Destroy()
  {
    // Resumes the music before the object is removed.
    AudioController.ResumeTrack();

    Destroy(gameObject);
  }
}
