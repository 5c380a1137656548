using System;
using System.Collections.Generic;

namespace PELTARO
{
	/// <summary>
	/// Represents the dictionary to matchmaking.
	///	
	/// <example>
	///		AMDictionary dictionary = new AMDictionary();
	///		dictionary.Add("0", "0.0.0.0");
	///		dictionary.Add("1", 6996);
	/// </example>
	/// </summary>
	public class AMDictionary
	{	
		// key - tag type pair
		private Dictionary<string, TypeTag> _types = new Dictionary<string, TypeTag>();
		
		private Dictionary<string, object> _internal = new Dictionary<string, object>();
		
		/// <summary>
		/// The tag records which Add overload stored each key.
		/// </summary>
		public enum TypeTag
		{
			None = 0,
			String,
			Int,
			Double
		}

		public AMDictionary(){	
		}	
		
		/// <summary>
		/// Adding an existing key overwrites both its value and its type tag.
		/// </summary>
		public void Add(string key, string value)
		{
			this._types[key] = TypeTag.String;
			this._internal[key] = value;
		}
	
		public void Add(string key, int value)
		{
			this._types[key] = TypeTag.Int;
			this._internal[key] = value;
		}
	
		public void Add(string key, double value)
		{
			this._types[key] = TypeTag.Double;
			this._internal[key] = value;
		}
		
		/// <summary>
		/// Only the values are cleared and the tags remain, so a tag left for a removed key can be
		/// overwritten by a later Add.
		/// </summary>
		public void Clear()
		{
			this._internal.Clear();
		}
		
		public Dictionary<string, object> GetDicCopy()
		{
			return new Dictionary<string, object>(this._internal);
		}

		/// <summary>
		/// Gets a copy whose keys carry their lower-case type tag.
		///     key format: {key}[{type}]
		///     example: 5[int] = 15000
		/// </summary>
		/// <returns>
		/// Dictionary Copy
		/// </returns>
		public Dictionary<string, string> GetStringDicCopy()
		{
			Dictionary<string, string> d = new Dictionary<string, string>();
			
			foreach (string key in this._internal.Keys)
			{
				// Each key becomes "{key}[{lower-case tag}]"; for example, an int 15000 under "5"
				// becomes "5[int]" = "15000".
				d.Add(string.Format("{0}[{1}]", key, this._types[key].ToString().ToLower()), this._internal[key].ToString());
			}
			
			return d;
		}
		
		public Dictionary<string, string> GetStringDicCopyWithoutTypeTag()
		{
			Dictionary<string, string> d = new Dictionary<string, string>();
			
			foreach (string key in this._internal.Keys)
			{
				d.Add(key, this._internal[key].ToString());
			}
			
			return d;
		}
		
		/// <summary>
		/// A null or empty key gives None; an unknown non-empty key throws KeyNotFoundException.
		/// </summary>
		public TypeTag TypeOf(string key)
		{
			if (string.IsNullOrEmpty(key))
			{
				return TypeTag.None;
			}
			else
			{
				return this._types[key];
			}
		}
	}
}
