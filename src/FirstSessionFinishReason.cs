/// <summary>
/// Why the first-session funnel ended: its last step was made, or a later step came first.
/// </summary>
public enum FirstSessionFinishReason
{
	Completed,
	Skipped
}
