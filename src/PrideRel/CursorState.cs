namespace PrideRel
{
	// In the order of VALNODEXSelectorBase.CursorSprites.
	public enum CursorState
	{
		Hand,
		Cross,
		DragHorizontal
	}
}
