/// <summary>
/// Skill chosen by the skill buttons; ScreenController stores it in ScreenFlowController.skillType.
/// </summary>
public enum skill
{
    change,
    twice,
    undo,
}
