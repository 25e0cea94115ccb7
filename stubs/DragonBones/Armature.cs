// Stand-in for the DragonBones runtime's Armature, DragonBones instance, WorldClock, EventObject and proxy interfaces: keeps the bone/slot tree, advances animations, dispatches their events through the proxy; draws nothing.
using System.Collections.Generic;

namespace DragonBones
{
	public interface IEventDispatcher<T>
	{
		bool HasDBEventListener(string type);
		void DispatchDBEvent(string type, T eventObject);
		void AddDBEventListener(string type, ListenerDelegate<T> listener);
		void RemoveDBEventListener(string type, ListenerDelegate<T> listener);
	}

	public interface IArmatureProxy : IEventDispatcher<EventObject>
	{
		void DBInit(Armature armature);
		void DBClear();
		void DBUpdate();
		void Dispose(bool disposeProxy);
		Armature armature { get; }
		Animation animation { get; }
	}

	public class EventObject : BaseObject
	{
		public const string START = "start";
		public const string LOOP_COMPLETE = "loopComplete";
		public const string COMPLETE = "complete";

		public string type;
		public string name;
		public Armature armature;
		public AnimationState animationState;
	}

	public class WorldClock
	{
		public float time;
		public float timeScale = 1f;
		private readonly List<IAnimatable> _animatables = new List<IAnimatable>();

		public void AdvanceTime(float passedTime)
		{
			if (float.IsNaN(passedTime) || passedTime < 0f) {
				passedTime = 0f;
			}
			passedTime *= timeScale;
			time += passedTime;
			foreach (IAnimatable animatable in _animatables.ToArray()) {
				animatable.AdvanceTime(passedTime);
			}
		}

		public void Add(IAnimatable value)
		{
			if (!_animatables.Contains(value)) {
				_animatables.Add(value);
				value.clock = this;
			}
		}

		public void Remove(IAnimatable value)
		{
			if (_animatables.Remove(value)) {
				value.clock = null;
			}
		}
	}

	public class DragonBones
	{
		public readonly WorldClock clock = new WorldClock();

		public void AdvanceTime(float passedTime)
		{
			clock.AdvanceTime(passedTime);
		}
	}

	public class Armature : BaseObject, IAnimatable
	{
		public bool flipX;
		public bool flipY;
		public ArmatureData _armatureData;
		public DragonBones _dragonBones;
		private IArmatureProxy _proxy;
		private Animation _animation;
		private WorldClock _clock;
		private readonly List<Bone> _bones = new List<Bone>();
		private readonly List<Slot> _slots = new List<Slot>();
		private readonly List<Constraint> _constraints = new List<Constraint>();
		private readonly List<EventObject> _events = new List<EventObject>();

		public ArmatureData armatureData { get { return _armatureData; } }
		public Animation animation { get { return _animation; } }
		public IArmatureProxy proxy { get { return _proxy; } }
		public WorldClock clock { get { return _clock; } set { _clock = value; } }

		public void Init(ArmatureData armatureData, IArmatureProxy proxy, object display, DragonBones dragonBones)
		{
			_armatureData = armatureData;
			_proxy = proxy;
			_dragonBones = dragonBones;
			_animation = BaseObject.Create<Animation>();
			_animation.Init(this);
			if (_proxy != null) {
				_proxy.DBInit(this);
			}
		}

		public void AddBone(Bone value, string parentName = null)
		{
			value._armature = this;
			value._parent = string.IsNullOrEmpty(parentName) ? null : GetBone(parentName);
			_bones.Add(value);
		}

		public void AddSlot(Slot value, string parentName)
		{
			value._armature = this;
			value._parent = GetBone(parentName);
			_slots.Add(value);
		}

		public void AddConstraint(Constraint value)
		{
			_constraints.Add(value);
		}

		public Bone GetBone(string boneName)
		{
			return _bones.Find(b => b.name == boneName);
		}

		public List<Slot> GetSlots()
		{
			return _slots;
		}

		// Marks one bone (or every bone when boneName is empty) for a new world transform; updateSlot also marks the slots.
		public void InvalidUpdate(string boneName = null, bool updateSlot = false)
		{
			foreach (Bone bone in _bones) {
				if (string.IsNullOrEmpty(boneName) || bone.name == boneName) {
					bone._transformDirty = true;
				}
			}
			if (updateSlot) {
				foreach (Slot slot in _slots) {
					if (string.IsNullOrEmpty(boneName) || slot.parent.name == boneName) {
						slot._transformDirty = true;
					}
				}
			}
		}

		public void AdvanceTime(float passedTime)
		{
			if (_armatureData == null) {
				return;
			}
			_animation.AdvanceTime(passedTime);
			// Bones were added parents first, so a parent's world matrix is ready before its children read it.
			foreach (Bone bone in _bones) {
				bone.Update();
			}
			foreach (Constraint constraint in _constraints) {
				constraint.Update();
			}
			foreach (Slot slot in _slots) {
				slot.Update();
			}
			// Events are dispatched here, at the end of this armature's own advance, and the
			// listener is checked only now; the DragonBones runtime checks for a listener when the
			// event arises, queues it on the DragonBones instance and dispatches the queue after
			// the whole clock has advanced.
			if (_events.Count > 0) {
				EventObject[] events = _events.ToArray();
				_events.Clear();
				foreach (EventObject e in events) {
					if (_proxy != null && _proxy.HasDBEventListener(e.type)) {
						_proxy.DispatchDBEvent(e.type, e);
					}
				}
			}
			if (_proxy != null) {
				_proxy.DBUpdate();
			}
		}

		internal void BufferEvent(string type, AnimationState state)
		{
			EventObject e = BaseObject.Create<EventObject>();
			e.type = type;
			e.name = state.name;
			e.armature = this;
			e.animationState = state;
			_events.Add(e);
		}

		/// <summary>
		/// Tears the armature down at once; the DragonBones runtime only queues the armature on its
		/// DragonBones instance here and clears it during a later advance.
		/// </summary>
		public void Dispose()
		{
			if (_armatureData == null) {
				return;
			}
			if (_clock != null) {
				_clock.Remove(this);
			}
			foreach (Slot slot in _slots) {
				slot.ReturnToPool();
			}
			_animation.Stop(null);
			_slots.Clear();
			_bones.Clear();
			_constraints.Clear();
			_events.Clear();
			_armatureData = null;
			if (_proxy != null) {
				_proxy.DBClear();
			}
			_proxy = null;
		}
	}
}
