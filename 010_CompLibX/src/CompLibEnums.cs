namespace CompLibX
{
	// directions to aim the arrow when there are no labels
	public enum SOL_arrowpos
	{ none, left, right, xleft, xright, undo, redo, undoredo }

	/// <summary>
	/// Names only; BeepNoise takes none of these and always plays one file.
	/// </summary>
	public enum oursounds
	{ beep, chink, whoosh, whip, click, plop, zip }

}
