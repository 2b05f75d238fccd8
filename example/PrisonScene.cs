/*
 * Builds the prison level in code, making every object through the stub engine and setting each
 * script's fields, masks and sprites by hand. Build resets the engine and lays out the cell as
 * solid wall boxes, with trigger areas for the room, the bed spot and the way out. It then adds
 * the attack bar, the prisoner and the rat, the spoon and trays, the clock, the patrolling guard,
 * three inmates far to the right, and the cameras. Small helpers make, place and size each object,
 * so most of Build is coordinates and sizes. Program calls Build again whenever scene 0 is asked
 * for.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// Scene 0, the prison, built in code as the scene file would hold it (scenes are not written here): every script
// of src/ on its object with its fields joined. Art is a blank placeholder. A character's box is 0.16 across.
public static class PrisonScene
{
    /// <summary>
    /// Layer numbers double as bit positions in ray masks: WallLayer 8 gives 1 &lt;&lt; 8 = 256,
    /// and the guard's mask2 of rat and wall layers is 512 | 256 = 768.
    /// </summary>
    public const int WallLayer = 8, RatLayer = 9, DoorLayer = 10, InmateLayer = 11;

    public static void Build()
    {
        // The reset comes before anything is made, because each GameObject constructor adds itself
        // to the engine's object list, which Find and the tag lookups search.
        Engine.Reset();

        // The cell: walls round it, a rat hole in the left wall at y 1.3, the door in the bottom wall and two
        // blocks in the top wall that close the way out to WINGAME.
        Wall(-0.65f, 0.62f, 0.1f, 1.24f);
        // With the piece above, the left wall covers y 0 to 1.24 and 1.36 to 1.9. That leaves a
        // 0.12 gap, which the rat's 0.1 box fits through and the prisoner's 0.16 box does not.
        Wall(-0.65f, 1.63f, 0.1f, 0.54f);
        Wall(0.65f, 0.95f, 0.1f, 1.9f);
        // The two top pieces cover x -0.7 to -0.1 and 0.1 to 0.7 at y 1.7 to 1.9, leaving a 0.2
        // opening in the middle.
        Wall(-0.4f, 1.8f, 0.6f, 0.2f);
        Wall(0.4f, 1.8f, 0.6f, 0.2f);
        // The bottom pieces end at x -0.15 and 0.15, leaving the 0.3 opening that the CellDoor box
        // of the same width closes.
        Wall(-0.425f, 0, 0.55f, 0.1f);
        Wall(0.425f, 0, 0.55f, 0.1f);
        foreach (var y in new[] { 1.75f, 1.85f })
        {
            // The stacked blocks cover y 1.7 to 1.8 and 1.8 to 1.9 across the 0.2 opening, so the
            // opening stays shut while either block remains.
            var block = Wall(0, y, 0.2f, 0.1f);
            block.tag = "break";
            block.AddComponent<SpriteRenderer>();
        }
        // The WINGAME trigger covers y 1.95 to 2.15, just past the top wall's outer face at 1.9.
        Box(Make("WINGAME", 0, 2.05f), 0.4f, 0.2f, trigger: true);

        var cell = Make("PrisonerCell", 0, 0).AddComponent<CellScript>();
        // The door goes on DoorLayer, the only layer in the guard's first mask.
        cell.cellDoor = Make("CellDoor", 0, 0, "CellDoor", DoorLayer, cell.transform);
        cell.cellDoor.AddComponent<SpriteRenderer>();
        Box(cell.cellDoor, 0.3f, 0.1f);
        cell.cellBeg = Make("CellBeg", 0, 0, parent: cell.transform);
        // CellBeg and CellEnd are two marks 0.45 apart for CellScript; stub transforms do not
        // follow their parent, so parenting them does not move them.
        cell.cellEnd = Make("CellEnd", 0.45f, 0, parent: cell.transform);
        var room = Make("Room", 0, 0.875f);
        room.AddComponent<RoomTrigger>();
        // The Room trigger covers x -0.6 to 0.6 and y 0.05 to 1.7, exactly the space between the
        // walls' inner faces.
        Box(room, 1.2f, 1.65f, trigger: true);
        var bedSpot = Make("BedSpot", 0.45f, 1);
        bedSpot.AddComponent<BedTrigger>();
        Box(bedSpot, 0.1f, 0.1f, trigger: true);
        var bed = Make("Bed", 0.45f, 1, "Bed");
        bed.AddComponent<SpriteRenderer>();
        // A non-kinematic body with a solid box means that, in the stub physics, a moving body
        // that runs into the bed pushes it along.
        bed.AddComponent<Rigidbody2D>();
        Box(bed, 0.16f, 0.32f);
        bed.AddComponent<BedScript>();

        // The arrows are made in the order right, left, up, and the tuple assignment to the mining
        // script below depends on that order.
        var arrows = new[] { "RightArrow", "LeftArrow", "UpArrow" }.Select(n => Make(n, 0, 0)).ToArray();
        foreach (var arrow in arrows) arrow.AddComponent<SpriteRenderer>();
        var bar = Make("AttackBar", 0, 2.6f);
        // The marker starts at x 1, on AttackStart. AttackEnd sits at -1, and P1 and P2 both sit
        // at 0; these are the x values Program prints.
        var attack = Make("AttackMarker", 1, 2.6f, parent: bar.transform).AddComponent<AttackScript>();
        attack.gameObject.AddComponent<SpriteRenderer>();
        attack.start = Make("AttackStart", 1, 2.6f, parent: bar.transform);
        attack.end = Make("AttackEnd", -1, 2.6f, parent: bar.transform);
        attack.p1 = Make("AttackP1", 0, 2.6f, parent: bar.transform);
        attack.p2 = Make("AttackP2", 0, 2.6f, parent: bar.transform);
        var spoonText = Make("SpoonText", 0, 0, parent: Make("Canvas", 0, 0).transform);
        spoonText.AddComponent<Text>();

        // The arguments are tag Player, layer 0, position (0, 0.5) and box 0.16, so the prisoner
        // starts inside the cell above the door. Layer 0 is in none of the masks set here.
        var prisoner = Character("Prisoner", "Player", 0, 0, 0.5f, 0.16f);
        prisoner.GetComponent<AudioSource>().Play();
        var mining = prisoner.AddComponent<MinningScript>();
        // The mining rays see walls only: 1 << 8.
        mining.mask = 1 << WallLayer;
        (mining.rightArrow, mining.leftArrow, mining.upArrow) = (arrows[0], arrows[1], arrows[2]);
        mining.attack = attack.gameObject;
        mining.SpoonText = spoonText;

        var rat = Character("Rat", "rat", RatLayer, -0.65f, 1.3f, 0.1f);
        rat.GetComponent<CharacterMoviment2D>().rotate = true;
        // The rat starts locked, so the prisoner is the one under control; Program reports who has
        // control by reading this lock on the prisoner.
        rat.GetComponent<PlayerControl2D>().locked = true;
        // The stub physics moves a kinematic body straight by its velocity, so walls do not stop
        // the rat and it pushes nothing.
        rat.GetComponent<Rigidbody2D>().isKinematic = true;
        rat.AddComponent<RatScript>();

        var spoon = Make("Spoon", 0, 0, "Spoon");
        spoon.AddComponent<SpriteRenderer>();
        Box(spoon, 0.1f, 0.1f, trigger: true);
        spoon.AddComponent<SpoonScript>();
        // The spoon is turned off only after its script is added, so the script's Awake has
        // already been sent.
        spoon.SetActive(false);
        foreach (var (name, y) in new[] { ("Tray1", 1.3f), ("Tray2", 0.9f) })
        {
            var tray = Make(name, -1.1f, y, "tray");
            tray.AddComponent<SpriteRenderer>();
            var script = tray.AddComponent<TrayScript>();
            script.spoon = spoon;
            // Each tray's spoon mark sits at the tray itself, x -1.1, outside the cell's left
            // wall.
            script.spoonPos = Make(name + "SpoonPos", -1.1f, y, parent: tray.transform);
        }
        var night = Overlay("Night");
        Make("Clock", 0, 0).AddComponent<TimeScript>().black = night;

        var guard = Make("Guard", 2, -0.15f, "guard");
        guard.AddComponent<SpriteRenderer>();
        guard.AddComponent<Rigidbody2D>();
        Box(guard, 0.16f, 0.16f, trigger: true);
        // At 0.5 units a second, the guard crosses the 2 units between its targets in 4 s, which
        // is 200 frames of 0.02 s.
        guard.AddComponent<GuardMoviment2D>().m_MaxSpeed = 0.5f;
        var control = guard.AddComponent<GuardControler2D>();
        control.targets.Add(Make("GuardTarget0", 0, -0.15f));
        control.targets.Add(Make("GuardTarget1", 2, -0.15f));
        (control.roomTrigger, control.bedTrigger, control.blackScreen) = (room, bedSpot, Overlay("BlackScreen"));
        (control.back, control.normal) = (new Sprite(), new Sprite());
        control.mask = 1 << DoorLayer;
        control.mask2 = 1 << RatLayer | 1 << WallLayer;

        // The inmates' yard lies beyond the reach (10) of their rays from the cell.
        var inmate1 = Inmate("Inmate1", 11.5f, 0.4f).AddComponent<InmateScript>();
        inmate1.waypoints.AddRange(Points(11.5f, 0.4f, 11.5f, 1.4f));
        (inmate1.mask, inmate1.up, inmate1.down) = (1 << RatLayer | 1 << WallLayer, new Sprite(), new Sprite());
        var inmate2 = Inmate("Inmate2", 12.8f, 1).AddComponent<InMateScript2>();
        inmate2.waypoints.AddRange(Points(12.8f, 1, 12.2f, 1));
        (inmate2.mask, inmate2.right, inmate2.down) = (1 << RatLayer | 1 << WallLayer, new Sprite(), new Sprite());
        var inmate3 = Inmate("Inmate3", 12, -1).AddComponent<InmateScript3>();
        inmate3.waypoints.AddRange(Points(12.6f, -1, 12.6f, -0.4f, 12, -0.4f, 12, -1));
        (inmate3.mask, inmate3.right, inmate3.up, inmate3.down) = (1 << RatLayer | 1 << WallLayer, new Sprite(), new Sprite(), new Sprite());

        var camera = Make("Main Camera", 0, 0);
        camera.AddComponent<Camera>();
        camera.AddComponent<PixelDensityCamera>();
        var widthCamera = Make("Width Camera", 0, 0);
        widthCamera.AddComponent<Camera>();
        widthCamera.AddComponent<ScaleWidthCamera>();
    }

    /// <summary>
    /// The position is in world space and stays put when a parent is given. A null parent leaves
    /// the object at the root.
    /// </summary>
    static GameObject Make(string name, float x, float y, string tag = "Untagged", int layer = 0, Transform parent = null)
    {
        var made = new GameObject(name) { tag = tag, layer = layer };
        made.transform.position = new Vector2(x, y);
        made.transform.SetParent(parent);
        return made;
    }

    static void Box(GameObject target, float width, float height, bool trigger = false)
    {
        var box = target.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
    }

    static GameObject Wall(float x, float y, float width, float height)
    {
        var wall = Make("Wall", x, y, layer: WallLayer);
        Box(wall, width, height);
        return wall;
    }

    static GameObject Overlay(string name)
    {
        var overlay = Make(name, 0, 0);
        // Overlays start as black with alpha 0, fully transparent.
        overlay.AddComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
        return overlay;
    }

    static GameObject Character(string name, string tag, int layer, float x, float y, float size)
    {
        var character = Make(name, x, y, tag, layer);
        character.AddComponent<SpriteRenderer>();
        character.AddComponent<Rigidbody2D>();
        Box(character, size, size);
        character.AddComponent<AudioSource>();
        // The speed fields are private, so they are set by reflection below. If a field is
        // renamed, GetField returns null and SetValue throws.
        var moviment = character.AddComponent<CharacterMoviment2D>();
        // The scene's serialized speeds: one unit a second, about six character widths.
        foreach (var field in new[] { "m_MaxSpeed_Horizontal", "m_MaxSpeed_Vertical" })
            typeof(CharacterMoviment2D).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(moviment, 1f);
        character.AddComponent<PlayerControl2D>();
        return character;
    }

    static GameObject Inmate(string name, float x, float y)
    {
        // Inmates share the guard tag but sit on InmateLayer, with trigger boxes and no body. In
        // the stub, their triggers therefore fire only against objects that have a Rigidbody2D.
        var inmate = Make(name, x, y, "guard", InmateLayer);
        inmate.AddComponent<SpriteRenderer>();
        Box(inmate, 0.16f, 0.16f, trigger: true);
        return inmate;
    }

    /// <summary>
    /// The values are read as x, y pairs: Points(12.8, 1, 12.2, 1) makes waypoints at (12.8, 1) and
    /// (12.2, 1). An odd last value is dropped by the halving.
    /// </summary>
    static IEnumerable<GameObject> Points(params float[] xy) =>
        Enumerable.Range(0, xy.Length / 2).Select(i => Make("Waypoint", xy[2 * i], xy[2 * i + 1]));
}
