// Stand-in for the UI animation package's system object: it only keeps whether UI elements
// animate by themselves, and prints a change of it.
using UnityEngine;

public class GUIAnimSystem : MonoBehaviour
{
	bool autoAnimation = true;

	public static GUIAnimSystem Instance =>
		FindObjectOfType<GUIAnimSystem>() ?? new GameObject("GUIAnimSystem").AddComponent<GUIAnimSystem>();

	public bool m_AutoAnimation
	{
		get => autoAnimation;
		set
		{
			autoAnimation = value;
			Debug.Log("GUIAnimSystem: auto animation " + (value ? "on" : "off"));
		}
	}
}
