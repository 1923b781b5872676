/*
 * Asset holding each ad network's app id; CreateAssetMenu lets editors create it.
 */
using UnityEngine;

[CreateAssetMenu]
public class AdMediationSettings : ScriptableObject
{
    #region Public fields

    public string HeyzapAppId;
    public string MobusiAppId;


    #endregion
}
