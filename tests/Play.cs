using UnityEngine;
using Xunit;

// The stand-in's scene is one for the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's own prison scene as a player would: keys held for a number of frames.
public abstract class Play : IDisposable
{
    protected readonly StringWriter printed = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected Play()
    {
        PrisonScene.Build();
        Console.SetOut(printed);
    }

    public void Dispose() => Console.SetOut(console);

    protected static void Frames(int count, params KeyCode[] keys)
    {
        Input.Hold(keys);
        for (var i = 0; i < count; i++) Engine.Frame();
    }

    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static GameObject Prisoner => GameObject.FindGameObjectWithTag("Player");
    protected static GameObject Rat => GameObject.FindGameObjectWithTag("rat");
    protected static MinningScript Mining => Prisoner.GetComponent<MinningScript>();
    protected static GuardControler2D Guard => Find("Guard").GetComponent<GuardControler2D>();

    protected static void Place(GameObject target, float x, float y) => target.transform.position = new Vector2(x, y);

    // Waits for the first meal's spoons and for the attack bar's opening sweep (AttackScript.Start) to end, then
    // lays the spoons on the prisoner's way up to the blocks.
    protected static void LaySpoons(int count)
    {
        Frames(150);
        foreach (var spoon in GameObject.FindGameObjectsWithTag("Spoon").Take(count)) Place(spoon, 0, 1);
    }

    // A fresh press of UpArrow at the block in reach, then Space inside the band, or at once for a miss.
    protected static void Dig(bool hit)
    {
        Frames(1);
        Frames(1, KeyCode.UpArrow);
        var marker = Find("AttackMarker").transform;
        Frames(50);
        for (var wait = 0; hit && marker.position.x > 0.1f && wait < 50; wait++) Frames(1);
        Frames(1, KeyCode.Space);
        Frames(60);
    }
}
