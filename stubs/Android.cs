// Stand-in for the game's Android plugin, reached through the engine's Java bridge
// (AndroidJavaClass, AndroidJavaObject): banner and splash ads, game start and finish, more games,
// in-app billing. It only prints each call: no ad is shown and nothing is bought.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		protected string mClassName;

		public AndroidJavaObject(string className) { mClassName = className; }

		public void Call(string methodName, params object[] args)
		{
			Console.WriteLine("plugin: " + methodName + "(" + string.Join(", ", args) + ")");
		}

		public T Call<T>(string methodName, params object[] args)
		{
			Call(methodName, args);
			return default(T);
		}

		public T GetStatic<T>(string fieldName) { return Stand<T>(mClassName + "." + fieldName); }
		public T CallStatic<T>(string methodName, params object[] args) { return Stand<T>(mClassName + "." + methodName + "()"); }

		private static T Stand<T>(string pName)
		{
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(pName) : default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
