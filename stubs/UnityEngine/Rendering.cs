// Stand-in for the Unity engine's renderers, text, particles and sound. Nothing is drawn: the
// host reads what would be shown, and a sound played is printed as a line with the clip's name.
namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;

		public Material(string name)
		{
			this.name = name;
		}
	}

	public class Renderer : Behaviour
	{
		Material[] mats = new Material[1];

		public Material material
		{
			get => mats[0];
			set => mats[0] = value;
		}

		// A copy, as in Unity: change it and assign it back.
		public Material[] materials
		{
			get => (Material[])mats.Clone();
			set => mats = (Material[])value.Clone();
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[2];
		public float startWidth, endWidth;
		public string sortingLayerName;
		public int sortingOrder;
		public bool useWorldSpace;

		public void SetVertexCount(int count) => System.Array.Resize(ref positions, count);
		public void SetPosition(int index, Vector3 position) => positions[index] = position;

		public void SetWidth(float start, float end)
		{
			startWidth = start;
			endWidth = end;
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play() => isPlaying = true;
	}

	public class AudioClip : Object
	{
		public AudioClip(string name)
		{
			this.name = name;
		}
	}

	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip) => Host.Print("sound: " + clip.name);
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = "";
	}

	public class Image : MonoBehaviour
	{
		public Color color = Color.white;
	}
}
