/// <summary>
/// The level number, one-based, at each position of the level select. The levels are played in
/// their own order, 1 to 60. The win screen also reads the entry after the current one, so the
/// table ends with the level that follows the last: the first again.
/// </summary>
public static class LevelOrder
{
	public static int[] levelOrders = {
		1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20,
		21, 22, 23, 24, 25, 26, 27, 28, 29, 30, 31, 32, 33, 34, 35, 36, 37, 38, 39, 40,
		41, 42, 43, 44, 45, 46, 47, 48, 49, 50, 51, 52, 53, 54, 55, 56, 57, 58, 59, 60,
		1
	};
}
