/*
 * On enable, activates every target object if the pattern system's current theme id is in the
 * configured list, otherwise deactivates them.
 */
using UnityEngine;

public class EnableDependingOnTheme : MonoBehaviour
{
    [SerializeField]
    GameObject[] targetObjects;
    [SerializeField]
    int[] themesWhereTargetsWillBeEnabled;

    void OnEnable()
    {
        // Without a pattern system instance, targets keep their current active state.
        if (PatternSystem.instance == null)
            return;
        int themeIndex = 0;
        // The empty loop stops at the first matching id; reaching the array length means no match,
        // so targets are deactivated.
        for (; (themeIndex < (themesWhereTargetsWillBeEnabled.Length) && (themesWhereTargetsWillBeEnabled[themeIndex] != PatternSystem.instance.CurrentThemeId)); themeIndex++)
        {
        }
        this.enableObejctsIf(themeIndex < (themesWhereTargetsWillBeEnabled.Length));
    }

    void enableObejctsIf(bool condition)
    {
        for (int i = 0; i < (targetObjects.Length); i++)
        {
            targetObjects[i].SetActive(condition);
        }
    }
}
