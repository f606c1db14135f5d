// Stand-in for the Unity engine, not the engine: the scene objects and components that the
// scripts in src/ call, doing their work in plain .NET so that the scripts' own code runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Copies the GameObject with its components into the scene. A field that pointed at the
        /// original or at one of its components points at the copy, and each renderer of the copy
        /// has its own material.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(original.name);
            copy.components.Clear();
            foreach (Component component in original.components)
            {
                copy.components.Add((Component)component.MemberwiseClone());
            }
            foreach (Component component in copy.components)
            {
                for (Type type = component.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(component);
                        int index = original.components.IndexOf(value as Component);
                        if (value == original)
                            field.SetValue(component, copy);
                        else if (index >= 0)
                            field.SetValue(component, copy.components[index]);
                        else if (value is Material material)
                            field.SetValue(component, new Material { color = material.color });
                    }
                }
            }
            copy.SetActive(original.activeSelf);
            copy.transform.position = position;
            return copy;
        }

        /// <summary>
        /// Every component of type T on the scene's active objects.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject gameObject in GameObject.sceneObjects)
            {
                if (gameObject.activeSelf)
                    found.AddRange(gameObject.components.OfType<T>());
            }
            return found.ToArray();
        }

        /// <summary>
        /// Takes a GameObject out of the scene, so that Find no longer finds it.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject.sceneObjects.Remove(obj as GameObject);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }
    }

    public class MonoBehaviour : Component
    {
        /// <summary>
        /// The stand-in has no frames, so the routine runs through to its end before this returns.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            while (routine.MoveNext())
            {
            }
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
    }

    public class Renderer : Component
    {
        Material m_material;

        /// <summary>
        /// Each renderer has its own material, made on first use.
        /// </summary>
        public Material material
        {
            get { return m_material ?? (m_material = new Material()); }
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public sealed class GameObject : Object
    {
        /// <summary>
        /// The loaded scene's objects: SceneManager.LoadScene empties it.
        /// </summary>
        internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            sceneObjects.Add(this);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        /// <summary>
        /// The first active object of the scene with exactly this name, or null.
        /// </summary>
        public static GameObject Find(string name)
        {
            return sceneObjects.Find(o => o.activeSelf && o.name == name);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)components.Find(c => c is T);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }
    }
}
