/// <summary>
/// How a walker turns once it has arrived: Auto keeps the walking direction, FaceTarget turns to
/// the object it walked to, the angles are fixed headings and RotateToCamera faces the player.
/// </summary>
public enum WalkTargetAction
{
	Auto,
	FaceTarget,
	RotateToCamera,
	Angle180,
	Angle270
}
