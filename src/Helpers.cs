/*
 * Small static helpers for reading the platform, getting a component or adding it when it is
 * missing, and loading a typed resource.
 */
using UnityEngine;

public static class Helpers
{
    public static RuntimePlatform platform
    {
        get { return Application.platform; }
    }

    public static T CreateComponentIfNotExists<T>(Component _component) where T : Component
    {
        T existing = _component.GetComponent<T>();
        // Returns the component that is already there, so calling this twice does not add a
        // duplicate.
        return existing != null ? existing : _component.gameObject.AddComponent<T>();
    }

    public static T GetResource<T>(string _path) where T : Object
    {
        // Resources.Load returns null for a missing path, and then so does this method.
        return Resources.Load(_path, typeof(T)) as T;
    }
}
