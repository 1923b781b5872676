using UnityEngine;

namespace CustomExtensions
{
    public static class TransformExtension
    {
        /// <summary>
        /// Puts the model under this transform; with resetTransform it sits at the parent's origin.
        /// </summary>
        public static void SetModelAsChild(this Transform parent, GameObject model, bool resetTransform)
        {
            model.transform.SetParent(parent, !resetTransform);
            if (resetTransform)
            {
                model.transform.localPosition = Vector3.zero;
                model.transform.localRotation = Quaternion.identity;
            }
        }
    }
}
