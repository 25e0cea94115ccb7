// Stand-in for the Unity engine's ParticleSystem: holds its main settings and whether it plays; no particles are simulated.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public struct MainModule
		{
			readonly ParticleSystem system;

			internal MainModule(ParticleSystem system)
			{
				this.system = system;
			}

			public float duration
			{
				get { return system.durationValue; }
				set { system.durationValue = value; }
			}
		}

		float durationValue = 5f;

		public MainModule main => new MainModule(this);
		public float startLifetime { get; set; } = 5f;
	}
}
