using UnityEngine;

public class SkinObjects : SkinBase
{
    public int ModelDetalsGroup;

    /// <summary>
    /// Hides every detail group and then shows the selected one. An index outside the array leaves
    /// them all hidden.
    /// </summary>
    public override void Apply()
    {
        GameObject[] dgr = GameController.Character.DetalsGroup;
        if (dgr == null || dgr.Length == 0)
            return;

        foreach (GameObject detalse in dgr)
        {
            detalse.SetActive(false);
        }

        if (dgr.Length > ModelDetalsGroup && ModelDetalsGroup >= 0)
        {
            dgr[ModelDetalsGroup].SetActive(true);
        }
    }
}
