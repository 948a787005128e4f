// Stand-in for NGUI, not the package itself: the calls that UICenterOnClick makes, written from them.
using System;
using UnityEngine;

public static class NGUITools
{
    // The first T on go or on its parents.
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        for (var t = go.transform; t; t = t.parent)
        {
            var found = t.GetComponent<T>();
            if (found != null) return found;
        }
        return null;
    }
}

public class UIDrawCall
{
    public enum Clipping { None, SoftClip }
}

public class UIPanel : MonoBehaviour
{
    public UIDrawCall.Clipping clipping;
    public Transform cachedTransform => transform;
    public GameObject cachedGameObject => gameObject;
}

public class UIScrollView : MonoBehaviour
{
    public bool canMoveHorizontally, canMoveVertically;
}

public class UICenterOnChild : MonoBehaviour
{
    // Springs the panel above so that target sits at the panel's centre.
    public void CenterOn(Transform target)
    {
        var panel = NGUITools.FindInParents<UIPanel>(gameObject);
        SpringPanel.Begin(panel.cachedGameObject, -panel.cachedTransform.InverseTransformPoint(target.position), 8f);
    }
}

public class SpringPanel : MonoBehaviour
{
    public Vector3 target;
    public float strength;

    // Moves go's localPosition toward pos over the next frames, faster with a greater strength.
    public static void Begin(GameObject go, Vector3 pos, float strength)
    {
        var spring = go.GetComponent<SpringPanel>() ?? go.AddComponent<SpringPanel>();
        spring.target = pos;
        spring.strength = strength;
        spring.enabled = true;
    }

    void Update()
    {
        var t = transform;
        t.localPosition = t.localPosition + (target - t.localPosition) * Math.Min(1, strength * Time.deltaTime);
        if (Vector3.Distance(t.localPosition, target) > 0.01f) return;
        t.localPosition = target;
        enabled = false;
    }
}
