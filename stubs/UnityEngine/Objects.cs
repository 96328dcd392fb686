// Stands in for the Unity engine: game objects, their components, and colliders as axis-aligned
// boxes. Transforms have no parents, so localRotation is rotation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class GameObject
    {
        public string name;
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform = new Transform();
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
        }

        // The component joins the loaded scene.
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            Engine.components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class Transform
    {
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Quaternion localRotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        public Vector3 right => rotation * Vector3.right;
        public Vector3 forward => rotation * Vector3.forward;

        // Turns in local space.
        public void Rotate(Vector3 eulers)
        {
            rotation = rotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
        }
    }

    public class Camera : Component
    {
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Collision
    {
        public GameObject gameObject { get; }

        internal Collision(GameObject gameObject)
        {
            this.gameObject = gameObject;
        }
    }

    // An axis-aligned box of size, centred on the transform.
    public class Collider : Component
    {
        const float Skin = 1e-4f;
        public Vector3 size = new Vector3(1f, 1f, 1f);

        internal Vector3 min => transform.position - size / 2f;
        internal Vector3 max => transform.position + size / 2f;

        // Overlapping or touching on every axis.
        internal bool Touches(Collider other)
        {
            return Enumerable.Range(0, 3).All(axis => min[axis] <= other.max[axis] && other.min[axis] <= max[axis]);
        }

        // Overlapping by more than a hair on every axis but the one given.
        internal bool OverlapsAcross(Collider other, int axis)
        {
            return Enumerable.Range(0, 3).All(i => i == axis ||
                (min[i] < other.max[i] - Skin && other.min[i] < max[i] - Skin));
        }

        // How far this box can move along the axis (sign gives the way) before it meets the other.
        internal float Room(Collider other, int axis, float sign)
        {
            float gap = sign > 0f ? other.min[axis] - max[axis] : min[axis] - other.max[axis];
            return gap >= -Skin && OverlapsAcross(other, axis) ? Math.Max(gap, 0f) : float.MaxValue;
        }
    }

    public class BoxCollider : Collider
    {
    }

    // A capsule of height 2 and radius 0.5, kept here as its bounding box.
    public class CharacterController : Collider
    {
        public bool isGrounded { get; private set; }

        public CharacterController()
        {
            size = new Vector3(1f, 2f, 1f);
        }

        // Moves one axis at a time, stopping short of other colliders, so it slides along walls.
        public void Move(Vector3 motion)
        {
            isGrounded = false;
            for (int axis = 0; axis < 3; axis++)
            {
                float sign = Math.Sign(motion[axis]);
                if (sign == 0f)
                {
                    continue;
                }
                float distance = Math.Abs(motion[axis]);
                foreach (Collider other in Physics.Colliders())
                {
                    float room = other == this ? float.MaxValue : Room(other, axis, sign);
                    if (room <= distance)
                    {
                        distance = room;
                        isGrounded |= axis == 1 && sign < 0f;
                    }
                }
                Vector3 step = Vector3.zero;
                step[axis] = sign * distance;
                transform.position += step;
            }
        }
    }

    public static class Physics
    {
        public static Vector3 gravity => new Vector3(0f, -9.81f, 0f);

        internal static IEnumerable<Collider> Colliders() => Engine.components.OfType<Collider>();

        // The colliders on a layer in the mask.
        static IEnumerable<Collider> Colliders(int layerMask) =>
            Colliders().Where(collider => (layerMask & (1 << collider.gameObject.layer)) != 0);

        // True when a collider on a layer in the mask overlaps the sphere.
        public static bool CheckSphere(Vector3 position, float radius, int layerMask)
        {
            return Colliders(layerMask).Any(collider =>
            {
                Vector3 nearest = Vector3.zero;
                for (int axis = 0; axis < 3; axis++)
                {
                    nearest[axis] = Mathf.Clamp(position[axis], collider.min[axis], collider.max[axis]);
                }
                return Vector3.Distance(nearest, position) < radius;
            });
        }

        // True when the segment meets a collider on a layer in the mask that does not hold its start.
        public static bool Linecast(Vector3 start, Vector3 end, int layerMask)
        {
            return Colliders(layerMask).Any(collider =>
            {
                float enter = 0f, exit = 1f, outside = 0f;
                for (int axis = 0; axis < 3; axis++)
                {
                    float min = collider.min[axis], max = collider.max[axis], delta = end[axis] - start[axis];
                    outside = Math.Max(outside, Math.Max(min - start[axis], start[axis] - max));
                    if (Math.Abs(delta) < 1e-6f)
                    {
                        exit = start[axis] < min || start[axis] > max ? -1f : exit;
                        continue;
                    }
                    float t0 = (min - start[axis]) / delta, t1 = (max - start[axis]) / delta;
                    enter = Math.Max(enter, Math.Min(t0, t1));
                    exit = Math.Min(exit, Math.Max(t0, t1));
                }
                return outside > 0f && enter <= exit;
            });
        }
    }
}
