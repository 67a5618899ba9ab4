/*
 * Builds the Cover and ingame scenes in the editor's stead: each loads its level first, which
 * destroys every object not kept, then creates objects, adds the game's components and wires their
 * fields by name through Fill. Panels start hidden at scale zero, and the OilAddCanvas dialog is
 * built and then moved out of the scene as a Resources prefab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds the scenes and prefabs as the editor holds them, and runs frames.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The menu: Cover with its panels, the lives bar and the fuel gauge.
    /// </summary>
    public static void Cover()
    {
        Application.LoadLevel("Cover");
        // AddComponent calls Awake at once, so Awake here runs before any of the fields below are
        // set.
        Cover cover = Panel("Cover").AddComponent<Cover>();
        cover.freeTipsPrefabs = (GameObject)Resources.Load("FreeTips");
        Fill(cover);
        foreach (string name in new[] { "ShowModeButton", "Setting", "FreeModePanel", "LevelModePanel", "hasad", "Shopmove" })
        {
            Panel(name);
        }
        LifeSlider lives = new GameObject("LifeSlider").AddComponent<LifeSlider>();
        Fill(lives);
        // Fill skips array fields, so the cells are made here: five Images, cell0 to cell4.
        lives.cells = Enumerable.Range(0, 5).Select(i => Child(lives.gameObject, "cell" + i).AddComponent<Image>()).ToArray();
        Gauge(false);
        StoreOilAddCanvas();
    }

    /// <summary>
    /// A parking level: the game rule, the user's car and the fuel gauge.
    /// </summary>
    public static void InGame()
    {
        Application.LoadLevel("ingame");
        CarParkGameRule rule = new GameObject("CarParkGameRule").AddComponent<CarParkGameRule>();
        GameObject car = new GameObject("UserCar");
        car.AddComponent<Rigidbody>();
        rule.userCar = car.AddComponent<UserCar>();
        Gauge(true);
        StoreOilAddCanvas();
    }

    public static void Run(float seconds)
    {
        // Frames are 0.1 s long; the 0.05 margin keeps float drift from adding a frame, so Run(2)
        // gives exactly 20 frames.
        for (float t = 0; t < seconds - 0.05f; t += 0.1f)
        {
            Engine.Frame(0.1f);
        }
    }

    static void Gauge(bool autoHideInNoFreeMode)
    {
        OiShowlPanel gauge = new GameObject("OiShowlPanel").AddComponent<OiShowlPanel>();
        gauge.gameObject.AddComponent<AudioSource>();
        gauge.autoHideInNoFreeMode = autoHideInNoFreeMode;
        Fill(gauge, "oilTipObj");
        Bars(gauge.oilStates, gauge.gameObject);
    }

    static void StoreOilAddCanvas()
    {
        OilAddCanvas dialog = new GameObject("OilAddCanvas").AddComponent<OilAddCanvas>();
        Fill(dialog);
        Bars(dialog.oilStates, dialog.gameObject);
        // Store pulls the dialog and its children out of the scene, so no frame updates it and
        // Find no longer sees it.
        Resources.Store("OilAddCanvas", dialog.gameObject);
    }

    static GameObject Panel(string name)
    {
        GameObject panel = new GameObject(name);
        panel.AddComponent<UITween>();
        panel.transform.localScale = Vector3.zero;
        return panel;
    }

    static void Bars(List<PropertyDisplayer> bars, GameObject parent)
    {
        for (int i = 0; i < 3; i++)
        {
            GameObject bar = Child(parent, "oilBar" + i);
            bar.AddComponent<Image>();
            bars.Add(bar.AddComponent<PropertyDisplayer>());
        }
    }

    /// <summary>
    /// Fills each unset UI field of the component with an object named after the field, under it.
    /// </summary>
    static void Fill(Component component, params string[] leave)
    {
        // GetFields yields public instance fields, inherited ones included; a field is skipped
        // when it is named in leave, already set, or neither a GameObject nor a Component type.
        foreach (FieldInfo field in component.GetType().GetFields())
        {
            Type type = field.FieldType;
            if (leave.Contains(field.Name) || field.GetValue(component) != null || !(type == typeof(GameObject) || type.IsSubclassOf(typeof(Component))))
            {
                continue;
            }
            GameObject child = Child(component.gameObject, field.Name);
            // A GameObject field gets the child itself; a Component field gets a new component of
            // that exact type on the child, so a Text field named title gets a child 'title' with
            // a Text.
            field.SetValue(component, type == typeof(GameObject) ? child : child.AddComponent(type));
        }
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }
}
