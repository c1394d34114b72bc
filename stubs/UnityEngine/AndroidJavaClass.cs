// Stand-in for Unity's bridge to Android's Java classes: there is no Java side here, so a static
// call is printed as one line.
namespace UnityEngine
{
	public class AndroidJavaClass
	{
		readonly string className;

		public AndroidJavaClass(string className)
		{
			this.className = className;
		}

		public void CallStatic(string methodName, params object[] args) =>
			Host.Print("AndroidJavaClass " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
	}
}
