/*
 * Keeps float counters in PlayerPrefs keyed by the string form of an Engine value. Add and Remove
 * read the stored value, which is 0 when absent, shift it and write it back, and every write is
 * saved at once.
 */
using UnityEngine;

public class PlayerPrefsManager : MonoBehaviour
{
    public static void AddPlayerpref(Engine item, float val) {

        float LastValue = GetPlayerpref(item);

        PlayerPrefs.SetFloat(item.ToString(), LastValue + val);
        PlayerPrefs.Save();
    }
    public static void RemovePlayerpref(Engine item, float val) {

        float LastValue = GetPlayerpref(item);

        PlayerPrefs.SetFloat(item.ToString(), LastValue - val);
        PlayerPrefs.Save();
    }
    public static void SetPlayerpref(Engine item, float val) {
        PlayerPrefs.SetFloat(item.ToString(), val);
        PlayerPrefs.Save();
    }

    public static float GetPlayerpref(Engine item) {
        return PlayerPrefs.GetFloat(item.ToString(), 0);
    }
}
