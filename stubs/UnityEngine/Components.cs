// Stand-in for the Unity engine (not Unity itself): the built-in components that the game's scripts
// use. Plain: no drawing and no sound; bodies move at a set velocity and colliders are spheres.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed = 1f;
        // The state that the scene's animation controller is playing.
        public string playingState = "";
        private Dictionary<string, int> integers = new Dictionary<string, int>();

        public void SetInteger(string name, int value)
        {
            integers[name] = value;
        }

        public int GetInteger(string name)
        {
            return integers.ContainsKey(name) ? integers[name] : 0;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(playingState);
        }

        internal override Component Copy()
        {
            var copy = (Animator)base.Copy();
            copy.integers = new Dictionary<string, int>(integers);
            return copy;
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly string state;

        internal AnimatorStateInfo(string state)
        {
            this.state = state;
        }

        public bool IsName(string name)
        {
            return state == name;
        }
    }

    public class Material : Object
    {
        internal Renderer owner;
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material(string name)
        {
            this.name = name;
        }

        public Material(Material source)
        {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
        }

        public Color GetColor(string name)
        {
            return colors.ContainsKey(name) ? colors[name] : new Color(0f, 0f, 0f, 0f);
        }

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }
    }

    public class Renderer : Component
    {
        public Material[] materials = { new Material("Default-Material") };

        // The first use gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (materials[0].owner != this)
                {
                    materials = (Material[])materials.Clone();
                    materials[0] = new Material(materials[0]) { owner = this };
                }
                return materials[0];
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        // A push over one physics step (one frame of the engine) for a body of mass 1.
        public void AddForce(Vector3 force)
        {
            velocity = velocity + force * Engine.deltaTime;
        }
    }

    public class Collider : Component
    {
        public float radius = 0.5f;
        public bool isTrigger;

        internal bool Overlaps(Collider other)
        {
            return Vector3.Distance(transform.position, other.transform.position) <= radius + other.radius;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        // The nearest collider along the ray, leaving out any that the ray starts inside.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            Vector3 unit = direction * (1f / direction.magnitude);
            foreach (Collider collider in Engine.Components().OfType<Collider>().Where(c => c.gameObject.activeInHierarchy))
            {
                Vector3 toCenter = collider.transform.position - origin;
                if (toCenter.magnitude <= collider.radius) continue;
                float along = Vector3.Dot(toCenter, unit);
                float apart = toCenter.magnitude * toCenter.magnitude - along * along;
                if (along < 0f || apart > collider.radius * collider.radius) continue;
                float distance = along - Mathf.Sqrt(collider.radius * collider.radius - apart);
                if (distance <= maxDistance && distance < hitInfo.distance)
                {
                    hitInfo.collider = collider;
                    hitInfo.distance = distance;
                }
            }
            return hitInfo.collider != null;
        }
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
    }

    public class GUITexture : Behaviour
    {
        public Texture texture;
    }

    // No speaker here: each sound is written to the log.
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Debug.Log("Sound: " + clip.name);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public float fillAmount = 1f;
        public Sprite sprite;
    }
}
