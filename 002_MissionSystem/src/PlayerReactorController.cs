using UnityEngine;

/// <summary>
/// Shows the player's reactor while it fires; it goes off when the player is back on the ground.
/// </summary>
public class PlayerReactorController : MonoBehaviour
{
    [SerializeField] private GameObject reactor;

    private void Awake()
    {
        Controller.OnReactorStopped += DisableReactor;
    }

    private void OnDestroy()
    {
        Controller.OnReactorStopped -= DisableReactor;
    }

    public void EnableReactor()
    {
        reactor.SetActive(true);
    }

    public void DisableReactor()
    {
        reactor.SetActive(false);
    }
}
