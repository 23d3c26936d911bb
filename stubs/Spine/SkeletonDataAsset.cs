// Stand-in for Spine (spine-unity): SkeletonDataAsset, a skeleton's data (holds nothing).
using UnityEngine;

public class SkeletonDataAsset : ScriptableObject
{
}
