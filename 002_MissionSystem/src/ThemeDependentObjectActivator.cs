/*
 * Keeps only the objectsByTheme entry whose index equals the current theme index active. It does
 * this once at Awake and again on every theme change event.
 */
using UnityEngine;

public class ThemeDependentObjectActivator : MonoBehaviour 
{
    [SerializeField] private GameObject[] objectsByTheme;

    private void Awake()
    {
        PatternSystem.Instance.OnCurrentThemeIndexChanged += enableAppropriateModel;

        enableAppropriateModel();
    }

    private void OnDestroy()
    {
        if (PatternSystem.instance != null)
        {
            PatternSystem.instance.OnCurrentThemeIndexChanged -= enableAppropriateModel;
        }
    }

	private void enableAppropriateModel()
    {
		for(int i = 0; i < objectsByTheme.Length; i++)
        {
			// A theme index outside the array's range leaves every entry inactive.
			objectsByTheme[i].SetActive(i == PatternSystem.Instance.CurrentThemeIndex);
		}
	}
}
