// Stand-in for UnityEngine.AndroidJavaObject, Android's Java bridge; the only Java code behind it is the store's licence library.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		/// <summary>The licence library's answer: 11, not purchased. Nothing makes it answer 0 (licensed).</summary>
		private const string NOT_LICENSED = "11";

		private readonly object[] m_args;

		/// <summary>The licence library takes the name of the object its answers go to.</summary>
		public AndroidJavaObject(string className, params object[] args) { m_args = args; }

		/// <summary>checkLicense answers by UnitySendMessage to the named object; every other method does nothing.</summary>
		public void Call(string methodName, params object[] args)
		{
			if (methodName != "checkLicense") return;
			GameObject.Find((string)m_args[0])?.SendMessage("OnZirconiaCallback", NOT_LICENSED);
		}

		public T Call<T>(string methodName, params object[] args) { return default(T); }
	}
}
