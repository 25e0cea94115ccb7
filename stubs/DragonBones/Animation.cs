// Stand-in for the DragonBones runtime's Animation and AnimationState: play/stop by name, time that advances with the clock, loop counting and start/loop/complete events; no keyframes are applied to bones.
using System.Collections.Generic;

namespace DragonBones
{
	public class Animation : BaseObject
	{
		public float timeScale = 1f;
		private Armature _armature;
		private AnimationState _lastAnimationState;
		private readonly List<AnimationState> _animationStates = new List<AnimationState>();

		internal void Init(Armature armature)
		{
			_armature = armature;
		}

		// playTimes: -1 takes the animation's own count, 0 loops forever. An empty name resumes the last state or plays the default animation.
		public AnimationState Play(string animationName = null, int playTimes = -1)
		{
			if (string.IsNullOrEmpty(animationName)) {
				if (_lastAnimationState != null && !_lastAnimationState.isCompleted) {
					_lastAnimationState.Play();
					return _lastAnimationState;
				}
				// An empty name after the last state has completed plays the default animation
				// here; the DragonBones runtime replays the last state's own animation in that
				// case.
				AnimationData defaultAnimation = _armature.armatureData.defaultAnimation;
				if (defaultAnimation == null) {
					return null;
				}
				animationName = defaultAnimation.name;
			}
			AnimationData animationData = _armature.armatureData.GetAnimation(animationName);
			if (animationData == null) {
				return null;
			}
			Stop(null);
			_animationStates.Clear();
			var state = BaseObject.Create<AnimationState>();
			state.Init(_armature, animationData, playTimes < 0 ? animationData.playTimes : playTimes);
			_animationStates.Add(state);
			_lastAnimationState = state;
			return state;
		}

		// A null name stops every state.
		public void Stop(string animationName)
		{
			foreach (AnimationState state in _animationStates) {
				if (animationName == null || state.name == animationName) {
					state.Stop();
				}
			}
		}

		internal void AdvanceTime(float passedTime)
		{
			foreach (AnimationState state in _animationStates.ToArray()) {
				state.AdvanceTime(passedTime * timeScale);
			}
		}
	}

	public class AnimationState : BaseObject
	{
		public float timeScale = 1f;
		public int playTimes;
		private int _currentPlayTimes;
		private float _time;
		private bool _playing;
		private bool _started;
		private bool _completed;
		private Armature _armature;
		private AnimationData _animationData;

		public string name { get { return _animationData.name; } }
		public float totalTime { get { return _animationData.duration; } }
		public bool isPlaying { get { return _playing && !_completed; } }
		public bool isCompleted { get { return _completed; } }

		internal void Init(Armature armature, AnimationData animationData, int playTimes)
		{
			_armature = armature;
			_animationData = animationData;
			this.playTimes = playTimes;
			_playing = true;
		}

		public void Play()
		{
			_playing = true;
		}

		public void Stop()
		{
			_playing = false;
		}

		internal void AdvanceTime(float passedTime)
		{
			if (!isPlaying) {
				return;
			}
			if (!_started) {
				_started = true;
				_armature.BufferEvent(EventObject.START, this);
			}
			_time += passedTime * timeScale;
			float duration = totalTime;
			while (!_completed && _time >= duration) {
				_currentPlayTimes++;
				_armature.BufferEvent(EventObject.LOOP_COMPLETE, this);
				if (playTimes > 0 && _currentPlayTimes >= playTimes) {
					_time = duration;
					_completed = true;
					_armature.BufferEvent(EventObject.COMPLETE, this);
				} else if (duration <= 0f) {
					// A single-frame animation loops once per advance.
					break;
				} else {
					_time -= duration;
				}
			}
		}
	}
}
