// Stand-in for the SimpleColorPicker asset (a colour picker widget). Plain holder of the selected colour.
using UnityEngine;

namespace Assets.SimpleColorPicker.Scripts
{
    public class ColorPicker : MonoBehaviour
    {
        public Color Color = Color.white;

        // The flags choose which parts of the widget's display are refreshed; there is no display here.
        public void SetColor(Color color, bool updateInputs, bool updateSliders, bool updateHex, bool updateGradient)
        {
            Color = color;
        }
    }
}
