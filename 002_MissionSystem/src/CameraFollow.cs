using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// 
/// Script que controla la camara y el comportamiento mientras juegas
/// 
/// </summary>
public class CameraFollow : MonoBehaviour
{
    //transform del player
    [HideInInspector]
    public Transform target;

    public float distanceDefault, distanceSmall;

    // Up-Down angle
    public float angle = 15f;
    
    private float distance;//distance to the player

    // Height over ground
    public float height = 2.5f;

    // FOV while sprint
    public float sprintFOV = 70f;

    // Normal FOV
    [HideInInspector]
    public float normalFOV = 60f;

    // How much will the camera rotate
    [SerializeField]
    private float rotationSpeed = 3f;

    /// <summary>
    /// Scales both the position easing and the rotation speed; 1 keeps the default pace.
    /// </summary>
    private float updateTransformMultiplyFactor = 1f;

    // Speed of the camera on the start of the race
    public float speedStart;

    [SerializeField]
    private float updateTransformThreshold;
    [SerializeField]
    private ParticleSystem playerInAirParticles;

    private float tx, ty;

    //position of the player in the previous fram
    private Vector3 targetPosAnt;

    //posicion de la camara
    private Vector3 posCamera;

    //ayudas
    private bool shake;
    private float countShake;
    private Vector3 defaulAngleToPlayer;
    private Vector3 offsetToPlayer;
    private Vector3 targetLookAtOffset;
    private Vector3 eulerAngleToPlayer;

    //referencias para aceder a la instancia
    static CameraFollow instace;
    public static CameraFollow Instance
    {
        get
        {
            return instace;
        }       
    }

    Camera mainCamera;
    public Camera MainCamera
    {
        get
        {
            return mainCamera;
        }
    }
    
    void Awake()
    {
        instace = this;

        // Initial offset and angle of the camera
        offsetToPlayer = Vector3.zero;

        // Pitch only: the camera tilts down by angle degrees with no yaw or roll.
        defaulAngleToPlayer = new Vector3(angle, 0, 0);

        eulerAngleToPlayer = defaulAngleToPlayer;
    }
    
    void Start()
    {
        // Forced back to 60 here and in Init, so an inspector value is overwritten.
        normalFOV = 60f;
        mainCamera = GetComponent<Camera>();
        mainCamera.fieldOfView = normalFOV;

        playerInAirParticles.Stop();
        // distance is never assigned from distanceDefault in the shown code, so the first Init
        // coroutine puts offsetToPlayer.z back to distance unless TargetDistance has been set.
        offsetToPlayer.z = distanceDefault;
        GetComponent<Animation>().Stop();
    }

    public void Init(Transform player)
    {
        tx = 0;
        ty = 0;
        target = player;
        targetPosAnt = target.transform.position;
        posCamera = transform.position;

        normalFOV = 60f;
        GetComponent<Camera>().fieldOfView = normalFOV;
        playerInAirParticles.Stop();
        // Init must run after Start, because the coroutine uses target and posCamera and the FOV
        // reset uses the camera.
        StartCoroutine(raceBeginningBehaviour());
    }

    #region Init Race Behaviour
    /// <summary>
    /// Comienzo de la carrera, la camara se mueve del punto inicial respecto al player
    /// al settings que hay en el script
    /// </summary>
    IEnumerator raceBeginningBehaviour()
    {
        // Fixed step of about one 60 fps frame, independent of real frame time.
        float delta = 0.017f;
        offsetToPlayer.x = 0;
        offsetToPlayer.y = height;
        offsetToPlayer.z = distance;

        // Runs until the camera faces within about 32 degrees of world forward (dot 0.85).
        while (!IsLookingForward())
        {
            Vector3 endPos = new Vector3(target.position.x, target.position.y + offsetToPlayer.y, target.position.z + distance);
            // Keeps pace with the runner's z motion plus a fixed 0.051 per frame, so the camera
            // closes the gap.
            var zInc = (target.position.z - targetPosAnt.z)+(delta*3);
            // tx grows each frame, so the lerp weight rises to 1 after about 59 frames and the
            // camera then reaches endPos.
            posCamera.x = Mathf.Lerp(posCamera.x, endPos.x, tx);
            posCamera.y = Mathf.Lerp(posCamera.y, endPos.y, ty);
            tx += delta;
            ty += delta;
            posCamera.z +=  zInc;
            transform.position = posCamera;
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(defaulAngleToPlayer), rotationSpeed * updateTransformMultiplyFactor * Time.deltaTime);
            targetPosAnt = target.position;
            yield return 0;
        }

