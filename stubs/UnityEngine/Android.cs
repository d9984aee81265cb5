// Stand-in for Unity's Android bridge: there is no Android here, so each call is logged and
// answered with a blank object.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		protected readonly string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			Debug.Log("android new " + className);
		}

		public void Call(string method, params object[] args) { Debug.Log("android " + className + "." + method); }

		public T GetStatic<T>(string field)
		{
			Debug.Log("android " + className + "." + field);
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + field) : default(T);
		}

		public void CallStatic(string method, params object[] args) { Debug.Log("android " + className + "." + method); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
