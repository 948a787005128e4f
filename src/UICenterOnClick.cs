/*
 * Handles a click on a scroll-view item. For the matching level state, it plays a player animation
 * first, then centers the clicked item in its scroll view. The paint branch runs only while
 * LevelManager's Checker flag is false, and then sets it. It hides the UI canvas and starts a
 * coroutine that waits, fades, applies this component's color to the aircraft and shows the UI
 * again. Centering prefers an enabled UICenterOnChild, and otherwise springs a clipped panel.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("NGUI/Interaction/Center Scroll View on Click")]
public class UICenterOnClick : MonoBehaviour
{
    public string playAnimation;
    public GameObject animator;

    public Texture Tex;
    public Color color;

    // Use this for initialization
    public void Start()
    {
        // Any animator assigned in the inspector is replaced at start by the object tagged Player.
        animator = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    public void Update()
    {

    }
    void OnClick()
    {
        GameObject.Find("ClickablePaint")?.SetActive(false);
        // Since this branch sets Checker to true, further paint clicks do nothing until Checker is
        // reset to false.
        if (playAnimation == "Paint" && LevelManager.LM_instance.MyplayerState == LevelManager.PlayerState.Paint && LevelManager.LM_instance.Checker == false)
        {
            // The UI is hidden for the paint run alone; DoWork turns it back on.
            GameObject.Find("UI").GetComponent<Canvas>().enabled = false;
            LevelManager.LM_instance.Checker = true;
            // The post-increment logs JobDone's old value, then adds one.
            Debug.Log(LevelManager.LM_instance.JobDone++);
            GameObject.Find("PaintBenchh").SetActive(false);
            animator.GetComponent<Animator>().CrossFadeInFixedTime(playAnimation, 0.1f);
            StartCoroutine(DoWork(6));
        }

        if (playAnimation == "Oil" && LevelManager.LM_instance.MyplayerState == LevelManager.PlayerState.Oil)
        {
            Debug.Log(LevelManager.LM_instance.MyplayerState);
            animator.GetComponent<Animator>().CrossFadeInFixedTime(playAnimation, 0.1f);
        }




        // See if there is a panel to work with
        UICenterOnChild c = NGUITools.FindInParents<UICenterOnChild>(gameObject);
        UIPanel p = NGUITools.FindInParents<UIPanel>(gameObject);

        if (c != null)
        {
            if (c.enabled)
                c.CenterOn(transform);
        }
        else if (p != null && p.clipping != UIDrawCall.Clipping.None)
        {
            var panelTransform = p.cachedTransform;
            UIScrollView sv = p.GetComponent<UIScrollView>();
            // Create the target position for the panel
            Vector3 targetPos = -panelTransform.InverseTransformPoint(transform.position);

            // Axes the scroll view cannot move keep the panel's current offset.
            if (!sv.canMoveHorizontally) { targetPos.x = panelTransform.localPosition.x; }
            if (!sv.canMoveVertically) { targetPos.y = panelTransform.localPosition.y; }

            SpringPanel.Begin(p.cachedGameObject, targetPos, 6f);
        }
    }

    public void ChangeColor()
    {

    }
    IEnumerator DoWork(int worktime)
    {

        yield return new WaitForSeconds(worktime);
        ScreenFaderBase.Instance.FadeIn(1);
        // The color change and UI restore wait until the fade has run for one second.
        yield return new WaitForSeconds(1);
        AirplanceController.instance.MyHelicopterColor(color);        
        GameObject.Find("UI").GetComponent<Canvas>().enabled = true;
        ScreenFaderBase.Instance.FadeOut(1);
    }
}
