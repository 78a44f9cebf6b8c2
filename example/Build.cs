/*
 * Static helpers that build scene content in code. Obj creates and parents objects, Add attaches a
 * component and runs an optional callback on it at once, and the other helpers combine these into
 * colliders, labels, images and buttons wired through persistent onClick calls. Set writes a field
 * by reflection, so it also reaches non-public fields.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What a scene file holds, written as code: objects, components and inspector values.
/// </summary>
public static class Build
{
    public static GameObject Obj(string name, GameObject parent = null, Vector3 position = default(Vector3), string tag = "Untagged")
    {
        GameObject go = new GameObject(name) { tag = tag };
        if (parent != null) go.transform.parent = parent.transform;
        // Set after parenting, so the position is relative to the parent; with no parent it is the
        // world position.
        go.transform.localPosition = position;
        return go;
    }

    public static GameObject Prefab(GameObject root) { return Engine.Prefab(root); }

    public static T Add<T>(GameObject go, Action<T> inspector = null) where T : Component
    {
        T c = go.AddComponent<T>();
        // The callback runs before Add returns, so it can read locals from the caller's current
        // loop iteration.
        if (inspector != null) inspector(c);
        return c;
    }

    /// <summary>Sets a private [SerializeField] field, as the inspector does.</summary>
    public static void Set(object target, string field, object value)
    {
        // A wrong field name makes GetField return null, so SetValue throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    public static Collider Box(GameObject go, Vector3 size, bool trigger, Vector3 center = default(Vector3))
    {
        return Add<Collider>(go, c => { c.size = size; c.isTrigger = trigger; c.center = center; });
    }

    public static Text Label(string name, GameObject parent, string text)
    {
        return Add<Text>(Obj(name, parent), t => t.text = text);
    }

    public static Image Picture(string name, GameObject parent, float fill = 1f)
    {
        return Add<Image>(Obj(name, parent), i => { i.sprite = new Sprite { name = name }; i.fillAmount = fill; });
    }

    /// <summary>A button whose onClick calls the target's method, with an optional argument.</summary>
    public static Button Btn(string name, GameObject parent, UnityEngine.Object target, string method, object argument = null)
    {
        GameObject go = Obj(name, parent);
        // Every button carries an Image; MenuScene reads it back for the sound icon.
        Add<Image>(go);
        Button b = Add<Button>(go);
        b.onClick.AddPersistentCall(target, method, argument);
        return b;
    }

    public static GameObject Inactive(GameObject go)
    {
        go.SetActive(false);
        return go;
    }
}
