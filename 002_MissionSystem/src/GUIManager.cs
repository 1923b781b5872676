using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One section of the GUI: its panels, the first of which opens with the section, and the bottom
/// bar buttons it shows.
/// </summary>
[Serializable]
public class SectionInfo
{
    public string Id;
    public string[] PanelIds;
    public ButtonInfo[] Buttons;
}

/// <summary>
/// Builds the panels and pop-ups of the GUI configuration under itself and opens and closes them by
/// id. Panels and pop-ups stay active objects; opening and closing run their hooks.
/// </summary>
public class GUIManager : Singleton<GUIManager>
{
    [SerializeField] private GUIConfiguration configuration;
    [SerializeField] private BottomBarController bottomBar;

    public static Action<string> OnPanelActivation = panelId => { };
    public static Action<string> OnClosingPopUp = popUpId => { };
    public static Action<string> OnSectionChanged = sectionId => { };

    private readonly Dictionary<string, PanelController> panels = new Dictionary<string, PanelController>();
    private readonly Dictionary<string, PopUpController> popUps = new Dictionary<string, PopUpController>();
    private readonly List<PopUpController> openPopUps = new List<PopUpController>();
    private SectionInfo activeSection;
    private PanelController activePanel;
    private string panelClosedByPopUp;

    public BottomBarController BottomBar { get { return bottomBar; } }

    public string ActivePanelId { get { return activePanel == null ? null : activePanel.Id; } }

    protected override void onAwake()
    {
        foreach (PanelController prefab in configuration.PanelControllerPrefabs)
        {
            PanelController panel = Instantiate(prefab, transform);
            panels[panel.Id] = panel;
        }
        foreach (PopUpController prefab in configuration.PopUpPrefabs)
        {
            PopUpController popUp = Instantiate(prefab, transform);
            popUps[popUp.Id] = popUp;
        }
    }

    /// <summary>
    /// Opens the first section a frame after the start, once every panel has run its own Start.
    /// </summary>
    private IEnumerator Start()
    {
        yield return null;
        if (activeSection == null && configuration.SectionsInfo.Length > 0)
        {
            OpenSectionWithId(configuration.SectionsInfo[0].Id);
        }
    }

    public bool IsPanelActive(string panelId)
    {
        return activePanel != null && activePanel.Id == panelId;
    }

    public bool IsPopUpActive(string popUpId)
    {
        return openPopUps.Exists(popUp => popUp.Id == popUpId);
    }

    public bool IsSectionActive(string sectionId)
    {
        return activeSection != null && activeSection.Id == sectionId;
    }

    public bool HasSection(string sectionId)
    {
        return Array.Exists(configuration.SectionsInfo, section => section.Id == sectionId);
    }

    /// <summary>
    /// Shows the section's buttons on the bottom bar, raises OnSectionChanged and opens its first panel.
    /// </summary>
    public void OpenSectionWithId(string sectionId)
    {
        enterSection(Array.Find(configuration.SectionsInfo, section => section.Id == sectionId));
        OpenPanelWithId(activeSection.PanelIds[0]);
    }

    private void enterSection(SectionInfo section)
    {
        activeSection = section;
        bottomBar.ShowButtons(section.Buttons);
        OnSectionChanged(section.Id);
    }

    /// <summary>
    /// Closes the active panel and the open pop-ups, without opening again the panel they closed, then
    /// opens the panel, in its section.
    /// </summary>
    public void OpenPanelWithId(string panelId)
    {
        SectionInfo panelSection = Array.Find(configuration.SectionsInfo, section => Array.IndexOf(section.PanelIds, panelId) >= 0);
        if (panelSection != null && panelSection != activeSection)
        {
            enterSection(panelSection);
        }
        panelClosedByPopUp = null;
        closeActivePanel();
        while (openPopUps.Count > 0)
        {
            CloseActivePopUp();
        }
        activePanel = panels[panelId];
        activePanel.Open();
        OnPanelActivation(panelId);
    }

    /// <summary>
    /// Closes the active panel and opens the pop-up; the panel it closed, or the one that a closing
    /// pop-up had closed, opens again when the pop-ups close.
    /// </summary>
    public void OpenPopUpWithId(string popUpId)
    {
        string closedPanelId = ActivePanelId;
        closeActivePanel();
        OpenPopUpWithIdWithoutClosePanel(popUpId);
        panelClosedByPopUp = closedPanelId ?? panelClosedByPopUp;
    }

    public void OpenPopUpWithIdWithoutClosePanel(string popUpId)
    {
        PopUpController popUp = popUps[popUpId];
        openPopUps.Remove(popUp);
        openPopUps.Add(popUp);
        popUp.Open();
    }

    /// <summary>
    /// Closes the pop-up opened last.
    /// </summary>
    public void CloseActivePopUp()
    {
        if (openPopUps.Count > 0)
        {
            ClosePopUp(openPopUps[openPopUps.Count - 1]);
        }
    }

    public void ClosePopUp(PopUpController popUp)
    {
        if (!openPopUps.Remove(popUp))
        {
            return;
        }
        OnClosingPopUp(popUp.Id);
        popUp.Deactivate();
        if (openPopUps.Count == 0 && panelClosedByPopUp != null)
        {
            string panelId = panelClosedByPopUp;
            panelClosedByPopUp = null;
            activePanel = panels[panelId];
            activePanel.Open();
            OnPanelActivation(panelId);
        }
    }

    private void closeActivePanel()
    {
        if (activePanel != null)
        {
            activePanel.Close();
            activePanel = null;
        }
    }
}
