using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Builds the int grid from a text file under Resources/Maps named after the scene, or for 2D
/// scenes from a texture.
/// </summary>
public class MapData : MonoBehaviour
{
    TextAsset textAsset;
    public Texture2D textureMap;
    string levelName;
    string resourcePath = "Maps";
    int width;
    int height;
    int depth;

    /// <summary>
    /// A texture pixel has to equal one of these colours to be marked by GetMapFromTexture; any
    /// other colour becomes 0.
    /// </summary>
    Color pathGreen = new Color(0.5490196f, 0.9098039f, 0.5882353f, 1f);
    Color pathInside = new Color(0.8705882f, 0.8901961f, 0.7764706f, 1f);
    Color castleWall = new Color32(170, 174, 140, 255);
    Color ledgeColour = new Color32(138, 130, 86, 255);
    Color fieldGreen = new Color32(136, 222, 186, 255);
    Color bridge = new Color32(224, 193, 92, 255);
    Color mountain = new Color32(125, 104, 63, 255);
    Color sand = new Color32(249, 239, 145, 255);
    Color riverBank = new Color32(141, 144, 89, 255);
    Color river = new Color32(0, 141, 204, 255);

    /// <summary>
    /// The scene name is read in Awake so it is ready before DemoController.Start calls CreateMap.
    /// </summary>
    void Awake()
    {
        //gets scene's name - used in loading the correct maps from the texture files, as the name of the file is the same as the name of the level
        levelName = SceneManager.GetActiveScene().name;
    }
    //following from support sheet and lab tasks
    public List<string> GetTextFromFile()
    {
        if (textAsset == null)
        {
            // The asset is loaded once and cached. A missing resource stays null and yields an
            // empty list.
            textAsset = Resources.Load(resourcePath + "/" + levelName) as TextAsset;
        }
        return GetTextFromFile(textAsset);
    }

    public List<string> GetTextFromFile(TextAsset txt)
    {
        List<string> lines = new List<string>();
        if (txt != null)
        {
            // Splits on "\r\n" only, so a file with plain "\n" endings comes back as one line.
            string txtData = txt.text;
            //places each character from the file into a location in the array
            lines.AddRange(txtData.Split(new[] { "\r\n" }, System.StringSplitOptions.None));
            // Reversed so the last line of the file becomes row 0 and the first line the highest
            // y.
            lines.Reverse();
        }
        return lines;
    }

    public List<string> GetMapFromTexture(Texture2D texture)
    {
        List<string> lines = new List<string>();
        for (int j = 0; j < texture.height; ++j)
        {
            string lineString = "";
            // GetPixel counts rows from the bottom of the texture, so row j matches grid y = j.
            // Scene names without a case add nothing, which leaves empty lines.
            for (int i = 0; i < texture.width; ++i)
            {
                //Depending on the scene being loaded, depending on the pixel colour on the texture it will assign it a node type
                switch (levelName)
                { 
                    case "2DLargeMap1":
                        if (texture.GetPixel(i, j) == castleWall || texture.GetPixel(i, j) == ledgeColour)
                            lineString += "1";
                        else lineString += "0";
                        break;
                    case "2DLargeMap2":
                        if (texture.GetPixel(i, j) == river || texture.GetPixel(i, j) == riverBank || texture.GetPixel(i, j) == mountain)
                            lineString += "1"; //Mountains, Ridges and River
                        else lineString += "0";
                        break;
                    default:
                        Debug.Log("WARNING: The scene name does not have a texture file");
                        break;
                }
            }
            lines.Add(lineString);
        }
        return lines;
    }

    public int[,,] CreateMap()
    {   
        List<string> lines = new List<string>();
        if (textureMap != null)
        {
            lines = GetMapFromTexture(textureMap);
        }
        else
        {
            lines = GetTextFromFile();
        }

        // Width comes from the first line. Shorter lines leave their missing cells 0, longer lines
        // are cut, and an empty list throws here.
        height = lines.Count;
        //stores 2d array by their maximum first index value, extracts the first array value as this index always contains the array with the largest number of elements
        width = lines[0].Length;
        //2D levels dont have more than one row, so boundary the depth to 1
        depth = 1;
        int[,,] levelData = new int[width, height, depth];
        for (int k = 0; k < depth; k++)
        {
            for (int j = 0; j < height; ++j)
            {
                for (int i = 0; i < width; ++i)
                {
                    // char.GetNumericValue returns -1 for non-digits, and -1 is stored as is.
                    if (lines[j].Length > i)
                        //gets the character and places in the correct position in 2D array
                        levelData[i, j, k] = (int)char.GetNumericValue(lines[j][i]);
                }
            }
        }
        return levelData;
    }

    public List<string> Get3DMapFromTextFile()
    {
        string levelName = SceneManager.GetActiveScene().name;
        List<string> lines = new List<string>();
        // Splits on both "/" and "\r\n", and after reversing, the first empty entry marks the end
        // of the first layer.
        string txtData = (Resources.Load("Maps/" + levelName) as TextAsset).text;
        //splits the row by their number
        lines.AddRange(txtData.Split(new[] { "/", "\r\n" }, System.StringSplitOptions.None));
        //reverses the order of layout to format it and line it up with unity axis
        lines.Reverse();

        return lines;
    }

    public int[,,] Create3DMap()
    {
        List<string> lines = new List<string>();
        string levelName = SceneManager.GetActiveScene().name;

        lines = Get3DMapFromTextFile();
        //used to segregate the rows into their respective layers     
        height = lines.IndexOf("");              
        // Width comes from the first row after reversing.
        width = lines[0].Length;

        // Offset is the number of lines between layer starts. In 3DMap1 layer 2 starts at line 24.
        // Other scene names leave offset 0, so every layer reads the same rows.
        int offset = 0;
        //these maps are 12 and 42 rows of text long
        if (levelName == "3DMap1") {
            offset = 12;
            depth = 10;
        }
        else if (levelName == "3DMap2") {
            depth = 8;
            offset = 42;
        }
        int[,,] levelData = new int[width, height, depth];

        //Get depth used for the offset value used to retrieve each layer of the map
        int v = 0;
        for (int k = 0; k < depth; k++)
        {
            v = k * offset;
            for (int j = 0; j < height; ++j)
            {
                for (int i = 0; i < width; ++i)
                {
                    if (lines[j + v].Length > i)
                        //store in 2d array
                        levelData[i, j, k] = (int)char.GetNumericValue(lines[j + v][i]);
                }
            }
        }

        return levelData;

    }
}
