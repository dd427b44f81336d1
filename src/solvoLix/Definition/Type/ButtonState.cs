namespace solvoLix.Definition.Type
{
	public enum ButtonState
	{
		Normal,
		Highlight,
	}
}
