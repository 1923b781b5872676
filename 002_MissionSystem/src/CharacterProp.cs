/*
 * Shows the prop's mesh only while the shop's selected character id equals characterId. It checks
 * again on each selection event and each time the object is enabled.
 */
using UnityEngine;
using AlleTro.Timer;

public class CharacterProp : MonoBehaviour
{
    [SerializeField] private string characterId;
    [SerializeField] private MeshRenderer meshRenderer;

    /// <summary>
    /// Returns whether the visualization of this prop is enabled.
    /// </summary>
    public bool IsEnabled
    {
        get 
        {
            return ShopCharacter.Instance.SelectedCharacterId == characterId;
        }
    }

    void Awake()
    {
        // The handler is added in Awake and removed in OnDestroy, so it stays subscribed while the
        // object is disabled.
        ShopCharacter.OnCharacterSelected += enablePropIfRelatedCharacterIsSelected;
    }

    void OnDestroy()
    {
        ShopCharacter.OnCharacterSelected -= enablePropIfRelatedCharacterIsSelected;
    }

    void OnEnable()
    {
        enablePropIfRelatedCharacterIsSelected();
    }

    void enablePropIfRelatedCharacterIsSelected()
    {
        meshRenderer.enabled = ShopCharacter.Instance.SelectedCharacterId == characterId;
    }
}
