// A stand-in for the Unity engine (not Unity itself): plain top-down 2D physics with axis-aligned boxes, no gravity.
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
    }

    public abstract class Collider2D : Behaviour
    {
        internal static int count;
        internal int id;
        public bool isTrigger;

        internal abstract (float minX, float minY, float maxX, float maxY) Box { get; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        // Centred on position + offset, size times |localScale|; rotation is not followed.
        internal override (float minX, float minY, float maxX, float maxY) Box
        {
            get
            {
                var centre = (Vector2)transform.position + offset;
                var halfX = size.x * Math.Abs(transform.localScale.x) / 2;
                var halfY = size.y * Math.Abs(transform.localScale.y) / 2;
                return (centre.x - halfX, centre.y - halfY, centre.x + halfX, centre.y + halfY);
            }
        }
    }

    public class Collision2D
    {
        public readonly Collider2D collider;
        internal Collision2D(Collider2D collider) => this.collider = collider;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    /// <summary>
    /// This hit carries only the collider. Unity's hit also gives the point, normal and distance,
    /// and converts to bool, which this one does not.
    /// </summary>
    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Transform transform => collider?.transform;
    }

    public static class Physics2D
    {
        const float Touch = 0.001f, Slack = 1e-4f;
        static HashSet<(Collider2D, Collider2D)> contacts = new();
        static HashSet<Rigidbody2D> moved = new();

        // The nearest enabled collider of an active object in the mask; a box holding the origin is hit at 0.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var d = direction.normalized;
            var hit = new RaycastHit2D();
            var nearest = distance;
            foreach (var collider in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                var box = collider.Box;
                float near = 0, far = float.MaxValue;
                if (Slab(origin.x, d.x, box.minX, box.maxX, ref near, ref far)
                    && Slab(origin.y, d.y, box.minY, box.maxY, ref near, ref far) && near <= nearest)
                {
                    nearest = near;
                    hit.collider = collider;
                }
            }
            return hit;
        }

        static bool Slab(float origin, float d, float min, float max, ref float near, ref float far)
        {
            if (d == 0) return origin >= min && origin <= max;
            var t1 = (min - origin) / d;
            var t2 = (max - origin) / d;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }

        internal static IEnumerable<Collider2D> Colliders() =>
            Engine.Active().SelectMany(o => o.components).OfType<Collider2D>().Where(c => c.enabled).ToList();

        internal static void Reset() => contacts.Clear();

        // Each body moves by velocity x deltaTime; a non-kinematic one with a solid box is stopped by solid boxes,
        // axis by axis, and pushes the non-kinematic bodies in its way along with it. Then the contacts change.
        internal static void Step()
        {
            moved.Clear();
            foreach (var body in Engine.Active().SelectMany(o => o.components).OfType<Rigidbody2D>().ToList())
            {
                if (moved.Contains(body)) continue;
                var delta = body.velocity * Time.deltaTime;
                var own = Solid(body);
                if (body.isKinematic || own == null)
                {
                    body.transform.position += (Vector3)delta;
                    continue;
                }
                Move(body, own, 0, delta.x);
                Move(body, own, 1, delta.y);
            }
            UpdateContacts();
        }

        static Collider2D Solid(Component c)
        {
            var box = c.GetComponent<Collider2D>();
            return box != null && box.enabled && !box.isTrigger && c.gameObject.activeInHierarchy ? box : null;
        }

        static void Move(Rigidbody2D body, Collider2D own, int axis, float amount)
        {
            moved.Add(body);
            if (amount == 0) return;
            var sign = Math.Sign(amount);
            var allowed = Math.Abs(amount);
            for (var pass = 0; pass < 2; pass++)
            {
                foreach (var other in Colliders().Where(c => !c.isTrigger && c.gameObject != own.gameObject))
                {
                    var gap = Gap(own.Box, other.Box, axis, sign);
                    if (gap < -Slack || gap >= allowed) continue;
                    var pushed = other.GetComponent<Rigidbody2D>();
                    if (pass == 0 && pushed != null && !pushed.isKinematic)
                    {
                        // The pushed body takes the pusher's velocity and keeps it after the push,
                        // whereas Unity resolves such contacts by mass and impulses.
                        pushed.velocity = body.velocity;
                        Move(pushed, other, axis, sign * (allowed - Math.Max(gap, 0)));
                    }
                    else if (pass == 1) allowed = Math.Max(gap, 0);
                }
            }
            var step = sign * allowed;
            body.transform.position += axis == 0 ? new Vector3(step, 0, 0) : new Vector3(0, step, 0);
        }

        // How far the mover can go along the axis before it touches the other box; +inf when it is not in the way.
        static float Gap((float minX, float minY, float maxX, float maxY) a, (float minX, float minY, float maxX, float maxY) b, int axis, int sign)
        {
            var across = axis == 0 ? Math.Min(a.maxY, b.maxY) - Math.Max(a.minY, b.minY) : Math.Min(a.maxX, b.maxX) - Math.Max(a.minX, b.minX);
            if (across <= Slack) return float.PositiveInfinity;
            if (axis == 0) return sign > 0 ? b.minX - a.maxX : a.minX - b.maxX;
            return sign > 0 ? b.minY - a.maxY : a.minY - b.maxY;
        }

        static void UpdateContacts()
        {
            var colliders = Colliders().OrderBy(c => c.id).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (var i = 0; i < colliders.Count; i++)
                for (var j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Here a kinematic body touching a solid box with no body, or a kinematic one,
                    // gets collision messages. Unity sends none for those pairs unless full
                    // kinematic contacts are turned on.
                    if (a.gameObject != b.gameObject && (a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null) && Touching(a.Box, b.Box))
                        now.Add((a, b));
                }
            foreach (var (a, b) in contacts.Where(p => !now.Contains(p)).ToList()) Tell(a, b, "Exit2D");
            // Only Enter and Exit are sent here; Unity also sends OnTriggerStay2D and
            // OnCollisionStay2D on every frame a contact lasts.
            foreach (var (a, b) in now.Where(p => !contacts.Contains(p)).ToList()) Tell(a, b, "Enter2D");
            contacts = now;
        }

        static bool Touching((float minX, float minY, float maxX, float maxY) a, (float minX, float minY, float maxX, float maxY) b) =>
            a.minX <= b.maxX + Touch && b.minX <= a.maxX + Touch && a.minY <= b.maxY + Touch && b.minY <= a.maxY + Touch;

        static void Tell(Collider2D a, Collider2D b, string phase)
        {
            if (a.isTrigger || b.isTrigger)
            {
                Engine.SendAll(a.gameObject, "OnTrigger" + phase, b);
                Engine.SendAll(b.gameObject, "OnTrigger" + phase, a);
            }
            else
            {
                Engine.SendAll(a.gameObject, "OnCollision" + phase, new Collision2D(b));
                Engine.SendAll(b.gameObject, "OnCollision" + phase, new Collision2D(a));
            }
        }
    }
}