        // The snap places the camera exactly on the offset, so normalBehaviour starts from its
        // target.
        transform.position = posCamera = new Vector3(target.position.x, target.position.y + offsetToPlayer.y, target.position.z + distance);
        StartCoroutine(normalBehaviour());		//comienza la transicion a a comportamiento normal de la camara
    }

    /// <summary>
    /// Comportamiento normal de la camara
    /// </summary>
    IEnumerator normalBehaviour()
    {
        while (GameAttribute.Instance.isPlaying)
        {
            float xposSpeed = 5f * Time.deltaTime * updateTransformMultiplyFactor;
            float yposSpeed = 5f * Time.deltaTime * updateTransformMultiplyFactor;
            // Game speed is used directly as the lerp weight; values of 1 or more lock z to the
            // target, and Mathf.Lerp clamps larger values.
            float zposSpeed = GameAttribute.Instance.speed;
            posCamera.x = Mathf.Lerp(posCamera.x, target.position.x + offsetToPlayer.x, xposSpeed);

            //de be en cuando un pequeño temblor de la camara se energia
            if (shake)
            {
                // Shakes for about 0.2 seconds of smoothed time, jittering x by up to ±0.05 per
                // frame.
                if (countShake <= 0.2f)
                {
                    countShake += 1f * Time.smoothDeltaTime;
                    posCamera.x += UnityEngine.Random.Range(-0.05f, 0.05f);
                }
                else
                {
                    shake = false;
                }
            }

            posCamera.y = Mathf.Lerp(posCamera.y, target.position.y + offsetToPlayer.y, yposSpeed);
            posCamera.z = Mathf.Lerp(posCamera.z, target.position.z + offsetToPlayer.z, zposSpeed);

            transform.position = posCamera;

            yield return 0;
            // The rotation eases after the yield, so it lags position by one frame.
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(eulerAngleToPlayer), rotationSpeed * updateTransformMultiplyFactor * Time.deltaTime);
        }
    }

    /// <summary>
    /// Comportamiento cuando salta el player con la parabola
    /// </summary>
    public void ChangeToParabolicJumpBehaviour()
    {
        // Stops the start, normal or transition coroutine so that only one routine moves the
        // camera.
        StopAllCoroutines();
        playerInAirParticles.Play();
        StartCoroutine(springBoosterBehaviour());
    }

    /// <summary>
    /// Comportamiento normal 
    /// </summary>
    public void ChangeToNarmalBehaviour()
    {
        StopAllCoroutines();
        ResetCameraTransform();
        playerInAirParticles.Stop();
        // Resets the offset and angle first, so the transition aims at the default pose.
        StartCoroutine(transitionToNormalPosition());
    }


    public void PlayPlayerInAirParticles()
    {
        playerInAirParticles.Play();
    }


    public void StopPlayerInAirParticles()
    {
        playerInAirParticles.Stop();
    }


    /// <summary>
    ///Comportamiento en transicion a la posicion normal
    /// </summary>
    IEnumerator transitionToNormalPosition()
    {
        float currentTransitionTime = 0f;
        Vector3 originalPosition = transform.position;
        Quaternion originalRotation = transform.rotation;
        float transitionTime = 0.4f;

        while (currentTransitionTime < transitionTime)
        {
            currentTransitionTime += Time.deltaTime;
            // Progress from 0 to 1 over 0.4 seconds. For example, at 0.1 s it is 0.25.
            float lerpValue = Mathf.InverseLerp(0, transitionTime, currentTransitionTime);

            Vector3 position = Vector3.Lerp(originalPosition, target.position + offsetToPlayer, lerpValue);
            // z uses the stored posCamera rather than the original position, so it follows game
            // speed like normalBehaviour, which then starts from where the transition left it.
            position.z = Mathf.Lerp(posCamera.z, target.position.z + offsetToPlayer.z, GameAttribute.Instance.speed);
            transform.position = posCamera = position;

            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(eulerAngleToPlayer), lerpValue);

            yield return 0;
        }

        StartCoroutine(normalBehaviour());
    }

    #endregion

    #region Spring Booster Behaviour

    /// <summary>
    /// Que en el pico de la parabola la camara deje de seguir al player en el eje Y
    /// </summary>
    IEnumerator springBoosterBehaviour()
    {
        Quaternion originalRotation = transform.rotation;
        float originalHeight = transform.position.y;
        // Overwritten by the first loop pass, which sets x straight to the target.
        posCamera.x = 0f;
        float lastTargetPosition = target.position.y;

        while (GameAttribute.Instance.isPlaying)
        {
            float xposSpeed = 5f * Time.deltaTime * updateTransformMultiplyFactor;
            float yposSpeed = 5f * Time.deltaTime * updateTransformMultiplyFactor;
            float zposSpeed = GameAttribute.Instance.speed;

            // Follows in y only while the camera is at or below its wanted height, or while the
            // runner falls and the camera is above where it started. That holds the camera at the
            // peak of the arc.
            if (transform.position.y <= target.position.y + offsetToPlayer.y
                || (lastTargetPosition > target.position.y && transform.position.y > originalHeight ))
            {
                posCamera.y = target.position.y + offsetToPlayer.y;
            }
                
            posCamera.x = target.position.x + offsetToPlayer.x;
            posCamera.z = Mathf.Lerp(posCamera.z, target.position.z + offsetToPlayer.z, zposSpeed);

            transform.position = posCamera;

            lastTargetPosition = target.position.y;
            // Aims directly at the runner plus the look-at offset instead of easing to a fixed
            // angle.
            transform.LookAt(target.position + targetLookAtOffset);

            yield return 0;
        }
    }

    #endregion

    /// <summary>
    /// Reinicia la posicion y comportamiento de la camara
    /// </summary>
    public void Reset()
    {
        shake = false;      
        ResetCameraTransform();
        GetComponent<Camera>().fieldOfView = normalFOV;
    }


    public void ResetCameraTransform()
    {
        ResetOffsetToPlayer();
        eulerAngleToPlayer = defaulAngleToPlayer;
    }


    public void ResetOffsetToPlayer()
    {
        offsetToPlayer.x = 0f;
        offsetToPlayer.y = height;
        offsetToPlayer.z = distance;
    }


    /// <summary>
    /// Temblor de la camara por la energia
    /// </summary>
    public void ActiveShake()
    {
        // A shake already running is not restarted, so repeated calls do not extend it.
        if (!shake)
        {
            shake = true;
            countShake = 0f;
        }
    }

    public float TargetDistance
    {
        get
        {
            return distance;
        }

        // Also moves the live z offset, so the change takes effect on the next frame.
        set
        {
            distance = value;
            offsetToPlayer.z = distance;
        }
    }

    public Vector3 OffsetToPlayer
    {
        set
        {
            offsetToPlayer = value;
        }
        get
        {
            return offsetToPlayer;
        }
    }

    public Vector3 TargetLookAtOffset
    {
        set
        {
            targetLookAtOffset = value;
        }
        get
        {
            return targetLookAtOffset;
        }
    }

    public Vector3 EulerAngleToPlayer
    {
        set
        {
            eulerAngleToPlayer = value;
        }
        get
        {
            return eulerAngleToPlayer;
        }
    }

    public float UpdateTransformMultiplyFactor
    {
        get
        {
            return updateTransformMultiplyFactor;
        }

        set
        {
            updateTransformMultiplyFactor = value;
        }
    }

    public bool IsLookingForward()
    {
        return Vector3.Dot(transform.forward, Vector3.forward) >= 0.85f;
    }
}
