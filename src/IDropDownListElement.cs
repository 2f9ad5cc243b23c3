/*
 * An object supplies its dropdown items and is told which index was selected.
 */
namespace DRARORO
{
	public interface IDropDownListElement
	{
		object[] GetDropDownListItems();
		void SetSelectedIndex(int index);
	}
}
