/// <summary>
/// Two camera position targets: WORLD and UNDER_WORLD.
/// </summary>
public enum CameraPositionTarget
{
	WORLD,
	UNDER_WORLD
}
