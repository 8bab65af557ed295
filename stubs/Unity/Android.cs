// Stand-ins for Unity's Android bridge and the two Java classes that GetInfo reaches through it. No
// device is rebuilt: a Java class is found among the C# classes below of the same full name.
using System;

namespace UnityEngine {
	public class AndroidJavaObject : IDisposable {
		public void Dispose() {}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		readonly Type type;

		public AndroidJavaClass(string className) { type = Type.GetType(className, true); }

		public T GetStatic<T>(string fieldName) { return (T)type.GetField(fieldName).GetValue(null); }

		public T CallStatic<T>(string methodName, params object[] args) { return (T)type.GetMethod(methodName).Invoke(null, args); }
	}
}

namespace com.unity3d.player {
	public static class UnityPlayer {
		public static readonly UnityEngine.AndroidJavaObject currentActivity = new UnityEngine.AndroidJavaObject();
	}
}

namespace com.solvorix.googleadid {
	public static class UserActivity {
		static readonly string advertisingId = Guid.NewGuid().ToString();

		public static string CallAdId(UnityEngine.AndroidJavaObject activity) { return advertisingId; }

		public static string GetUserAgent() { return "Mozilla/5.0 (Linux; Android; Unity stand-in)"; }
	}
}
