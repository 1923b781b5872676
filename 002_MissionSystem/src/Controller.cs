using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The player's vehicle: its skill, its flights with the reactor, and its sprint and head start.
/// </summary>
public class Controller : MonoBehaviour
{
    public static Action OnReactorStopped = () => { };
    public static Action<int> OnPlayerGotCoinsFromCop = coinAmount => { };
    public static Action<Item> OnPlayerGotItem = item => { };

    /// <summary>
    /// Where the character sits in the vehicle.
    /// </summary>
    public GameObject pilot;

    /// <summary>
    /// Seconds of sprint (nitro) and of head start left.
    /// </summary>
    public float timeSprint;
    public float timeHeadStart;

    /// <summary>
    /// Seconds of magnet and of score multiplier left; isMultiply while the multiplier lasts.
    /// </summary>
    public float timeMagnet;
    public float timeMultiply;
    public bool isMultiply;

    public bool NonStopPickedUp;

    private float groundHeight;
    private Coroutine flight;

    public bool IsFlying { get; private set; }

    public VehicleSkill Skill { get { return GetComponent<VehicleSkill>(); } }

    public bool HasSkill { get { return Skill != null; } }

    /// <summary>
    /// The corners of the vehicle's collider box.
    /// </summary>
    public Vector3 GetBoxMin()
    {
        return GetComponentInChildren<Collider>().bounds.min;
    }

    public Vector3 GetBoxMax()
    {
        return GetComponentInChildren<Collider>().bounds.max;
    }

    public bool IsSprintActive()
    {
        return timeSprint > 0;
    }

    public bool IsHeadStartActive()
    {
        return timeHeadStart > 0;
    }

    /// <summary>
    /// The power-ups wear off; the camera widens to its sprint field of view while the player's
    /// sprint lasts.
    /// </summary>
    private void Update()
    {
        timeHeadStart = Mathf.Max(0, timeHeadStart - Time.deltaTime);
        timeMagnet = Mathf.Max(0, timeMagnet - Time.deltaTime);
        timeMultiply = Mathf.Max(0, timeMultiply - Time.deltaTime);
        isMultiply = timeMultiply > 0;
        bool sprinting = IsSprintActive();
        timeSprint = Mathf.Max(0, timeSprint - Time.deltaTime);
        if (GetType() == typeof(Controller) && CameraFollow.Instance != null && CameraFollow.Instance.MainCamera != null)
        {
            CameraFollow.Instance.MainCamera.fieldOfView = sprinting ? CameraFollow.Instance.sprintFOV : CameraFollow.Instance.normalFOV;
        }
    }

    /// <summary>
    /// Rises to the height over timeToReachHeight, leaning by startRotation, then flies for
    /// flyDuration leaning by fallRotation, and lands.
    /// </summary>
    public void StartFlying(AnimationCurve startRotation, AnimationCurve fallRotation, float maxRotation, float flyDuration, float height, float timeToReachHeight)
    {
        if (!IsFlying)
        {
            groundHeight = transform.position.y;
        }
        if (flight != null)
        {
            StopCoroutine(flight);
        }
        flight = StartCoroutine(fly(startRotation, fallRotation, maxRotation, flyDuration, height, timeToReachHeight));
    }

    private IEnumerator fly(AnimationCurve startRotation, AnimationCurve fallRotation, float maxRotation, float flyDuration, float height, float timeToReachHeight)
    {
        IsFlying = true;
        for (float time = 0; time < timeToReachHeight; time += Time.deltaTime)
        {
            float progress = time / timeToReachHeight;
            place(groundHeight + height * progress, startRotation.Evaluate(progress) * maxRotation);
            yield return null;
        }
        for (float time = 0; time < flyDuration; time += Time.deltaTime)
        {
            place(groundHeight + height, fallRotation.Evaluate(time / flyDuration) * maxRotation);
            yield return null;
        }
        SetCharacterToGround();
    }

    private void place(float height, float rotation)
    {
        Vector3 position = transform.position;
        transform.position = new Vector3(position.x, height, position.z);
        transform.eulerAngles = new Vector3(rotation, 0, 0);
    }

    /// <summary>
    /// Ends any flight on the ground, which stops the reactor.
    /// </summary>
    public void SetCharacterToGround()
    {
        if (flight != null)
        {
            StopCoroutine(flight);
            flight = null;
        }
        if (IsFlying)
        {
            place(groundHeight, 0);
        }
        IsFlying = false;
        OnReactorStopped();
    }
}
