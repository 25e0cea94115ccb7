/*
 * Lets Unity's serializer store dictionaries by mirroring each one into parallel key and value
 * lists around serialization. The closed subclasses fix the generic arguments, giving string-keyed
 * sprites, game objects, audio clips and ints concrete serializable types. PrefabDictionaryBuilder
 * components each hold one such dictionary and expose its keys through the non-generic
 * IPrefabDictionaryBuilder, so callers can read the keys without knowing the value type.
 * PrefabDictionaryPicker and the PrefabName attribute each carry just a string.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DictionaryStringInt : PrefabDictionary<string, int> {}
[System.Serializable]
public class PrefabDictionarySprite : PrefabDictionary<string, Sprite> {}
[System.Serializable]
public class PrefabDictionaryGameObject : PrefabDictionary<string, GameObject> {}
[System.Serializable]
public class PrefabDictionaryAudioClip : PrefabDictionary<string, AudioClip> {}

[System.Serializable]
public class PrefabDictionary<TKey, TValue> : ISerializationCallbackReceiver
{
    /// <summary>
    /// The live lookup is not serialized itself; it is rebuilt from keys and values after every
    /// load.
    /// </summary>
    [System.NonSerialized]
    public Dictionary<TKey, TValue> dictionary = new Dictionary<TKey, TValue>();

    [SerializeField]
    private List<TKey> keys = new List<TKey>();

    [SerializeField]
    private List<TValue> values = new List<TValue>();

    public void OnBeforeSerialize()
    {
        // The lists are cleared first so that repeated saves do not pile up earlier entries.
        keys.Clear();
        values.Clear();

        foreach (var kvp in dictionary)
        {
            keys.Add(kvp.Key);
            values.Add(kvp.Value);
        }
    }

    public void OnAfterDeserialize()
    {
        dictionary.Clear();

        // Keys and values are paired by index, so lists of unequal length cannot be paired and
        // loading throws.
        if (keys.Count != values.Count)
        {
            throw new System.Exception(
                "there are --- keys and --- values after deserialization."
                + " Make sure that both key and value types are serializable.");
        }

        for (int i = 0; i < keys.Count; ++i)
        {
            // Add throws on a repeated key, so two equal keys in the stored list also make
            // deserialization fail.
            dictionary.Add(keys[i], values[i]);
        }
    }
}


public interface IPrefabDictionaryBuilder
{
    IEnumerable<string> getKeys();
}

[System.Serializable]
public class PrefabDictionaryBuilder<T, ValueType> : MonoBehaviour, IPrefabDictionaryBuilder where T : PrefabDictionary<string, ValueType>
{
    [SerializeField] public T dictionary;

    /// <summary>
    /// Returns the dictionary's live key collection, which reflects later changes to the
    /// dictionary.
    /// </summary>
    public IEnumerable<string> getKeys()
    {
        return this.dictionary.dictionary.Keys;
    }
}
[System.Serializable]
public class PrefabDictionaryPicker
{
    public string ID;
}
[System.Serializable]
public class PrefabDictionaryBuilder_GameObject : PrefabDictionaryBuilder<PrefabDictionaryGameObject, GameObject> {}
[System.Serializable]
public class PrefabDictionaryBuilder_Sprite : PrefabDictionaryBuilder<PrefabDictionarySprite, Sprite> {}
[System.Serializable]
public class PrefabDictionaryBuilder_AudioClip : PrefabDictionaryBuilder<PrefabDictionaryAudioClip, AudioClip> {}
/// <summary>
/// Allowed only on fields; it stores one name string for code that reads the attribute.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field)]
public class PrefabName : System.Attribute
{
    public readonly string prefabName;

    public PrefabName(string prefabName)
    {
        this.prefabName = prefabName;
    }
}
