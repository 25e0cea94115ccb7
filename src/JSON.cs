/*
 * Wraps the untyped tree that MiniJSON's Json.Deserialize produces, made of Dictionary<string,
 * object>, List<object> and primitives. JSONObject and JSONArray each hold the raw dictionary or
 * list as root. Their typed getters fall back to defaults when a key is missing or an index is
 * past the end. Setters store raw values, or the root of a nested wrapper, so ToString can hand
 * the whole tree straight to Json.Serialize. JSONSupport subclasses convert themselves through
 * toJSON and fromJSON, and read<T> and toArray<T> map whole lists of them.
 */
using System.Collections.Generic;
using System;
using Facebook.MiniJSON;
using UnityEngine;

/*
	This class, along with JSONArray and JSONType, are wrappers on top
	of the object/list/string/int/... structure returned by Json.Deserialize()
*/
[Serializable]
public class JSONSupport {
	public virtual JSONObject toJSON() {
		return new JSONObject();
	}

	public virtual void fromJSON(JSONObject obj) {
	}
}

/// <summary>
/// Holds one untyped value; toObject and toArray return null when the value is not that shape.
/// </summary>
public class JSONType {

	private readonly object _root;

	public JSONType( object obj ) { _root = obj; }

	public JSONObject toObject() { return toObject( _root ); }
	public JSONArray toArray() { return toArray(_root); }
	
	public static JSONObject toObject( object obj ) {
		if( obj is Dictionary<string, object> ) return new JSONObject( (Dictionary<string, object>)obj );
		return null;
	}
	
	public static JSONArray toArray( object obj ) {
		if( obj is List<object> ) return new JSONArray( obj as List<object> );
		return null;
	}

	/// <summary>
	/// Wraps a freshly created empty dictionary.
	/// </summary>
	public static JSONType createEmptyObject() { return new JSONType(new JSONObject().root); }

}

public class JSONObject {

	private readonly IDictionary<string, object> _root;

	public JSONObject() {
		_root = new Dictionary<string, object>();
	}

	/// <summary>
	/// Keeps the given dictionary itself, so every set writes into the caller's dictionary.
	/// </summary>
	public JSONObject( IDictionary<string, object> obj ) {
		_root = obj;
	}

	/// <summary>
	/// A parse exception is logged. Valid JSON whose top level is not an object, such as an array,
	/// also ends here as an empty object.
	/// </summary>
	public JSONObject( string json ) {
		try {
			_root = Json.Deserialize( json ) as Dictionary<string, object>;
		} catch( Exception ex ) {
			Debug.LogException( ex );
		}
		if (_root == null) {
			_root = new Dictionary<string, object>();
		}
	}

	public bool hasKey( string key ) {
		return _root.ContainsKey( key );
	}
    
    public ICollection<string> Keys {
        get {
            return _root.Keys;
        }
    }
	
	public JSONType get( string key ) {
		// A key present with a JSON null value still returns a wrapper, around null; only a
		// missing key returns null.
		if( _root.ContainsKey( key ) ) return new JSONType( _root[key] );
		return null;
	}
	
	public JSONObject getObject( string key ) {
		object val = null;
		if( _root.TryGetValue( key, out val ) ) return JSONType.toObject( val );
		return null;
	}
	
	public void set( string key, JSONObject obj ) {
		// Stores the nested root itself, so later changes to obj also show up in this tree.
		_root[key] = obj.root;
	}
	
	public string getString( string key ) {
		if( hasKey( key ) )
			return _root[key] as string;
        return null;
	}
	
	public void set( string key, string val ) {
		_root[key] = val;
	}
	
	/// <summary>
	/// Conversion errors are swallowed and yield 0, e.g. "abc" gives 0; a double is rounded, so 3.7
	/// reads as 4.
	/// </summary>
	public int getInt( string key ) {
        try {
            if (hasKey(key)) {
                return Convert.ToInt32(_root[key]);
            }
        }
        catch (Exception)
        {

        }
        return 0;
	}

	/// <summary>
	/// Unlike getInt, this getter and getLong and getBool let conversion exceptions escape; a
	/// stored null converts to 0 or false.
	/// </summary>
	public float getFloat( string key ) {
		if( hasKey( key ) )
			return Convert.ToSingle(_root[key]);
		return 0;
	}

	public void set( string key, int val ) {
		_root[key] = val;
	}
	
	public long getLong( string key ) {
		if( hasKey( key ) )
			return Convert.ToInt64(_root[key]);
		return 0;
	}
	
	public void set( string key, long val ) {
		_root[key] = val;
	}
	
	public bool getBool( string key ) {
		if( hasKey( key ) )
			return Convert.ToBoolean(_root[key]);
		return false;
	}
	
	public void set( string key, bool val ) {
		_root[key] = val;
	}
	
	public JSONArray getArray( string key ) {
		object val = null;
		if( _root.TryGetValue( key, out val ) ) return JSONType.toArray( val );
        return null;
	}
	
	public void set( string key, JSONArray obj ) {
		_root[key] = obj.root;
	}
	
	public void set( string key, float val ) {
		_root[key] = val;
	}
	
