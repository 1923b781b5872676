using UnityEngine;

/// <summary>
/// Shows the player's reactor while it fires.
/// </summary>
public class PlayerReactorController : MonoBehaviour
{
    [SerializeField] private GameObject reactor;

    public void EnableReactor()
    {
        reactor.SetActive(true);
    }

    public void DisableReactor()
    {
        reactor.SetActive(false);
    }
}
