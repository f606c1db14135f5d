// Stand-in for the Unity engine, not the engine: the UI components that the scripts in src/ read
// and write.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Dropdown : MonoBehaviour
    {
        public class OptionData
        {
            public string text;

            public OptionData(string text)
            {
                this.text = text;
            }
        }

        public List<OptionData> options = new List<OptionData>();
        public int value;
    }

    public class InputField : MonoBehaviour
    {
        public string text = "";
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
    }
}
