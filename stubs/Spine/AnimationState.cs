// Stand-in for Spine: AnimationState, the state of a skeleton's animations (Update does nothing).
namespace Spine
{
    public class AnimationState
    {
        public void Update(float delta)
        {
        }
    }
}
