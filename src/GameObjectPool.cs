using Jalrinor.Cs;
using UnityEngine;

/// <summary>
/// Looks up scene objects by name, active or not.
/// </summary>
public class GameObjectPool : Singleton<GameObjectPool>
{
    public GameObject Find(string name)
    {
        foreach (Object o in Object.FindObjectsOfType(typeof(GameObject)))
        {
            if (o.name == name)
            {
                return (GameObject)o;
            }
        }
        return null;
    }

    public T FindComponent<T>(string name)
    {
        GameObject go = Find(name);
        return go == null ? default(T) : go.GetComponent<T>();
    }
}
