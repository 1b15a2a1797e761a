// A plain stand-in for the Unity engine that the game runs on, not its code: just the members
// that PatchPlus uses, so the mod builds and runs without the game.
using System;
using System.Collections.Generic;

namespace UnityEngine{
    public enum HideFlags { DontSave }

    public class Object{
        public HideFlags hideFlags;
    }

    public class MonoBehaviour : Object{
    }

    public class ScriptableObject : Object{
        public static T CreateInstance<T>() where T : ScriptableObject, new(){
            return new T();
        }
    }

    public class GameObject : Object{
        private static readonly List<GameObject> s_objects = new List<GameObject>();
        private readonly List<object> m_components = new List<object>();
        public string name;
        public string tag;

        public GameObject(string name, params Type[] components){
            this.name = name;
            foreach (var type in components)
                m_components.Add(Activator.CreateInstance(type));
            s_objects.Add(this);
        }

        public T GetComponent<T>() where T : class{
            foreach (var component in m_components)
                if (component is T found)
                    return found;
            return null;
        }

        /// <summary>
        /// The last created object with the tag, so a newly set up scene replaces an older one.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag){
            return s_objects.FindLast(o => o.tag == tag);
        }
    }

    public class Shader{
    }

    public class Material{
        public Shader shader;
        public Texture2D mainTexture;

        public Material(Shader shader){
            this.shader = shader;
        }
    }

    public enum TextureFormat { ARGB32 }

    public class Texture2D{
        public int width;
        public int height;

        public Texture2D(int width, int height){
            this.width = width;
            this.height = height;
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height){
        }

        /// <summary>
        /// Takes the size from the PNG header (IHDR); pixels are not decoded.
        /// </summary>
        public bool LoadImage(byte[] data){
            if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G')
                return false;
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }
    }

    public struct Rect{
        public float x, y, width, height;

        public void Set(float x, float y, float width, float height){
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public static class LayerMask{
        /// <summary>
        /// The names of the 32 layers, filled by the game; an unnamed layer has none.
        /// </summary>
        public static readonly string[] layerNames = new string[32];

        public static string LayerToName(int layer){
            return layerNames[layer] ?? "";
        }
    }

    public class Camera{
        public int cullingMask;
    }
}
