/*
 * Keeps a shadow object on the ground under a parent transform. FixedUpdate casts a ray down from
 * the parent and stores the hit, and LateUpdate moves and scales the shadow from that stored hit,
 * so a missed ray leaves the shadow where it last was.
 */
using UnityEngine;

public class BlobShadowEffect : MonoBehaviour 
{
  [SerializeField]
  LayerMask groundMask;

  [SerializeField]
  Transform parentPosition;

  Vector3 originalScale;

  RaycastHit hit;

  Transform cachedTransform;

  Vector3 originalLocalPosition;

  Quaternion originalLocalRotation;

  bool shouldUpdate;

  void Start()  
  {
    cachedTransform = transform;
    originalScale = cachedTransform.localScale;
    originalLocalPosition = cachedTransform.localPosition;
    originalLocalRotation = cachedTransform.localRotation;
  }

  public void Init()
  {
    cachedTransform.localPosition = originalLocalPosition;
    cachedTransform.localRotation = originalLocalRotation;
  }

  void FixedUpdate() 
  {
    shouldUpdate = Physics.Raycast(parentPosition.position, -(cachedTransform.up), out hit, 1000.0f, groundMask);
  }

  void LateUpdate()
  {
    if (shouldUpdate)
    {
      cachedTransform.position = new Vector3(parentPosition.position.x, hit.point.y + 0.05f, parentPosition.position.z);

      // Shrinks by one unit for every 18 units of height, clamped below to half size; e.g. an
      // original x of 2 at height 9 gives 1.5, and at height 36 gives 1.
      float newScaleX = originalScale.x - Mathf.Abs(parentPosition.position.y - hit.point.y)/18;
      float newScaleZ = originalScale.z - Mathf.Abs(parentPosition.position.y - hit.point.y)/18;

      newScaleX = Mathf.Clamp(newScaleX, originalScale.x/2, originalScale.x);
      newScaleZ = Mathf.Clamp(newScaleZ, originalScale.z/2, originalScale.z);

      cachedTransform.localScale = new Vector3(newScaleX, originalScale.y, newScaleZ);
    }
  }
}
