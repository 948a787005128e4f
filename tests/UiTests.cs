/*
 * Covers hits, taps and scroll-view centring. The player state is set directly before a tap, so
 * the tap acts as paint or oil. Output written to Console is captured in the base log. Fade timing
 * and colour changes are checked just before and just after their deadlines.
 */
using UnityEngine;
using Xunit;

public class UiTests : HangarTest
{
    static void PanelAt(float x, float y)
    {
        var panel = GameObject.Find("Scroll View").transform.localPosition;
        // The 0.02 tolerance allows for float drift after the centring tween, and the failure
        // message shows where the panel actually ended up.
        Assert.True(Vector3.Distance(new Vector3(x, y, 0), panel) < 0.02f, panel.ToString());
    }

    [Fact]
    public void ParticleJoinsTheTowBehindAFade()
    {
        Hangar.Hit("Crate");
        Run(2);
        // Hitting the crate alone produces no Tow, even after two seconds.
        Assert.False(GameObject.Find("Tow"));
        Hangar.Hit("Exhaust");
        Run(0.98f);
        // At 0.98 s the screen is almost fully covered and Aero is still there. At 1.0 s Tow has
        // replaced it, so the swap happens under full cover.
        Assert.True(ScreenFaderBase.Instance.cover > 0.9f && GameObject.Find("Aero"));
        Run(0.02f);
        Assert.True(GameObject.Find("Tow") && !GameObject.Find("Aero"));
        Run(1.1f);
        Assert.Equal(0, ScreenFaderBase.Instance.cover);
    }

    [Fact]
    public void PaintTapColoursTheAircraftOnce()
    {
        level.MyplayerState = LevelManager.PlayerState.Paint;
        Hangar.Tap("Paint Swatch");
        Assert.True(!UI && !GameObject.Find("ClickablePaint") && !GameObject.Find("PaintBenchh"));
        Assert.Equal(1, level.JobDone);
        Assert.Equal("Paint", player.animator.stateName);
        Run(6.9f);
        // At 6.9 s green is still 1, and at 7.1 s the colour is pure red, so the tint lands at
        // about seven seconds.
        Assert.Equal(1, Aircraft.color.g);
        Run(0.2f);
        Assert.Equal(new Color(1, 0, 0), Aircraft.color);
        Assert.True(UI);
        // A second tap leaves JobDone at 1, so the job is counted only once.
        Hangar.Tap("Paint Swatch");
        Assert.Equal(1, level.JobDone);
    }

    [Fact]
    public void OilTapPlaysOilAndPaintsNothing()
    {
        level.MyplayerState = LevelManager.PlayerState.Oil;
        Hangar.Tap("Oil Can");
        Assert.Equal("Oil", player.animator.stateName);
        Assert.Contains("Oil", log.ToString());
        Run(8);
        Assert.True(UI);
        Assert.Equal(new Color(1, 1, 1), Aircraft.color);
    }

    [Fact]
    public void TapCentresTheItemOnTheAxesTheScrollViewMoves()
    {
        GameObject.Find("Oil Can").transform.localPosition = new Vector3(400, 50, 0);
        Hangar.Tap("Oil Can");
        Run(2);
        // The item sits at (400, 50), but the panel moves only to (-400, 0). Only x is centred,
        // and y is left alone.
        PanelAt(-400, 0);
        Hangar.Tap("Paint Swatch");
        Run(2);
        PanelAt(-200, 0);
    }

    [Fact]
    public void CentreOnChildIsUsedWhereThereIsOneAndUnclippedPanelsStay()
    {
        var scrollView = GameObject.Find("Scroll View");
        var centre = scrollView.AddComponent<UICenterOnChild>();
        GameObject.Find("Oil Can").transform.localPosition = new Vector3(400, 50, 0);
        Hangar.Tap("Oil Can");
        Run(2);
        // With UICenterOnChild added, both axes are centred, giving (-400, -50).
        PanelAt(-400, -50);
        Object.Destroy(centre);
        scrollView.GetComponent<UIPanel>().clipping = UIDrawCall.Clipping.None;
        Hangar.Tap("Paint Swatch");
        Run(2);
        // With that component removed and clipping off, the tap leaves the panel where it was.
        PanelAt(-400, -50);
    }
}
