/// <summary>
/// Called once the mail offers container has been loaded.
/// </summary>
public delegate void MailSystemLoadedCallback(MailSystem.MailSystemContainer offersContainer);

/// <summary>
/// Abstract info loader
/// </summary>
public interface IMailSystemStorage
{
    /// <summary>
    /// Load data and initialize missions
    /// </summary> 
    /// <param name="missionLoaded"></param> 
    void Load(MailSystemLoadedCallback missionLoaded);

    /// <summary>
    /// Stores the given offers container.
    /// </summary>
    void Save(MailSystem.MailSystemContainer offersContainer);
}
