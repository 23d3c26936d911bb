// Stand-in for Spine (spine-unity): SkeletonAnimation keeps what is set on it and draws nothing.
using UnityEngine;

public class SkeletonAnimation : MonoBehaviour
{
    public SkeletonDataAsset skeletonDataAsset;
    public string AnimationName;
    public bool loop;
    public float timeScale = 1f;
    public Spine.AnimationState state = new Spine.AnimationState();

    // Rebuilds the skeleton from skeletonDataAsset: here only a fresh animation state.
    public virtual void Reset()
    {
        state = new Spine.AnimationState();
    }
}
