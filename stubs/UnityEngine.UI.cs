// Stands in for Unity's UI, which can't run here: only the Text that the scripts set, printed when it changes.
using System;

namespace UnityEngine.UI;

public class Text : MonoBehaviour
{
    string _text;
    public string text { get => _text; set { if (value != _text) Console.WriteLine($"[text] {_text = value}"); } }
}
