using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The jobs as a user runs them: the example builds the scenes, and each line clicks, picks or types.
/// </summary>
public class SceneTests
{
    static void Run(params string[] lines)
    {
        // Start loads StartMenu, which clears the scene's objects, so each Run begins at a fresh
        // menu with nothing left from an earlier test.
        Example.Start();
        Then(lines);
    }

    static void Then(params string[] lines)
    {
        foreach (string line in lines)
        {
            // Input logs a handler's exception and goes on, so a bad line fails a test only
            // through the assertions that follow it.
            Example.Input(line);
        }
    }

    static char[,,] Tiles()
    {
        // Each view's character is stored at its own (x,y,z), unlike Show, which prints the rows
        // from the top down.
        NodeView[,,] views = Example.graphView.nodeViews;
        char[,,] tiles = new char[views.GetLength(0), views.GetLength(1), views.GetLength(2)];
        for (int x = 0; x < views.GetLength(0); x++)
            for (int y = 0; y < views.GetLength(1); y++)
                for (int z = 0; z < views.GetLength(2); z++)
                    tiles[x, y, z] = Example.Tile(views[x, y, z]);
        return tiles;
    }

    /// <summary>
    /// Cells come back ordered by x, then y, then z; for a tile that appears once, [0] is its cell.
    /// </summary>
    static List<(int x, int y, int z)> Where(char[,,] tiles, char tile)
    {
        List<(int, int, int)> cells = new List<(int, int, int)>();
        for (int x = 0; x < tiles.GetLength(0); x++)
            for (int y = 0; y < tiles.GetLength(1); y++)
                for (int z = 0; z < tiles.GetLength(2); z++)
                    if (tiles[x, y, z] == tile)
                        cells.Add((x, y, z));
        return cells;
    }

    static int LastNumber(string label)
    {
        // The results text can hold several searches, so the last "label : number" match wins.
        // With no match, the index -1 throws and the test fails.
        MatchCollection matches = Regex.Matches(Example.results.text, label + " : (\\d+)", RegexOptions.IgnoreCase);
        return int.Parse(matches[matches.Count - 1].Groups[1].Value);
    }

    /// <summary>
    /// The yellow tiles join S to G, a step at a time in any direction, and there are as many as the
    /// path's nodes less the start and the goal.
    /// </summary>
    static char[,,] AssertPath()
    {
        char[,,] tiles = Tiles();
        // S and G keep their own colours, so a path of n nodes shows n-2 yellow tiles: for
        // example, 30 nodes give 28.
        Assert.Equal(LastNumber("Amount of nodes in the Path") - 2, Where(tiles, '*').Count);
        // reached grows while the loop runs, so n walks a breadth-first flood from S over the
        // yellow tiles. All 26 surrounding cells are tried, and the first one that is G ends the
        // check.
        List<(int x, int y, int z)> reached = Where(tiles, 'S');
        for (int n = 0; n < reached.Count; n++)
        {
            for (int dx = -1; dx <= 1; dx++)
                for (int dy = -1; dy <= 1; dy++)
                    for (int dz = -1; dz <= 1; dz++)
                    {
                        (int x, int y, int z) next = (reached[n].x + dx, reached[n].y + dy, reached[n].z + dz);
                        if (next.x < 0 || next.y < 0 || next.z < 0 || next.x >= tiles.GetLength(0) || next.y >= tiles.GetLength(1) || next.z >= tiles.GetLength(2))
                            continue;
                        if (tiles[next.x, next.y, next.z] == 'G')
                            return tiles;
                        if (tiles[next.x, next.y, next.z] == '*' && !reached.Contains(next))
                            reached.Add(next);
                    }
        }
        // Reached only when the flood runs out of yellow tiles without touching G.
        Assert.Fail("no yellow path joins S to G");
        return tiles;
    }

    [Fact]
    public void Menus_load_every_scene_and_BackToMenu_returns_to_its_menu()
    {
        Run("Select2DLevels");
        Assert.Equal("2DMenu", SceneManager.GetActiveScene().name);
        Example.Input("Back");
        Assert.Equal("StartMenu", SceneManager.GetActiveScene().name);
        Example.Input("Select3DLevels");
        Assert.Equal("3DMenu", SceneManager.GetActiveScene().name);
        // Each row holds the button, the scene it loads, the tile grid's size as x by y by z, and
        // the menu that BackToMenu returns to.
        string[,] maps =
        {
            { "Select2DMap1", "2DLargeMap1", "40x40x1", "2DMenu" },
            { "Select2DMap2", "2DLargeMap2", "40x40x1", "2DMenu" },
            { "Select2DMap3", "2DSmallMap1", "20x20x1", "2DMenu" },
            { "Select2DMap4", "2DSmallMap2", "20x20x1", "2DMenu" },
            { "Select3DMap1", "3DMap1", "11x11x10", "3DMenu" },
            { "Select3DMap2", "3DMap2", "11x41x8", "3DMenu" }
        };
        for (int i = 0; i < maps.GetLength(0); i++)
        {
            Example.Input(maps[i, 0]);
            Assert.Equal(maps[i, 1], SceneManager.GetActiveScene().name);
            char[,,] tiles = Tiles();
            Assert.Equal(maps[i, 2], tiles.GetLength(0) + "x" + tiles.GetLength(1) + "x" + tiles.GetLength(2));
            Assert.Single(Where(tiles, 'S'));
            Assert.Single(Where(tiles, 'G'));
            Example.Input("BackToMenu");
            Assert.Equal(maps[i, 3], SceneManager.GetActiveScene().name);
        }
    }

