/// <summary>
/// Tells the choose menu's world selectors apart from its cabin selectors.
/// </summary>
public enum SelectType
{
    world, cabine
}
