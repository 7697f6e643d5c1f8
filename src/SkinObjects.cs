/*
 * Applies a skin by hiding each object in the current character's DetalsGroup and then showing
 * only the one at ModelDetalsGroup, if that index is in range.
 */
using UnityEngine;

public class SkinObjects : SkinBase
{
    public int ModelDetalsGroup;

    public override void Apply()
    {
        GameObject[] groups = GameController.Character.DetalsGroup;
        if (groups == null || groups.Length == 0)
            return;

        foreach (GameObject group in groups)
        {
            group.SetActive(false);
        }

        if (groups.Length > ModelDetalsGroup && ModelDetalsGroup >= 0)
        {
            groups[ModelDetalsGroup].SetActive(true);
        }
    }
}
