/*
 * ScoreHolder is the serializable name and score pair stored in scores.json. JsonHelper wraps
 * arrays in an object with an Items field because Unity's JsonUtility cannot handle a bare
 * top-level array, so the file must hold such an object.
 */
using UnityEngine;

[System.Serializable]
public class ScoreHolder
{
    public string ID;
    public int score;
}

public static class JsonHelper
{
    public static T[] FromJson<T>(string json)
    {
        Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(json);
        return wrapper.Items;
    }

    public static string ToJson<T>(T[] array)
    {
        Wrapper<T> wrapper = new Wrapper<T>();
        wrapper.Items = array;
        return JsonUtility.ToJson(wrapper);
    }

    public static string ToJson<T>(T[] array, bool prettyPrint)
    {
        Wrapper<T> wrapper = new Wrapper<T>();
        wrapper.Items = array;
        return JsonUtility.ToJson(wrapper, prettyPrint);
    }

    [System.Serializable]
    private class Wrapper<T>
    {
        public T[] Items;
    }
}
