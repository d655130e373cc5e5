// Stand-in for the Unity engine's device side: PlayerPrefs, network reachability and the bridge to
// the game's Android Java code. No JVM runs here: each Java call is recorded in
// AndroidJavaObject.calls, and a value-returning call or field read answers what whoever plays
// the device put in AndroidJavaObject.answers under that name. Java's callbacks into C#
// (UnitySendMessage) are played as GameObject.SendMessage on the object that holds the receiver.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue)
		{
			object value;
			return values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value;
		}

		public static string GetString(string key, string defaultValue)
		{
			object value;
			return values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			values[key] = value;
		}

		public static void Save()
		{
			// Values are kept in memory for the life of the process.
		}

		public static void DeleteAll()
		{
			values.Clear();
		}
	}

	public enum iPhoneNetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaWiFiNetwork
	}

	public static class iPhoneSettings
	{
		/// <summary>A machine with a working network interface other than loopback counts as on Wi-Fi.</summary>
		public static iPhoneNetworkReachability internetReachability = NetworkInterface.GetAllNetworkInterfaces().Any(
			n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
			? iPhoneNetworkReachability.ReachableViaWiFiNetwork : iPhoneNetworkReachability.NotReachable;
	}

	public static class AndroidJNI
	{
		public static int AttachCurrentThread()
		{
			return 0;
		}
	}

	public class JavaCall
	{
		public string className;
		public string method;
		public object[] args;

		public override string ToString()
		{
			return className + "." + method + "(" + string.Join(", ", args.Select(a => a is string ? "\"" + a + "\"" : a is AndroidJavaObject ? ((AndroidJavaObject)a).className : a)) + ")";
		}
	}

	public class AndroidJavaObject : IDisposable
	{
		/// <summary>Every Java call in order; a new object is recorded as a call of "&lt;init&gt;".</summary>
		public static List<JavaCall> calls = new List<JavaCall>();
		/// <summary>What the device answers, by method or field name.</summary>
		public static Dictionary<string, object> answers = new Dictionary<string, object>();
		/// <summary>
		/// Billing's answers when nobody set one: no purchase response and no SKU, so every purchase
		/// stays unpaid. Only a test's own call may put a billing answer in answers.
		/// </summary>
		static readonly Dictionary<string, object> unpaid = new Dictionary<string, object> { { "getResponseStateIAB", -1 }, { "getSKU", string.Empty } };

		public string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			Record("<init>", args);
		}

		protected AndroidJavaObject(string className, bool record)
		{
			this.className = className;
		}

		public void Call(string methodName, params object[] args)
		{
			Record(methodName, args);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			Record(methodName, args);
			return Answer<T>(methodName);
		}

		public T Get<T>(string fieldName)
		{
			return Answer<T>(fieldName);
		}

		public void Dispose()
		{
		}

		void Record(string methodName, object[] args)
		{
			JavaCall call = new JavaCall();
			call.className = className;
			call.method = methodName;
			call.args = args;
			calls.Add(call);
		}

		/// <summary>An object answer that nobody set is a new Java object named after the member, so chains go on.</summary>
		protected static T Answer<T>(string name)
		{
			object value;
			if (answers.TryGetValue(name, out value) || unpaid.TryGetValue(name, out value))
			{
				return value == null || value is T ? (T)value : (T)Convert.ChangeType(value, typeof(T));
			}
			if (typeof(T) == typeof(AndroidJavaObject))
			{
				return (T)(object)new AndroidJavaObject(name, false);
			}
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, false)
		{
		}

		public T GetStatic<T>(string fieldName)
		{
			return Answer<T>(fieldName);
		}
	}
}
