/*
 * Base hover effect for select tiles: scales the object toward ScaleFactor on pointer enter and
 * back to ScaleNormal on exit. Pulsate alternates between the two one step per frame. Subclasses
 * such as LevelWindowSelect and WorldWindowSelect inherit these coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WindowSelect : MonoBehaviour
{
  [SerializeField]
  private Vector3 scaleFactor = new Vector3(1.1f, 1.1f, 1.1f);
  [SerializeField]
  private Vector3 scaleNormal = new Vector3(1f, 1f, 1f);
  [SerializeField]
  private float scaleNormalSpeed = 0.1f;
  [SerializeField]
  private float scaleSpeed = 0.01f;
  [SerializeField]
  private float pulsateSpeed = 0.025f;

  public Vector3 ScaleFactor { get { return scaleFactor; } set { scaleFactor = value; } }
  public Vector3 ScaleNormal { get { return scaleNormal; } set { scaleNormal = value; } }
  public float ScaleNormalSpeed { get { return scaleNormalSpeed; } set { scaleNormalSpeed = value; } }
  public float ScaleSpeed { get { return scaleSpeed; } set { scaleSpeed = value; } }
  public float PulsateSpeed { get { return pulsateSpeed; } set { pulsateSpeed = value; } }

  public void OnMouseEnter()
  {
    if (Game.AnyWindowActive)
    {
      return;
    }
    StartCoroutine(Scale());
  }

  public void OnMouseExit()
  {
    StartCoroutine(Normalize());
  }

  public bool EqualsVector(Vector3 v1, Vector3 v2)
  {
    // Each axis is compared with Mathf.Approximately, so float rounding from MoveTowards does not
    // keep the loops running.
    return Mathf.Approximately(v1.x, v2.x) && Mathf.Approximately(v1.y, v2.y) && Mathf.Approximately(v1.z, v2.z);
  }

  public IEnumerator Scale()
  {
    // The whole loop runs before the one yield, so the scale reaches its target within the first
    // frame of the coroutine.
    while (!EqualsVector(gameObject.transform.localScale, ScaleFactor))
    {
      gameObject.transform.localScale = Vector3.MoveTowards(gameObject.transform.localScale, ScaleFactor, ScaleSpeed);
    }

    yield return null;
  }

  public IEnumerator Normalize()
  {
    while (!EqualsVector(gameObject.transform.localScale, ScaleNormal))
    {
      gameObject.transform.localScale = Vector3.MoveTowards(gameObject.transform.localScale, ScaleNormal, ScaleNormalSpeed);
    }
    yield return null;
  }

  public IEnumerator Pulsate()
  {
    var growing = true;
    // Never ends by itself; it stops only when the coroutine is stopped or the object is disabled.
    while (true)
    {
      if (growing)
      {
        if (!EqualsVector(gameObject.transform.localScale, ScaleFactor))
        {
          // MoveTowards limits the length of the whole vector, so each axis moves less than
          // pulsateSpeed. Going from 1 to 1.1 on all three axes is 0.173 long, which takes 7 steps
          // of 0.025.
          gameObject.transform.localScale = Vector3.MoveTowards(gameObject.transform.localScale, ScaleFactor, pulsateSpeed);
        }
        else
        {
          growing = false;
        }
      }
      else
      {
        if (!EqualsVector(gameObject.transform.localScale, ScaleNormal))
        {
          gameObject.transform.localScale = Vector3.MoveTowards(gameObject.transform.localScale, ScaleNormal, pulsateSpeed);
        }
        else
        {
          growing = true;
        }
      }
      yield return null;
    }
  }
}
