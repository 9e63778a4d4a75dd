/// <summary>
/// Declared by MenuGUIManager.mScroll, which is never used.
/// </summary>
public class Scroll
{
}
