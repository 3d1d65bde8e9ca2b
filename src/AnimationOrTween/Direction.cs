/*
 * Signed play directions: forward is 1, reverse is -1, toggle is 0.
 */
namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
} // namespace AnimationOrTween
