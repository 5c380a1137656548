/*
 * Keeps static, process-wide state: a key-value string store and per-type lists of callbacks that
 * SendSignal invokes in registration order.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PELTARO
{
	public class Messenger {
		static Dictionary<string, string> _messageDic = new Dictionary<string, string>();
		static Dictionary<string, List<System.Action<string, string>>> _signalDic = new Dictionary<string, List<System.Action<string,string>>>();

		public static void LeaveMessage(string key, string value)
		{
			// Overwrites any earlier value for the key instead of throwing.
			_messageDic[key] = value;
		}

		public static string GetMessage(string key)
		{
			if (_messageDic.ContainsKey(key)) {
				return _messageDic[key];
			}
			// Missing keys read as empty, so they look the same as a stored empty value.
			return string.Empty;
		}

		public static void RegisterListener(string type, System.Action<string, string> listener)
		{
			if (!_signalDic.ContainsKey (type)) {
				_signalDic.Add (type, new List <System.Action<string, string>> ());
			}
			_signalDic [type].Add (listener);
		}

		public static void UnregisterListener(string type, System.Action<string, string> listener)
		{
			if (_signalDic.ContainsKey (type)) {
				foreach (var action in _signalDic[type]) {
					// Delegate equality matches method and target; only the first match is
					// removed.
					if (action == listener) {
						_signalDic[type].Remove(action);
						break;
					}
				}
			}
		}

		public static void SendSignal(string type, string sender, string message)
		{
			if (_signalDic.ContainsKey(type)) {
				foreach (var action in _signalDic[type]) {
					try{
						action (sender, message);
					}catch(System.NullReferenceException error){
						Debug.Log("There is one callback set to a null reference:" + error.Message);
					}
				}
			}
		}
	}
}
