/// <summary>
/// Z depths of the level scene; a smaller z is nearer the camera. Sorting adds each object's
/// index (and items a few units more) to its layer, so the layers lie 100 apart, more than a
/// level holds objects.
/// </summary>
public class Layers
{
	public const float Level_Effects 	= 100f;
	public const float Level_Top 		= 200f;
	public const float Level_Objects 	= 300f;
	public const float Level_Item 		= 400f;
	public const float Level_Web 		= 500f;
	public const float Level_OnFloor 	= 600f;
	public const float Level_Floor 		= 700f;
}
