using UnityEngine;

public class PlayerPrefsManager : MonoBehaviour
{
    /// <summary>
    /// Values are kept as floats under the item's ToString name and saved to disk on every change.
    /// </summary>
    public static void AddPlayerpref(Engine barnItem, float val) {

        float LastValue = GetPlayerpref(barnItem);

        PlayerPrefs.SetFloat(barnItem.ToString(), LastValue + val);
        PlayerPrefs.Save();
    }
    public static void RemovePlayerpref(Engine barnItem, float val) {

        float LastValue = GetPlayerpref(barnItem);

        PlayerPrefs.SetFloat(barnItem.ToString(), LastValue - val);
        PlayerPrefs.Save();
    }
    public static void SetPlayerpref(Engine barnItem, float val) {
        PlayerPrefs.SetFloat(barnItem.ToString(), val);
        PlayerPrefs.Save();
    }

    public static float GetPlayerpref(Engine barnItem) {
        return PlayerPrefs.GetFloat(barnItem.ToString(), 0);
    }
}
