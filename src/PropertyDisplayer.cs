using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A bar: the Image on its object is filled with a value against fullValue.
/// </summary>
public class PropertyDisplayer : MonoBehaviour
{
    public float fullValue = 100;

    public static void SetFullValue(List<PropertyDisplayer> bars, float full)
    {
        foreach (PropertyDisplayer bar in bars)
        {
            bar.fullValue = full;
        }
    }

    public static void Fill(List<PropertyDisplayer> bars, float value)
    {
        foreach (PropertyDisplayer bar in bars)
        {
            bar.GetComponent<Image>().fillAmount = value / bar.fullValue;
        }
    }
}
