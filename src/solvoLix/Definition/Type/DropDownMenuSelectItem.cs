namespace solvoLix.Definition.Type
{
	// 드롭다운 메뉴에서 고른 항목
	public class DropDownMenuSelectItem
	{
		public int selectIndex;
	}
}
