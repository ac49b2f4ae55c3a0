// Stand-in for the Camera Filter Pack asset (camera filter effects, global namespace): the weather
// filters hold the settings written to them; nothing is drawn.
using UnityEngine;

public class CameraFilterPack_3D_Snow : MonoBehaviour
{
	public bool _Visualize;
	public float _FixDistance, Snow_Near, Snow_Far, Fade, Intensity, Size, Speed, SnowWithoutObject;
}

public class CameraFilterPack_Atmosphere_Rain_Pro : MonoBehaviour
{
	public float Fade, Intensity, DirectionX, Size, Speed, Distortion, StormFlashOnOff, DropOnOff;
}

public class CameraFilterPack_Blizzard : MonoBehaviour
{
	public float _Speed, _Size, _Fade;
}
