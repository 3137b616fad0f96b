// Stand-in for Energy Bar Toolkit: EnergyBar holds its current, min and max values (the current value
// kept within them); the uGUI renderers hold their look settings and draw nothing.
using System;
using UnityEngine;

public class EnergyBar : MonoBehaviour
{
    public int valueCurrent = 15;
    public int valueMin;
    public int valueMax = 100;

    public void SetValueCurrent(int value) { valueCurrent = Mathf.Clamp(value, valueMin, valueMax); }
    public void SetValueMin(int value) { valueMin = value; SetValueCurrent(valueCurrent); }
    public void SetValueMax(int value) { valueMax = value; SetValueCurrent(valueCurrent); }
}

namespace EnergyBarToolkit
{
    [Serializable]
    public class SpriteTex
    {
        public Color color = Color.white;
    }

    public class FilledRendererUGUI : MonoBehaviour
    {
        public Color spriteBarColor = Color.white;
    }

    public class RepeatedRendererUGUI : MonoBehaviour
    {
        public SpriteTex spriteIcon = new SpriteTex();
        public int repeatCount = 5;
    }
}
