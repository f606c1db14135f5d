// Stand-in for the Unity engine, not the engine: the textures, text assets, resources and
// application calls that the scripts in src/ use.
using System;
using System.IO;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        readonly Color[] pixels;

        public int width { get; }
        public int height { get; }

        /// <summary>
        /// A new texture is blank white.
        /// </summary>
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
            Array.Fill(pixels, Color.white);
        }

        /// <summary>
        /// Rows count from the bottom of the texture.
        /// </summary>
        public Color GetPixel(int x, int y)
        {
            return pixels[y * width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            pixels[y * width + x] = color;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public static class Resources
    {
        /// <summary>
        /// The text file Resources/path.txt under Application.dataPath, or null when there is none.
        /// </summary>
        public static Object Load(string path)
        {
            string file = Path.Combine(Application.dataPath, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) : null;
        }
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// The folder that the program runs from, where the build puts Resources/.
        /// </summary>
        public static string dataPath
        {
            get { return Path.TrimEndingDirectorySeparator(AppContext.BaseDirectory); }
        }

        public static void Quit()
        {
            quitting?.Invoke();
        }
    }
}
