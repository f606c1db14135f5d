/*
 * Handles UI callbacks for the demo. Menu buttons load scenes by name, and the search controls
 * read dropdown and input values and forward them to DemoController. The started flag starts only
 * one search at a time and freezes start and goal edits until ResetSearch sees that the search has
 * finished. The Z input fields may be absent, as in 2D scenes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class MenuButtons : MonoBehaviour
{
    public Dropdown algorithms;
    public Dropdown heuristics;
    public Dropdown optimizationMethod;
    public InputField startNodeValueX;
    public InputField startNodeValueY;
    public InputField startNodeValueZ;
    public InputField goalNodeValueX;
    public InputField goalNodeValueY;
    public InputField goalNodeValueZ;
    public Text outputTxt;
    public DemoController controller;
    bool started = false;

    public void Select2DLevels()
    {
        SceneManager.LoadScene("2DMenu");
    }

    public void Select3DLevels()
    {
        SceneManager.LoadScene("3DMenu");
    }

    public void Quit()
    {
        Application.Quit();
    }

    public void Select2DMap1()
    {
        SceneManager.LoadScene("2DLargeMap1");
    }

    public void Select2DMap2()
    {
        SceneManager.LoadScene("2DLargeMap2");
    }

    public void Select2DMap3()
    {
        SceneManager.LoadScene("2DSmallMap1");
    }

    public void Select2DMap4()
    {
        SceneManager.LoadScene("2DSmallMap2");
    }

    public void Select3DMap1()
    {
        SceneManager.LoadScene("3DMap1");
    }

    public void Select3DMap2()
    {
        SceneManager.LoadScene("3DMap2");
    }

    public void Back()
    {
        SceneManager.LoadScene("StartMenu");
    }

    /// <summary>
    /// Scenes with a build index below 7 count as 2D; for example, index 3 loads "2DMenu" and index
    /// 8 loads "3DMenu".
    /// </summary>
    public void BackToMenu()
    {
        //load the menu that corresponds to the scene in which the user is currently in i.e. 2D or 3D menus
        if (SceneManager.GetActiveScene().buildIndex < 7) {
            SceneManager.LoadScene("2DMenu");
        }
        else
            SceneManager.LoadScene("3DMenu");
    }

    public void StartSearch()
    {
        if (!started)
        {
            // Passes the visible option labels, so they must match the case strings in
            // DemoController.StartAlgorithm.
            controller.StartAlgorithm(algorithms.options[algorithms.value].text, heuristics.options[heuristics.value].text, optimizationMethod.options[optimizationMethod.value].text);
            started = true;
        }
    }
    /// <summary>
    /// While the search is still running the call is ignored and started stays true.
    /// </summary>
    public void ResetSearch()
    {
        if (controller.HasSearchFinished())
        {
            started = false;
            controller.ResetSearch();
        }
    }
    //methods to allow user to update the node type of the start and goal nodes
    public void EnterNewStartNodeValues()
    {
        // Blank fields leave that coordinate unchanged, and int.Parse throws on non-numeric text.
        // For example, X = "3" with Y blank updates only X, and UpdateStartNodePos may still roll
        // it back.
        if (!started) {
            if (startNodeValueX.text != "")
            {
                int x = int.Parse(startNodeValueX.text);
                controller.SetStartNodeXPos(x);
            }
            if (startNodeValueY.text != "")
            {
                int y = int.Parse(startNodeValueY.text);
                controller.SetStartNodeYPos(y);
            }
            // The null check lets scenes without a Z field skip it; Z then keeps its earlier
            // value.
            if (startNodeValueZ != null && startNodeValueZ.text != "")
            {
                int z = int.Parse(startNodeValueZ.text);
                controller.SetStartNodeZPos(z);
            }
            controller.UpdateStartNodePos();
        }
    }

    public void EnterNewGoalNodeValues()
    {
        // Mirrors EnterNewStartNodeValues for the goal: blank fields are skipped, and the
        // controller validates the result.
        if (!started) {
            if (goalNodeValueX.text != "")
            {
                int x = int.Parse(goalNodeValueX.text);
                controller.SetGoalNodeXPos(x);
            }
            if (goalNodeValueY.text != "")
            {
                int y = int.Parse(goalNodeValueY.text);
                controller.SetGoalNodeYPos(y);
            }
            if (goalNodeValueZ != null && goalNodeValueZ.text != "")
            {
                int z = int.Parse(goalNodeValueZ.text);
                controller.SetGoalNodeZPos(z);
            }
            controller.UpdateGoalNodePos();
        }
    }

    /// <summary>
    /// Clears only the displayed text; the search state is not touched.
    /// </summary>
    public void ClearResults() {
        outputTxt.text = "";
    }
}
