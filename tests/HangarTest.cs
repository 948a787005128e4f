using System.IO;
using Invector.CharacterController;
using UnityEngine;
using Xunit;

// The scene is shared, so the tests run one at a time, each in a newly built hangar.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class HangarTest
{
    protected readonly vThirdPersonController player;
    protected readonly StringWriter log = new StringWriter();

    protected HangarTest()
    {
        Hangar.Build();
        player = Hangar.Player;
        System.Console.SetOut(log);
    }

    protected static LevelManager level => LevelManager.LM_instance;
    protected static bool UI => GameObject.Find("UI").GetComponent<Canvas>().enabled;
    protected static bool Held(string tag) => GameObject.FindGameObjectWithTag(tag).GetComponent<MeshRenderer>().enabled;
    protected static Material Aircraft => GameObject.Find("Aircraft").GetComponent<MeshRenderer>().material;
    protected static void Run(float seconds) => Engine.Run(seconds);
}
