/*
 * Whether to enable the target before playing, or do nothing.
 */
namespace AnimationOrTween
{
	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
	}
} // namespace AnimationOrTween
