/*
 * Lets an editor object show itself as text, take text back, and supply a callback, custom editor
 * and list.
 */
using System.Collections.Generic;
using System.Drawing.Design;

namespace DRARORO
{
	public interface IGetSetString
	{
		object GetDisplayString();
		void SetFromStringDisplay(string str);

		ValueIndexCallback GetOnSetCallback();
		UITypeEditor GetCustomEditor();
		IList<object> GetList();
	}
	public delegate void ValueIndexCallback(object value, int i);
}