    [Fact]
    public void Quit_ends_the_run()
    {
        // In the code shown, Example.quit is set only by the handler that Example.Start hangs on
        // Application.quitting.
        Run("Quit");
        Assert.True(Example.quit);
    }

    [Theory]
    [InlineData("Breadth-First-Search", "BFS")]
    [InlineData("Depth-First-Search", "DFS")]
    [InlineData("A* Search", "A* Search")]
    public void StartSearch_joins_start_and_goal_and_logs_the_results(string algorithm, string label)
    {
        // With no heuristics or optimizationMethod line, those dropdowns stay at option 0.
        Run("Select2DLevels", "Select2DMap3", "algorithms " + algorithm, "StartSearch");
        // The label must start a line of the results text.
        Assert.Contains("\n" + label + " : elapsed time", Example.results.text);
        Assert.True(LastNumber("Amount of nodes explored") > 0);
        AssertPath();
        // Assert.Contains takes the substring first, so the whole results text must appear inside
        // ResultLog.txt under Application.dataPath.
        Assert.Contains(Example.results.text, File.ReadAllText(Application.dataPath + "/ResultLog.txt"));
    }

    [Fact]
    public void Each_heuristic_steers_A_star_its_own_way()
    {
        // With no algorithms line, the dropdown stays at option 0, Breadth-First-Search, so this
        // run gives the BFS path length.
        Run("Select2DLevels", "Select2DMap3", "StartSearch");
        int bfsLength = LastNumber("Amount of nodes in the Path");
        HashSet<int> explored = new HashSet<int>();
        foreach (string heuristic in new[] { "Manhattan Distance", "Euclidean Distance", "Diagonal Distance" })
        {
            Run("Select2DLevels", "Select2DMap3", "algorithms A* Search", "heuristics " + heuristic, "StartSearch");
            AssertPath();
            explored.Add(LastNumber("Amount of nodes explored"));
            // With diagonal steps the cheapest path here has as few nodes as BFS's.
            if (heuristic != "Manhattan Distance")
                Assert.Equal(bfsLength, LastNumber("Amount of nodes in the Path"));
        }
        // Three distinct explored counts show that each heuristic changed which nodes A* explored.
        Assert.Equal(3, explored.Count);
    }

    [Fact]
    public void Floyd_Warshall_gives_a_path_as_long_as_BFS()
    {
        Run("Select2DLevels", "Select2DMap3", "StartSearch");
        int bfsLength = LastNumber("Amount of nodes in the Path");
        // Run rebuilds the scene, so this search starts on an unsearched map, with
        // Breadth-First-Search still at option 0.
        Run("Select2DLevels", "Select2DMap3", "optimizationMethod Floyd-Warshall", "StartSearch");
        Assert.Contains("Floyd-Warshall Optimization", Example.results.text);
        AssertPath();
        Assert.Equal(bfsLength, LastNumber("Amount of nodes in the Path"));
    }

    [Fact]
    public void Fibonacci_heap_A_star_finds_a_path()
    {
        Run("Select2DLevels", "Select2DMap4", "algorithms A* Search", "optimizationMethod Fibonacci Heap", "StartSearch");
        Assert.Contains("A* Search : elapsed time", Example.results.text);
        AssertPath();
    }

    [Fact]
    public void Hierarchical_pathfinding_finds_a_path()
    {
        Run("Select2DLevels", "Select2DMap4", "optimizationMethod Hierarchical Pathfinding", "StartSearch");
        Assert.Contains("Hierarchical Pathfinding Optimization", Example.results.text);
        AssertPath();
    }

    [Fact]
    public void A_second_StartSearch_before_a_reset_is_ignored()
    {
        Run("Select2DLevels", "Select2DMap3", "StartSearch");
        // The text must stay the same after a second StartSearch, even with another algorithm
        // picked.
        string results = Example.results.text;
        Then("algorithms Depth-First-Search", "StartSearch");
        Assert.Equal(results, Example.results.text);
    }

