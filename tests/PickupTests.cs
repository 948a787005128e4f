/*
 * Covers trigger pickups in a freshly built hangar. Entering a trigger plays an animation, and
 * about two seconds later the item is shown in hand and the UI comes back. Delivering to the plane
 * or destination removes that bench or marker and raises the job count.
 */
using UnityEngine;
using Xunit;

public class PickupTests : HangarTest
{
    [Fact]
    public void PaintIsPickedUpAndShownAfterTwoSeconds()
    {
        Hangar.Enter("Paint");
        Assert.Equal("Paint", player.animator.stateName);
        // Times of 1.9 s and then 0.2 s more fall on either side of the two-second reveal: nothing
        // is shown at 1.9 s, and both are shown at 2.1 s.
        Run(1.9f);
        Assert.False(Held("Paint") || UI);
        Run(0.2f);
        Assert.True(Held("Paint") && UI);
    }

    [Fact]
    public void OilReplacesTheHeldItemAndIsTakenToThePlane()
    {
        Hangar.Enter("Paint");
        Run(2.1f);
        Hangar.Enter("Oil");
        Assert.False(Held("Paint"));
        Run(2.1f);
        Hangar.Enter("Oil Plane");
        Assert.Null(GameObject.Find("OilBench"));
        Assert.Equal(1, level.JobDone);
        // Times of 5.9 s and 6.1 s fall on either side of the moment the UI returns, about six
        // seconds after oiling.
        Run(5.9f);
        Assert.False(UI);
        Run(0.2f);
        Assert.True(UI && Held("Oil"));
    }

    [Fact]
    public void OilPlaneWithoutOilChangesNothing()
    {
        Hangar.Enter("Oil Plane");
        Assert.NotNull(GameObject.Find("OilBench"));
        Assert.Equal(0, level.JobDone);
        Assert.True(UI);
    }

    [Fact]
    public void SecondTextureTriggerRetexturesTheAircraft()
    {
        Hangar.Enter("Texture");
        Run(2.1f);
        Hangar.Enter("Texture");
        Assert.Null(GameObject.Find("TextureDestination"));
        Assert.Equal(2, level.JobDone);
        Assert.Equal("Livery", Aircraft.mainTexture.name);
    }

    [Fact]
    public void TyreIsPickedUpAndFitted()
    {
        Hangar.Enter("Tyre");
        Run(2.1f);
        // Picking up the tyre shows only the tyre, with no texture beside it.
        Assert.True(Held("Tyre") && !Held("Texture"));
        Hangar.Enter("Tyre");
        Assert.Null(GameObject.Find("TyreDestination"));
        Assert.Equal(2, level.JobDone);
    }
}
