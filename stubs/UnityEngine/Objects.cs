// Stand-in for the Unity engine's objects and components: not the engine, only what the game, the
// example and the tests call. There is no hierarchy and nothing is rendered.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// A destroyed GameObject is only deactivated.
        /// </summary>
        public static void Destroy(Object obj)
        {
            (obj as GameObject)?.SetActive(false);
        }
    }

    public class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            // The name is copied once, unlike Unity, where a component's name is always its
            // GameObject's name.
            component.name = name;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
    }

    public class Camera : MonoBehaviour
    {
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public class AudioSource : MonoBehaviour
    {
        public float volume = 1;
        public float pitch = 1;
        /// <summary>
        /// Stays true from Play until Stop, unlike Unity, where it turns false when the clip ends.
        /// </summary>
        public bool isPlaying { get; private set; }

        /// <summary>
        /// No speaker here: the source's name is logged instead.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
            Debug.Log("[sound] " + name);
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Sprite : Object
    {
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }
}
