namespace Daldaren.Entity
{
	/// <summary>
	/// The two ends of a wall as it was input: its start (left in elevation unless the wall starts
	/// at its right end) and its end. Part 204's callers loop from Left to Right and name each end
	/// under several names.
	/// </summary>
	public enum WallInputEnd
	{
		Left = 0,
		Right = 1,
		LeftEnd = Left, Start = Left, START = Left, StartEnd = Left, StartSide = Left, StartWall = Left,
		WallStart = Left, FromStart = Left,
		RightEnd = Right, eRightEnd = Right, End = Right, END = Right, EndEnd = Right, EndSide = Right,
		EndWall = Right, WallEnd = Right, Ending = Right, Finish = Right, FromEnd = Right
	}
}
