/*
 * Signed play direction: reverse as -1, toggle as 0, forward as 1.
 */
namespace AnimationOrTween
{
	public enum Direction
    {
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }
}
