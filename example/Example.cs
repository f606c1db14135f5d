// Plays the Unity engine's and the scenes' part for the scripts in src/: it holds the build order,
// builds each loaded scene's objects with their inspector values, calls Awake and then Start on
// their components, and turns each input line into a click, a pick or typing. After each line it
// prints the scene's name when it changed and, on a map, the results text and the tiles.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Example
{
    public static readonly string[] buildOrder = { "StartMenu", "2DMenu", "3DMenu", "2DLargeMap1", "2DLargeMap2", "2DSmallMap1", "2DSmallMap2", "3DMap1", "3DMap2" };

    /// <summary>
    /// The inspector values of each map scene's DemoController: startX, startY, goalX, goalY, goalZ.
    /// </summary>
    static readonly Dictionary<string, int[]> startAndGoal = new Dictionary<string, int[]>
    {
        { "2DLargeMap1", new[] { 2, 2, 37, 37, 0 } },
        { "2DLargeMap2", new[] { 2, 2, 37, 37, 0 } },
        { "2DSmallMap1", new[] { 1, 1, 18, 18, 0 } },
        { "2DSmallMap2", new[] { 1, 1, 18, 18, 0 } },
        { "3DMap1", new[] { 1, 1, 9, 5, 9 } },
        { "3DMap2", new[] { 1, 1, 5, 27, 7 } }
    };

    // One character a tile colour: black, white, green, red, yellow, light blue, magenta.
    static readonly Color[] tileColours = { Color.black, Color.white, Color.green, Color.red, Color.yellow, new Color32(51, 220, 250, 255), Color.magenta };
    const string tileCharacters = "#.SG*o+";

    public static MenuButtons buttons;
    public static GraphView graphView;
    public static Text results;
    public static bool quit;
    static bool sceneChanged;

    static void Main()
    {
        Start();
        Console.Write(Show());
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Console.Write(Input(line));
        }
    }

    public static void Start()
    {
        SceneManager.scenesInBuild = buildOrder;
        SceneManager.sceneLoaded -= Build;
        SceneManager.sceneLoaded += Build;
        Application.quitting -= Quit;
        Application.quitting += Quit;
        quit = false;
        SceneManager.LoadScene("StartMenu");
    }

    static void Quit()
    {
        quit = true;
    }

    /// <summary>
    /// A MenuButtons method's name clicks that button; a Dropdown's name and an option's text picks
    /// it; an InputField's name and text types it, the name alone empties it.
    /// </summary>
    public static string Input(string line)
    {
        int space = line.IndexOf(' ');
        string name = space < 0 ? line : line.Substring(0, space);
        string value = space < 0 ? "" : line.Substring(space + 1);
        try
        {
            object target = typeof(MenuButtons).GetField(name)?.GetValue(buttons);
            MethodInfo button = typeof(MenuButtons).GetMethod(name, Type.EmptyTypes);
            if (target is Dropdown dropdown)
            {
                dropdown.value = dropdown.options.FindIndex(o => o.text == value);
                if (dropdown.value < 0)
                    throw new ArgumentException("no option " + value + " in " + name);
            }
            else if (target is InputField inputField)
                inputField.text = value;
            else if (button != null)
                button.Invoke(buttons, null);
            else
                throw new ArgumentException("no button, dropdown or field " + name + " in this scene");
        }
        catch (Exception e)
        {
            // As the engine does, an exception from a handler is logged and the run goes on.
            e = e.GetBaseException();
            Debug.LogError(e.GetType().Name + ": " + e.Message);
        }
        return Show();
    }

    public static string Show()
    {
        StringBuilder output = new StringBuilder();
        if (sceneChanged)
            output.AppendLine(SceneManager.GetActiveScene().name);
        sceneChanged = false;
        if (graphView != null)
        {
            output.AppendLine(results.text);
            NodeView[,,] views = graphView.nodeViews;
            for (int z = 0; z < views.GetLength(2); z++)
            {
                for (int y = views.GetLength(1) - 1; y >= 0; y--)
                {
                    for (int x = 0; x < views.GetLength(0); x++)
                    {
                        output.Append(Tile(views[x, y, z]));
                    }
                    output.AppendLine();
                }
                output.AppendLine();
            }
        }
        return output.ToString();
    }

    public static char Tile(NodeView view)
    {
        if (!view.gameObject.activeSelf)
            return ' ';
        int index = Array.IndexOf(tileColours, view.tile.GetComponent<Renderer>().material.color);
        return index < 0 ? '?' : tileCharacters[index];
    }

    /// <summary>
    /// Builds the scene's objects with their inspector values, then calls Awake on every component
    /// and then Start on every component, as Unity does.
    /// </summary>
    static void Build(Scene scene)
    {
        sceneChanged = true;
        graphView = null;
        buttons = new GameObject("Canvas").AddComponent<MenuButtons>();
        if (startAndGoal.TryGetValue(scene.name, out int[] cells))
        {
            bool is3D = scene.name.StartsWith("3D");
            // The large maps' texture is missing art: a blank placeholder, every cell path.
            Texture2D texture = scene.name.StartsWith("2DLarge") ? new Texture2D(40, 40) : null;

            new GameObject("mapData").AddComponent<MapData>().textureMap = texture;
            GameObject graph = new GameObject("graph");
            graph.AddComponent<Graph>().is3D = is3D;
            graphView = graph.AddComponent<GraphView>();
            graphView.tex = texture;
            graphView.nodeViewPre = new GameObject("NodeView");
            graphView.nodeViewPre.AddComponent<Renderer>();
            graphView.nodeViewPre.AddComponent<NodeView>().tile = graphView.nodeViewPre;

            results = new GameObject("AlgorithmResults").AddComponent<Text>();
            new GameObject("Pathfinder").AddComponent<Pathfinding>().AlgorithmResults = results;
            DemoController controller = new GameObject("DemoController").AddComponent<DemoController>();
            controller.startX = cells[0];
            controller.startY = cells[1];
            controller.goalX = cells[2];
            controller.goalY = cells[3];
            controller.goalZ = cells[4];

            buttons.algorithms = Add<Dropdown>("algorithms");
            buttons.algorithms.options = Options("Breadth-First-Search", "Depth-First-Search", "A* Search");
            buttons.heuristics = Add<Dropdown>("heuristics");
            buttons.heuristics.options = Options("Manhattan Distance", "Euclidean Distance", "Diagonal Distance");
            buttons.optimizationMethod = Add<Dropdown>("optimizationMethod");
            buttons.optimizationMethod.options = Options("None", "Floyd-Warshall", "Fibonacci Heap", "Hierarchical Pathfinding");
            buttons.startNodeValueX = Add<InputField>("startNodeValueX");
            buttons.startNodeValueY = Add<InputField>("startNodeValueY");
            buttons.goalNodeValueX = Add<InputField>("goalNodeValueX");
            buttons.goalNodeValueY = Add<InputField>("goalNodeValueY");
            if (is3D)
            {
                buttons.startNodeValueZ = Add<InputField>("startNodeValueZ");
                buttons.goalNodeValueZ = Add<InputField>("goalNodeValueZ");
            }
            buttons.outputTxt = results;
            buttons.controller = controller;
        }

        MonoBehaviour[] components = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>();
        foreach (string message in new[] { "Awake", "Start" })
        {
            foreach (MonoBehaviour component in components)
            {
                component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)?.Invoke(component, null);
            }
        }
    }

    static T Add<T>(string name) where T : Component, new()
    {
        return new GameObject(name).AddComponent<T>();
    }

    static List<Dropdown.OptionData> Options(params string[] texts)
    {
        return new List<string>(texts).ConvertAll(text => new Dropdown.OptionData(text));
    }
}
