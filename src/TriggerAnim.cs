/*
 * Holds two helpers. Priest moves a camera under another object at start and toggles a bag's
 * renderer. TriggerAnim plays a click animation when hit by a raycast, keeps an idle animation
 * running and plays a random animation at random intervals. It also hides its hierarchy's
 * renderers when nothing plays and hideAtEnd is set. While any animation in animationConflict
 * runs, click and random plays are blocked.
 */
using UnityEngine;
using System.Collections.Generic;


public class Priest : MonoBehaviour
{
  public GameObject CamObj;
  public GameObject AttachTo;
  public GameObject BagObj;
  void Start()
  {
    // 270 degrees about y. The same Euler value is given to iPhoneCameraAutoRotator, so both hold
    // one rotation.
    Vector3 _cameraOffset = new Vector3(0.0f, 270.0f, 0.0f);
    CamObj.transform.parent = AttachTo.transform;
    CamObj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
    CamObj.transform.localRotation = Quaternion.Euler(_cameraOffset);
    CamObj.GetComponent<iPhoneCameraAutoRotator>().Euler = _cameraOffset;
  }

  public void ShowBag()
  {
    BagObj.renderer.enabled = true;
  }

  public void HideBag()
  {
    BagObj.renderer.enabled = false;
  }
}

public class TriggerAnim : MonoBehaviour
{
  // Animations
  public GameObject animGameObject;
  // To Avoid to open more than one popup at the same time
  public GameObject[] animationConflict;
  // On click
  public string clickAnimName = string.Empty;
  // Idle
  public string idleAnimName = string.Empty;
  // Random
  public string randomAnimName = string.Empty;
  public int minFrequency;
  public int maxFrequency;
  // Sounds
  public string soundToPlayAtStart = string.Empty;

  public bool triggerAtLoading;
  public bool hideAtEnd = true;

  //Count time
  private Timer mTimer = new Timer();
  private int mFrequency;

  void Start()
  {
    // Renderers are collected once here, so children added later are not toggled.
    RecordRenderer(animGameObject);
    // Hidden from the start when hideAtEnd is set.
    VisibleRenderers(!hideAtEnd);
    if (idleAnimName != string.Empty)
    {
      animGameObject.animation.Play(idleAnimName);
    }

    if (randomAnimName != string.Empty)
    {
      if (triggerAtLoading)
      {
        // The first random play comes once the timer reaches 2, instead of after a random wait.
        mFrequency = 2;
      }
      else
      {
        // Integer Random.Range excludes the max: with 5 and 10 the wait is 5 to 9, and equal
        // bounds give that value.
        mFrequency = UnityEngine.Random.Range(minFrequency, maxFrequency);
      }
      //Count the time to retrigge
      mTimer.resetTime();
      mTimer.startTime();
    }
  }

  public void OnHitByRayCast(int nbHits)
  {
    // A click is ignored while a conflicting animation or this click animation is already playing.
    if (!AnimHasConflict() && ! animGameObject.animation.IsPlaying(clickAnimName))
    {
      // Analytics events are keyed on the object's name.
      if (gameObject.name == "ShopKeeperCollider")
        FlurryLibBinding.LogEvent("SHOPKEEPER_CLICKED");
      if (gameObject.name == "HouseCollider")
        FlurryLibBinding.LogEvent("MENU_HOUSE_CLICKED");
      if (!string.IsNullOrEmpty(soundToPlayAtStart))
      {
        AudioManager.PlaySFX(soundToPlayAtStart);
      }
      animGameObject.animation.Play(clickAnimName);
      VisibleRenderers(true);
    }
  }

  void Update()
  {
    mTimer.Update();

    // Order matters: restarting the idle animation comes first, then the random timer, then
    // hiding. With an idle name set, this never hides the renderers, since the animation is either
    // playing or restarted.
    if (!animGameObject.animation.isPlaying && idleAnimName != string.Empty)
    {
      VisibleRenderers(true);
      animGameObject.animation.Play(idleAnimName);
    }
    else if (randomAnimName != string.Empty && mTimer.getTime() >= mFrequency)
    {
      // On a conflict the timer is not reset, so the random play is retried each frame until the
      // conflict ends.
      if (!AnimHasConflict())
      {
        VisibleRenderers(true);
        if (!string.IsNullOrEmpty(soundToPlayAtStart))
        {
          AudioManager.PlaySFX(soundToPlayAtStart);
        }
        animGameObject.animation.Play(randomAnimName);

        //Recalcul the frequency
        mFrequency = UnityEngine.Random.Range(minFrequency, maxFrequency);;
        //Reset the timer to recount the duration before retriggering the anim
        mTimer.resetTime();
        mTimer.startTime();
      }
    }
    else if (!animGameObject.animation.isPlaying && hideAtEnd)
    {
      VisibleRenderers(false);
    }
  }

  //ListOf Renderer
  private HashSet<Renderer> renderers = new HashSet<Renderer>();

  /// <summary>
  /// Depth-first walk of the whole hierarchy; the set keeps each renderer once.
  /// </summary>
  void RecordRenderer(GameObject obj)
  {
    if (obj.renderer != null)
      renderers.Add(obj.renderer);
    for (int i = 0; i < obj.transform.childCount; ++i)
    {
      RecordRenderer(obj.transform.GetChild(i).gameObject);
    }
  }

  /// <summary>
  /// An empty array means no conflict, and every entry must have an Animation.
  /// </summary>
  bool AnimHasConflict()
  {
    for (int i = 0; i < animationConflict.Length; ++i)
    {
      if (animationConflict[i].animation.isPlaying)
      {
        return true;
      }
    }
    return false;
  }

  void VisibleRenderers(bool visible)
  {
    foreach (Renderer renderer in renderers)
    {
      renderer.enabled = visible;
    }
  }
}
