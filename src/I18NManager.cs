using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's words, read from Resources/I18N/en.txt as KEY=Value lines.
/// </summary>
public class I18NManager : MonoBehaviour
{
    public static I18NManager Instance;

    private readonly Dictionary<string, string> values = new Dictionary<string, string>();

    private void Awake()
    {
        Instance = this;
        foreach (string line in Resources.Load<TextAsset>("I18N/en").text.Split('\n'))
        {
            int equals = line.IndexOf('=');
            if (equals > 0)
                values[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
        }
    }

    /// <summary>
    /// A key with no value reads as itself.
    /// </summary>
    public string GetValue(string key)
    {
        string value;
        return values.TryGetValue(key, out value) ? value : key;
    }
}
