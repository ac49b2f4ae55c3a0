// Stand-in for Unity's video (UnityEngine.Video): only the namespace is used; a clip is a plain asset.
namespace UnityEngine.Video
{
	public class VideoClip : Object { }
}
