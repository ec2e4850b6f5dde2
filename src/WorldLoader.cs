/*
 * Plays the Open animation on each enable when the highest open world id is at least this loader's
 * Id.
 */
using UnityEngine;

public class WorldLoader : MonoBehaviour
{
    public int Id;

    private void OnEnable()
    {
        if (PlayerController.Instance.GetMaxOpenWorld().Id >= Id)
        {
            GetComponent<Animator>().Play("Open");
        }
    }
}
