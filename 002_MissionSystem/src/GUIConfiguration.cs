/*
 * Asset made from the GUI/Create Configuration menu that holds the section descriptions and the
 * panel and pop-up prefabs, exposed as read-only arrays.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "GUI Configuration", menuName = "GUI/Create Configuration", order = 0)]
public class GUIConfiguration : ScriptableObject
{
    [SerializeField] private SectionInfo[] sectionsInfo;
    [SerializeField] private PanelController[] panelControllerPrefabs;
    [SerializeField] private PopUpController[] popUpPrefabs;

    public SectionInfo[] SectionsInfo { get { return sectionsInfo; } }
    public PanelController[] PanelControllerPrefabs { get { return panelControllerPrefabs; } }
    public PopUpController[] PopUpPrefabs { get { return popUpPrefabs; } }
}
