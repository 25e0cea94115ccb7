// Stand-in for the Firebase SDK's app and dependency check: the check completes at once and answers Available, as the SDK does when it is usable.
using System.Threading.Tasks;

namespace Firebase
{
	public enum DependencyStatus
	{
		Available,
	}

	public sealed class FirebaseApp
	{
		public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
		{
			return Task.FromResult(DependencyStatus.Available);
		}
	}
}
