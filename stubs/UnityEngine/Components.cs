// Stand-in for the engine (UnityEngine): 2D physics over box colliders, rigidbodies, animators that
// keep their parameters (no clip plays), audio sources that keep their state (no sound), sprites.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class BoxCollider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }

        public Vector2 position
        {
            get { return transform.position; }
        }

        public void MovePosition(Vector2 target)
        {
            transform.position = new Vector3(target.x, target.y, transform.position.z);
        }
    }

    public struct RaycastHit2D
    {
        internal float fraction;

        /// <summary>Null when nothing was hit.</summary>
        public Transform transform { get; internal set; }
    }

    public static class Physics2D
    {
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end)
        {
            return Linecast(start, end, ~0);
        }

        /// <summary>
        /// The nearest enabled box, on an active object and on the mask, whose inside the segment
        /// enters; a segment that starts inside a box hits it, one that only grazes an edge or a
        /// corner does not.
        /// </summary>
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            var nearest = new RaycastHit2D { fraction = float.MaxValue };
            foreach (GameObject go in Engine.sceneObjects)
            {
                if (go.destroyed || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
                    continue;
                foreach (BoxCollider2D box in go.components.FindAll(c => c is BoxCollider2D))
                {
                    if (!box.enabled)
                        continue;
                    Vector3 scale = go.transform.lossyScale;
                    Vector2 center = go.transform.position + Vector3.Scale(box.offset, scale);
                    Vector2 half = new Vector2(Math.Abs(box.size.x * scale.x) / 2, Math.Abs(box.size.y * scale.y) / 2);
                    float? enter = Enter(start, end, center, half);
                    if (enter.HasValue && enter.Value < nearest.fraction)
                        nearest = new RaycastHit2D { transform = go.transform, fraction = enter.Value };
                }
            }
            return nearest;
        }

        /// <summary>Where, from 0 to 1 along the segment, it is first strictly inside the box.</summary>
        private static float? Enter(Vector2 start, Vector2 end, Vector2 center, Vector2 half)
        {
            float enter = 0f;
            float exit = 1f;
            float[] from = { start.x, start.y };
            float[] delta = { end.x - start.x, end.y - start.y };
            float[] min = { center.x - half.x, center.y - half.y };
            float[] max = { center.x + half.x, center.y + half.y };
            for (int axis = 0; axis < 2; axis++)
            {
                if (delta[axis] == 0f)
                {
                    if (from[axis] <= min[axis] || from[axis] >= max[axis])
                        return null;
                    continue;
                }
                float t1 = (min[axis] - from[axis]) / delta[axis];
                float t2 = (max[axis] - from[axis]) / delta[axis];
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            bool zeroLength = delta[0] == 0f && delta[1] == 0f;
            return zeroLength || enter < exit ? enter : (float?)null;
        }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool value) && value;
        }
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool mute { get; set; }
        public float volume { get; set; } = 1f;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }
}