    [Fact]
    public void ResetSearch_waits_for_a_finished_search_then_restores_the_map()
    {
        Run("Select2DLevels", "Select2DMap3");
        char[,,] map = Tiles();
        NodeView[,,] views = Example.graphView.nodeViews;
        Example.Input("ResetSearch");
        // Before any search, ResetSearch leaves the same views array in place.
        Assert.Same(views, Example.graphView.nodeViews);

        Then("StartSearch", "ResetSearch");
        // After a search, ResetSearch builds new views, and their tiles must match those shown
        // before the search.
        Assert.NotSame(views, Example.graphView.nodeViews);
        Assert.Equal(map, Tiles());
        Then("algorithms A* Search", "StartSearch");
        Assert.Contains("A* Search : elapsed time", Example.results.text);
        AssertPath();
    }

    [Fact]
    public void New_start_and_goal_move_and_an_empty_field_keeps_its_coordinate()
    {
        Run("Select2DLevels", "Select2DMap3", "startNodeValueX 5", "startNodeValueY 2", "EnterNewStartNodeValues");
        Then("goalNodeValueX 10", "EnterNewGoalNodeValues", "StartSearch");
        char[,,] tiles = AssertPath();
        Assert.Equal((5, 2, 0), Where(tiles, 'S')[0]);
        // The goal Y field stays empty, so the goal keeps 18, its inspector Y from startAndGoal,
        // and moves only in x, to (10,18,0).
        Assert.Equal((10, 18, 0), Where(tiles, 'G')[0]);
    }

    [Fact]
    public void A_start_or_goal_on_a_wall_is_refused()
    {
        Run("Select2DLevels", "Select2DMap3", "startNodeValueX 3", "startNodeValueY 8", "EnterNewStartNodeValues");
        Then("goalNodeValueX 12", "goalNodeValueY 12", "EnterNewGoalNodeValues");
        char[,,] tiles = Tiles();
        // (3,8) and (12,12) are wall tiles on this map, so both moves are refused and S and G stay
        // at their inspector cells.
        Assert.Equal((1, 1, 0), Where(tiles, 'S')[0]);
        Assert.Equal((18, 18, 0), Where(tiles, 'G')[0]);
        Assert.Equal('#', tiles[3, 8, 0]);
        Assert.Equal('#', tiles[12, 12, 0]);
        // The refused cells are not kept: a reset rebuilds the map around the start and goal shown.
        Then("StartSearch", "ResetSearch", "StartSearch");
        AssertPath();
    }

    [Fact]
    public void ClearResults_empties_the_results_text()
    {
        Run("Select2DLevels", "Select2DMap3", "StartSearch", "ClearResults");
        // The text must be exactly empty, not merely hold no search.
        Assert.Equal("", Example.results.text);
    }

    [Fact]
    public void A_3D_map_hides_air_and_its_path_changes_layers()
    {
        Run("Select3DLevels", "Select3DMap1", "StartSearch");
        char[,,] tiles = AssertPath();
        // (9,5,9) is 3DMap1's goal in startAndGoal.
        Assert.Equal('G', tiles[9, 5, 9]);
        // On layer z 5, 120 of the 121 views are inactive and draw as blanks; one cell there is
        // not.
        Assert.Equal(11 * 11 - 1, Where(tiles, ' ').FindAll(c => c.z == 5).Count);
        // Some yellow tile lies above layer 0, so the path leaves the bottom layer.
        Assert.Contains(Where(tiles, '*'), c => c.z > 0);
    }

    [Fact]
    public void Large_map_textures_turn_their_scenes_wall_colours_into_walls()
    {
        Color[] colours =
        {
            new Color32(170, 174, 140, 255), // castle wall
            new Color32(138, 130, 86, 255),  // ledge
            new Color32(0, 141, 204, 255),   // river
            new Color32(141, 144, 89, 255),  // river bank
            new Color32(125, 104, 63, 255),  // mountain
            new Color32(136, 222, 186, 255)  // field green
        };
        // A 6 by 1 texture with one pixel per colour; SetPixel takes each Color32 through its
        // implicit Color conversion.
        Texture2D texture = new Texture2D(colours.Length, 1);
        for (int x = 0; x < colours.Length; x++)
        {
            texture.SetPixel(x, 0, colours[x]);
        }
        Run("Select2DLevels", "Select2DMap1");
        // Row 0 comes back as a string with one character per pixel. Per the test's name,
        // 2DLargeMap1 walls the castle wall and ledge, 2DLargeMap2 walls the river, river bank and
        // mountain, and field green is a wall on neither map.
        Assert.Equal("110000", GameObject.Find("mapData").GetComponent<MapData>().GetMapFromTexture(texture)[0]);
        Run("Select2DLevels", "Select2DMap2");
        Assert.Equal("001110", GameObject.Find("mapData").GetComponent<MapData>().GetMapFromTexture(texture)[0]);
    }
}
