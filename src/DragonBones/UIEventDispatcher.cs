/*
 * Keeps one multicast delegate per event type string and offers add, remove, check and dispatch
 * over that map. The same logic appears twice, once on a MonoBehaviour base and once on a UIWidget
 * base. Adding a listener that is already in a type's invocation list does nothing, so a delegate
 * added here fires at most once per dispatch. Removing the last listener deletes the type's entry.
 * The two DragonBone subclasses fix the payload to EventObject and forward the DB-prefixed
 * IEventDispatcher methods straight to the generic ones.
 */
using System.Collections.Generic;
using UnityEngine;
namespace DragonBones {
    public class UIEventDispatcher<T> : MonoBehaviour {
        readonly Dictionary<string, ListenerDelegate<T>> _listeners = new Dictionary<string, ListenerDelegate<T>>();
        
        
        
        public void DispatchEvent(string type, T eventObject) {
			if(!_listeners.ContainsKey(type)){
				return;
			}
            // Invoking the combined delegate calls the listeners in the order they were added; if
            // one throws, the rest are skipped for this dispatch.
            _listeners[type](type, eventObject);
        }

        public bool HasEventListener(string type) {
            return _listeners.ContainsKey(type);
        }
        
        public void AddEventListener(string type, ListenerDelegate<T> listener) {
            if (_listeners.ContainsKey(type)) {
                // Delegate equality compares target and method, so the same method on the same
                // object counts as a duplicate even when passed as a new delegate instance.
                var _delegates = _listeners[type].GetInvocationList();
                for (int i = 0, len = _delegates.Length; i < len; ++i) {
                    if (listener == _delegates[i] as ListenerDelegate<T>) {
                        return;
                    }
                }
                _listeners[type] += listener;
            }
            else {
                _listeners.Add(type, listener);
            }
        }
        
        public void RemoveEventListener(string type, ListenerDelegate<T> listener) {
			if(!_listeners.ContainsKey(type)){
				return;
			}
                var _delegates = _listeners[type].GetInvocationList();
                for (int i = 0, len = _delegates.Length; i < len; ++i) {
                    // At most one match can exist, because AddEventListener rejects duplicates and
                    // the map is private.
                    if (listener == _delegates[i] as ListenerDelegate<T>) {
                _listeners[type] -= listener;
                break;
                    }
                }

                // Subtracting a type's last delegate yields null; removing the key keeps
                // HasEventListener false and sends the next add through the fresh-entry branch.
                if (_listeners[type] == null) {
                    _listeners.Remove(type);
                }
		}

    }

	/// <summary>
	/// Same listener map as UIEventDispatcher&lt;T&gt;, for components that derive from UIWidget
	/// instead of MonoBehaviour.
	/// </summary>
	public class UIEventDispatcher_UIWidget<T> : UIWidget {
		readonly Dictionary<string, ListenerDelegate<T>> _listeners = new Dictionary<string, ListenerDelegate<T>>();

		#region shared functions with other generics that extends objects other than UIWidget or MonoBehavior
		public void DispatchEvent(string type, T eventObject) {
			if(!_listeners.ContainsKey(type)){
				return;
			}
			_listeners[type](type, eventObject);
		}

		public bool HasEventListener(string type) {
			return _listeners.ContainsKey(type);
		}

		public void AddEventListener(string type, ListenerDelegate<T> listener) {
			if (_listeners.ContainsKey(type)) {
				var _delegates = _listeners[type].GetInvocationList();
				for (int i = 0, len = _delegates.Length; i < len; ++i) {
					if (listener == _delegates[i] as ListenerDelegate<T>) {
						return;
					}
				}
				_listeners[type] += listener;
			}
			else {
				_listeners.Add(type, listener);
			}
		}

		public void RemoveEventListener(string type, ListenerDelegate<T> listener) {
			if(!_listeners.ContainsKey(type)){
				return;
			}
			var _delegates = _listeners[type].GetInvocationList();
			for (int i = 0, len = _delegates.Length; i < len; ++i) {
				if (listener == _delegates[i] as ListenerDelegate<T>) {
					_listeners[type] -= listener;
					break;
				}
			}

			if (_listeners[type] == null) {
				_listeners.Remove(type);
			}
		}
		#endregion
	}



	/// <summary>
	/// Fixes T to EventObject and exposes the DB-prefixed IEventDispatcher methods as plain
	/// forwards to the generic listener map.
	/// </summary>
	public class DragonBoneUIEventDispatcher_MonoBehaivor : UIEventDispatcher<EventObject>,IEventDispatcher<EventObject>{
		#region notn-generic
		public void AddDBEventListener(string type, ListenerDelegate<EventObject> listener)
		{
			AddEventListener(type, listener);
		}
		public void DispatchDBEvent(string type, EventObject eventObject)
		{

			DispatchEvent(type, eventObject);
		}
		public bool HasDBEventListener(string type)
		{
			return HasEventListener(type);
		}

		public void RemoveDBEventListener(string type, ListenerDelegate<EventObject> listener)
		{
			RemoveEventListener(type, listener);
		}
		#endregion
	}

	public class DragonBoneUIEventDispatcher_UIWidget : UIEventDispatcher_UIWidget<EventObject>,IEventDispatcher<EventObject>{
		#region notn-generic
		public void AddDBEventListener(string type, ListenerDelegate<EventObject> listener)
		{
			AddEventListener(type, listener);
		}
		public void DispatchDBEvent(string type, EventObject eventObject)
		{

			DispatchEvent(type, eventObject);
		}
		public bool HasDBEventListener(string type)
		{
			return HasEventListener(type);
		}

		public void RemoveDBEventListener(string type, ListenerDelegate<EventObject> listener)
		{
			RemoveEventListener(type, listener);
		}
		#endregion
	}
}
