/*
 * Whether to disable after forward play, after reverse play, or never.
 */
namespace AnimationOrTween
{
	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
} // namespace AnimationOrTween
