// Stand-in for Unity's built-in components (renderers, materials, colliders, canvas pieces,
// Animator, AudioSource, Camera, UI.Text) and the small VR, Events, Video and AI namespaces. Nothing
// is drawn or heard: each keeps its values, and those that show something describe it in ToString.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        private Dictionary<string, float> floats = new Dictionary<string, float>();
        private Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetFloat(string property, float value)
        {
            this.floats[property] = value;
        }

        public float GetFloat(string property)
        {
            float value;
            return this.floats.TryGetValue(property, out value) ? value : 0;
        }

        public void SetColor(string property, Color value)
        {
            this.colors[property] = value;
        }

        public Color GetColor(string property)
        {
            Color value;
            return this.colors.TryGetValue(property, out value) ? value : new Color(0, 0, 0, 0);
        }

        public override string ToString()
        {
            return "material " + this.name + string.Concat(this.floats.Select(f => " " + f.Key + "=" + f.Value))
                + string.Concat(this.colors.Select(c => " " + c.Key + "=" + c.Value));
        }
    }

    public class Renderer : Component
    {
        public Material[] materials = new Material[] { new Material { name = "Default" } };
        public int sortingOrder;

        public Material material
        {
            // Gives the renderer's first array entry itself, so every caller shares one Material;
            // Unity's Renderer.material instead makes a copy for this renderer on first access.
            get { return this.materials[0]; }
            set { this.materials[0] = value; }
        }

        public override string ToString()
        {
            return this.GetType().Name + ": " + this.material;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = new Color(1, 1, 1, 1);

        public override string ToString()
        {
            return "SpriteRenderer: color " + this.color;
        }
    }

    public class BoxCollider : Component
    {
        public Vector3 size = Vector3.one;
        public bool enabled = true;
    }

    public class Canvas : Behaviour
    {
        /// <summary>
        /// Layout is not computed here, so there is nothing to update.
        /// </summary>
        public static void ForceUpdateCanvases()
        {
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;

        public override string ToString()
        {
            return "CanvasGroup: alpha " + this.alpha;
        }
    }

    public class CanvasRenderer : Component
    {
        private float alpha = 1;

        public void SetAlpha(float value)
        {
            this.alpha = value;
        }

        public float GetAlpha()
        {
            return this.alpha;
        }
    }

    public class Animator : Behaviour
    {
        private SortedDictionary<string, object> parameters = new SortedDictionary<string, object>();

        public void SetBool(string name, bool value)
        {
            this.parameters[name] = value;
        }

        public bool GetBool(string name)
        {
            object value;
            return this.parameters.TryGetValue(name, out value) && (bool)value;
        }

        public void SetFloat(string name, float value)
        {
            this.parameters[name] = value;
        }

        public float GetFloat(string name)
        {
            object value;
            return this.parameters.TryGetValue(name, out value) ? (float)value : 0;
        }

        public override string ToString()
        {
            return "Animator:" + string.Concat(this.parameters.Select(p => " " + p.Key + "=" + p.Value));
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // In this stub isPlaying stays true once Play runs, whereas in Unity it turns false
            // when the clip ends.
            this.isPlaying = true;
        }

        public override string ToString()
        {
            return "AudioSource: " + (this.isPlaying ? "playing" : "stopped");
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The camera of the first active object tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get
            {
                GameObject o = Engine.objects.Find(g => g.tag == "MainCamera" && g.activeInHierarchy && g.GetComponent<Camera>() != null);
                return o == null ? null : o.GetComponent<Camera>();
            }
        }

        /// <summary>
        /// A headset has no screen pointer: the ray leaves the camera along its view.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            // The position argument is ignored here, unlike Unity, which casts the ray through
            // that screen point.
            return new Ray { origin = this.transform.position, direction = this.transform.forward };
        }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(CanvasRenderer))]
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = new Color(1, 1, 1, 1);

        /// <summary>
        /// Sets the object's CanvasRenderer alpha at once; nothing is drawn to fade.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            this.GetComponent<CanvasRenderer>().SetAlpha(alpha);
        }

        public override string ToString()
        {
            return "Text: \"" + this.text + "\" alpha " + this.color.a + " canvas alpha " + this.GetComponent<CanvasRenderer>().GetAlpha() + (this.enabled ? "" : " (disabled)");
        }
    }
}

namespace UnityEngine.VR
{
    public static class VRSettings
    {
        public static float renderScale = 1;
    }

    public static class InputTracking
    {
        public static void Recenter()
        {
            // This stub only logs; Unity resets the tracked head pose.
            Debug.Log("Tracking recentered");
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            this.listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in this.listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.Video
{
    /// <summary>
    /// Only so that the first commit's using line stands; no script uses Unity's own player.
    /// </summary>
    public class VideoPlayer
    {
    }
}

namespace UnityEngine.AI
{
    /// <summary>
    /// Only so that the first commit's using line stands.
    /// </summary>
    public class NavMeshAgent
    {
    }
}
