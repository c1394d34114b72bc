// Stand-in for the standard assets' cross-platform input: the on-screen joystick and the axes it
// sets. The host sets an axis where a finger would hold the joystick.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static float GetAxis(string name) => axes.TryGetValue(name, out float value) ? value : 0;

		public static void SetAxis(string name, float value) => axes[name] = value;
	}

	public class Joystick : MonoBehaviour
	{
	}
}
