// Stand-in for the NGUI user-interface library, which is not on this machine: the widgets and
// helpers that the game's scripts call, without drawing anything.
using System.Linq;
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text;
}

public class UISprite : MonoBehaviour
{
    public string spriteName;

    /// <summary>
    /// Nothing to size without an atlas.
    /// </summary>
    public void MakePixelPerfect()
    {
    }
}

public class UIImageButton : MonoBehaviour
{
}

public class UICheckbox : MonoBehaviour
{
    public delegate void OnStateChange(bool state);

    public OnStateChange onStateChange;
    private bool _checked;

    public bool isChecked
    {
        get { return _checked; }
        set
        {
            if (_checked == value)
                return;
            _checked = value;
            if (onStateChange != null)
                onStateChange(value);
        }
    }

    public void OnClick()
    {
        isChecked = !isChecked;
    }
}

/// <summary>
/// Lays its active children out in a row, cellWidth apart, at the Update after repositionNow is set.
/// </summary>
public class UIGrid : MonoBehaviour
{
    public float cellWidth = 1;
    public bool repositionNow;

    private void Update()
    {
        if (!repositionNow)
            return;
        repositionNow = false;
        int i = 0;
        for (int c = 0; c < transform.childCount; c++)
            if (transform.GetChild(c).gameObject.activeSelf)
                transform.GetChild(c).localPosition = new Vector3(cellWidth * i++, 0, 0);
    }
}

/// <summary>
/// Moves its object so that one child stands at the parent's centre: setCenteredObject if set, else
/// the child nearest the centre.
/// </summary>
public class UICenterOnChild : MonoBehaviour
{
    public GameObject centeredObject;
    public Transform setCenteredObject;

    private void OnEnable()
    {
        Recenter();
    }

    public void Recenter()
    {
        Transform target = setCenteredObject;
        if (target == null)
            target = Enumerable.Range(0, transform.childCount).Select(i => transform.GetChild(i))
                .Where(c => c.gameObject.activeSelf)
                .OrderBy(c => (transform.localPosition + c.localPosition).sqrMagnitude).FirstOrDefault();
        if (target == null)
            return;
        transform.localPosition = -target.localPosition;
        centeredObject = target.gameObject;
    }
}

public static class NGUITools
{
    /// <summary>
    /// A copy of prefab under parent, at its origin, unturned and unscaled, on the parent's layer.
    /// </summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Engine.Clone(prefab, parent.transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localEulerAngles = Vector3.zero;
        go.transform.localScale = new Vector3(1, 1, 1);
        go.layer = parent.layer;
        return Engine.Wake(go);
    }
}
