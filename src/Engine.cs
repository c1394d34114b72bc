/// <summary>
/// The kind of a collectible item. Its name is the PlayerPrefs key that PlayerPrefsManager counts
/// collected items of that kind under.
/// </summary>
public enum Engine
{
    SurpriseBall,
    Can
}
