/*
 * Stand-in for Unity's physics and rendering components: box colliders centred on their objects,
 * a Rigidbody moved by a plain physics step (gravity, forces, velocity, resting on a collider
 * under it, no other collision response), raycasts against the boxes, a camera with a plain
 * perspective, and renderers that only hold their material (nothing is drawn).
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 size = Vector3.one;

        internal Vector3 min => transform.position - size / 2;
        internal Vector3 max => transform.position + size / 2;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        internal Vector3 force;

        public void AddForce(Vector3 force) => this.force += force;
    }

    public class Collision
    {
        public Collision(GameObject other) => gameObject = other;

        public GameObject gameObject { get; }

        public Transform transform => gameObject.transform;
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            direction.Normalize();
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
    }

    public static class Physics
    {
        static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity);

        /// <summary>
        /// Finds the nearest box that the ray enters within maxDistance; a box that holds the
        /// ray's origin is not hit.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            direction.Normalize();
            hitInfo = new RaycastHit { distance = maxDistance };
            bool hit = false;
            foreach (var box in Colliders())
            {
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                int face = 0;
                for (int axis = 0; axis < 3; axis++)
                {
                    float a = (box.min[axis] - origin[axis]) / direction[axis], b = (box.max[axis] - origin[axis]) / direction[axis];
                    if (float.IsNaN(a) || float.IsNaN(b)) a = b = float.NegativeInfinity;
                    if (Math.Min(a, b) > enter) (enter, face) = (Math.Min(a, b), axis);
                    exit = Math.Min(exit, Math.Max(a, b));
                }
                if (enter > 0 && enter <= exit && enter <= hitInfo.distance)
                {
                    var normal = new float[3];
                    normal[face] = -Math.Sign(direction[face]);
                    hitInfo = new RaycastHit { point = origin + direction * enter, normal = new Vector3(normal[0], normal[1], normal[2]), distance = enter };
                    hit = true;
                }
            }
            return hit;
        }

        static IEnumerable<Collider> Colliders() => Engine.Active().SelectMany(go => go.components.OfType<Collider>());

        /// <summary>
        /// One physics step: gravity and the forces added since the last step change each body's
        /// velocity (a body's mass is 1, Unity's default), the velocity moves it, and a body that
        /// sinks into the top of a solid collider rests on it.
        /// </summary>
        internal static void Step(float deltaTime)
        {
            foreach (var body in Engine.Active().Select(go => go.GetComponent<Rigidbody>()).Where(body => body != null))
            {
                body.velocity += (gravity + body.force) * deltaTime;
                body.force = Vector3.zero;
                var position = body.transform.position + body.velocity * deltaTime;
                var half = (body.GetComponent<Collider>()?.size ?? Vector3.one) / 2;
                foreach (var box in Colliders().Where(box => !box.isTrigger && box.gameObject != body.gameObject))
                {
                    Vector3 min = box.min, max = box.max;
                    bool across = position.x + half.x > min.x && position.x - half.x < max.x && position.z + half.z > min.z && position.z - half.z < max.z;
                    if (across && position.y >= max.y && position.y - half.y < max.y)
                    {
                        position.y = max.y + half.y;
                        body.velocity.y = Math.Max(body.velocity.y, 0);
                    }
                }
                body.transform.position = position;
            }
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The enabled camera on an active object tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.Active().Where(go => go.tag == "MainCamera")
            .Select(go => go.GetComponent<Camera>()).FirstOrDefault(camera => camera != null && camera.enabled);

        /// <summary>
        /// Casts from the camera through a point of an 800 x 600 screen whose origin is its
        /// bottom-left corner, with a vertical field of view of 60 degrees.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float perPixel = MathF.Tan(MathF.PI / 6) / 300;
            return new Ray(transform.position, transform.rotation * new Vector3((position.x - 400) * perPixel, (position.y - 300) * perPixel, 1));
        }
    }

    public class Material
    {
        public Vector2 mainTextureScale = new Vector2(1, 1);
        public Color color = new Color(1, 1, 1, 1);
    }

    public class MeshRenderer : Component
    {
        Material own;

        /// <summary>
        /// This renderer's own material.
        /// </summary>
        public Material material => own ??= new Material();
    }
}
