/// <summary>
/// Lazily creates one shared ad mediation manager. The first read of MediationManager loads the
/// AdMediationSettings asset from Resources and wraps it in a MobusiMediationManager, and every
/// later read returns that same instance.
/// </summary>
public static class AdManagerFactory
{
    #region Public accessor
    
    public static AdMediationManager MediationManager
    {
        get
        {
            if(mediationManager == null)
            {
                initMediationManager();
            }
            return mediationManager;
        }
    }

    #endregion

    #region Private fields

    private static AdMediationManager mediationManager;

    #endregion

    private static void initMediationManager()
    {
        AdMediationSettings settings = UnityEngine.Resources.Load<AdMediationSettings>("AdMediationSettings");
        mediationManager = new MobusiMediationManager(settings);
    }
}