	/// <summary>
	/// Each element is serialised through its own toJSON.
	/// </summary>
	public void set<T>( string key, List<T> obj ) where T : JSONSupport {
		set( key, JSONArray.toArray(obj) );
	}
	
	public override string ToString() {
		return Json.Serialize( _root );
	}
	
	public static JSONObject createEmpty() {
		return new JSONObject();
	}
	
	public static JSONObject createFromString( string json ) {
		return new JSONObject(json);
	}
	
	public IDictionary<string, object> root {
		get { return _root; }
	}
	
	/// <summary>
	/// obj may be null, as JSONArray.read passes for non-object elements, so fromJSON overrides
	/// receive it as is.
	/// </summary>
	public static T read<T>( JSONObject obj ) where T : JSONSupport, new() {
		T result = new T();
		result.fromJSON(obj);
		return result;
	}
	
}

public class JSONArray {

	private readonly List<object> _root;

	public JSONArray() {
		_root = new List<object>();
	}

	public JSONArray( List<object> list ) {
		_root = list;
	}

	/// <summary>
	/// A null or empty string, invalid JSON, or a top-level non-array all leave an empty list.
	/// </summary>
	public JSONArray( string json ) {
		try {
			if( !string.IsNullOrEmpty(json) ) {
				_root = Json.Deserialize( json ) as List<object>;
			}
		} catch( Exception ex ) {
			Debug.LogException( ex );
		}

		if( _root == null ) {
			_root = new List<object>();
		}
	}

	public List<object> root {
		get { return _root; }
	}

	public int Count {
		get { return _root.Count; }
	}

	public int getInt( int index ) {
		// Only the upper bound is checked, so index must be non-negative; failed conversions yield
		// 0.
		if( index < Count ) {
            try {
                return Convert.ToInt32(_root[index]);
            }
            catch (Exception)
            {

            }
        }
	    return 0;
	}

	public long getLong( int index ) {
		if( index < Count ) {
            return Convert.ToInt64(_root[index]);
        }
	    return 0;
	}

	public float getFloat( int index ) {
		if( index < Count ) {
			return Convert.ToSingle(_root[index]);
		}
		return 0;
	}

	public string getString( int index ) {
		if( index < Count ) {
			return _root[index] as string;
		}
		// Out of range gives string.Empty, but an element that is not a string gives null.
		return string.Empty;
	}

	/// <summary>
	/// Returns null for out-of-range indexes and for elements that are not objects.
	/// </summary>
	public JSONObject getObject( int index ) {
		if( index < Count ) {
			var obj = _root[index] as Dictionary<string, object>;
			if(obj != null)
            {
                return new JSONObject(obj);
            }
        }
		return null;
	}

	public JSONArray getArray( int index ) {
		if( index < Count ) {
			var obj = _root[index];
            return JSONType.toArray(obj);
        }
        return null;
	}

	public void Add( JSONObject obj ) {
		_root.Add( obj.root );
	}

/// readers
	public static List<T> read<T>( JSONArray arr ) where T : JSONSupport, new() {
		List<T> result = new List<T>();
		if (arr != null) {
			int count = arr.Count;
			for (int i = 0; i < count; i++) {
				// A non-object element reaches read<T> as null and then fromJSON.
				result.Add(JSONObject.read<T>(arr.getObject(i)));
			}
		}
		return result;
	}
	
	public static List<int> readInt( JSONArray arr ) {
		List<int> result = new List<int>();
		if (arr != null) {
			int count = arr.Count;
			for (int i = 0; i < count; i++) {
				result.Add(arr.getInt(i));
			}
		}
		return result;
	}
	
	public static List<long> readLong( JSONArray arr ) {
		List<long> result = new List<long>();
		if (arr != null) {
			int count = arr.Count;
			for (int i = 0; i < count; i++) {
				result.Add(arr.getLong(i));
			}
		}
		return result;
	}
	
	public static List<string> readString( JSONArray arr ) {
		List<string> result = new List<string>();
		if (arr != null) {
			int count = arr.Count;
			for (int i = 0; i < count; i++) {
				result.Add(arr.getString(i));
			}
		}
		return result;
	}

/// writers
	public static JSONArray toArray<T>( IEnumerable<T> arr  ) where T : JSONSupport {
		JSONArray result = new JSONArray();
		foreach(T it in arr) {
			JSONObject obj = it.toJSON();
			// Appends the root of each element's toJSON output, not a wrapper.
			result._root.Add( obj.root );
		}
		return result;
	}
	
	/// <summary>
	/// Values are stored unchanged, so only types Json.Serialize can write belong here.
	/// </summary>
	private static JSONArray toArraySimple<T>( IEnumerable<T> arr  ) {
		JSONArray result = new JSONArray();
		List<object> arrRoot = result._root;
		foreach(T it in arr) {
			arrRoot.Add(it);
		}
		return result;
	}

	public static JSONArray toArray(IEnumerable<string> arr) {
		return toArraySimple<string>( arr );
	}
	
	public static JSONArray toArray(IEnumerable<int> arr) {
		return toArraySimple<int>( arr );
	}

	public override string ToString() {
		return Json.Serialize( _root );
	}

}
