/*
 * Runs the prison scene from the console: each typed line is checked, turned into held keys and
 * played for its frames, and then a status line is printed. After every frame the loop checks the
 * requested scene; scene 1 ends the run and scene 0 rebuilds the prison.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

// Does the engine's part: builds scene 0 and plays it from typed lines "KEYS [FRAMES]" (KeyCode names joined by +,
// or - for none; frames of 0.02 s, 1 if left out; # starts a comment), with a status line after each.
PrisonScene.Build();
Console.WriteLine(Status());
string line;
while ((line = Console.ReadLine()) != null)
{
    var parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (parts.Length == 0 || parts[0].StartsWith('#')) continue;
    var names = parts[0] == "-" ? Array.Empty<string>() : parts[0].Split('+');
    var frames = 1;
    // Key names must match the enum exactly, including case, and a count that is not a number also
    // rejects the line. Without a count, frames stays 1, and a count of 0 or less runs no frames
    // but still prints the status.
    if (!names.All(name => Enum.IsDefined(typeof(KeyCode), name)) || parts.Length > 1 && !int.TryParse(parts[1], out frames))
    {
        Console.WriteLine($"not understood: {line} (say KEYS [FRAMES], KEYS such as RightArrow+UpArrow, Space or -)");
        continue;
    }
    var keys = names.Select(Enum.Parse<KeyCode>).ToArray();
    // The keys stay held for every frame of the line, but the stub's GetKeyDown is true only on
    // the first of them, so "Space 3" is one press.
    Input.Hold(keys);
    for (var i = 0; i < frames; i++)
    {
        Engine.Frame();
        if (SceneManager.requestedScene == 1)
        {
            Console.WriteLine("Scene 1 asked for: the prisoner has escaped.");
            return;
        }
        if (SceneManager.requestedScene == 0)
        {
            Console.WriteLine("Scene 0 asked for: the prison is built anew.");
            PrisonScene.Build();
            // The keys are held again so that the frames left on this line run with the same keys
            // in the rebuilt scene.
            Input.Hold(keys);
        }
    }
    Console.WriteLine(Status());
}

static string Status()
{
    var prisoner = GameObject.FindGameObjectWithTag("Player");
    var rat = GameObject.FindGameObjectWithTag("rat");
    var control = prisoner.GetComponent<PlayerControl2D>().locked ? "rat" : "prisoner";
    var status = $"t={Time.time:0.00}s control={control} prisoner={prisoner.transform.position} rat={rat.transform.position}"
        + $" spoons={prisoner.GetComponent<MinningScript>().spoons} guard={GameObject.Find("Guard").GetComponent<GuardControler2D>().state}";
    // Find sees only active objects, so the bar figures are left off while the marker is inactive.
    var marker = GameObject.Find("AttackMarker")?.GetComponent<AttackScript>();
    return marker == null ? status
        : status + $" bar: marker x={marker.transform.position.x:0.00} p1 x={marker.p1.transform.position.x:0.00} p2 x={marker.p2.transform.position.x:0.00}";
}
