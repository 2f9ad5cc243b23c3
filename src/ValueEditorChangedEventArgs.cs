/*
 * Event data carrying a value's previous and new state, plus a member name that defaults to empty.
 */
using System;
using System.Windows.Forms;

namespace DRARORO
{
	public class ValueEditorChangedEventArgs : EventArgs
	{
		public object OldValue;
		public object NewValue;
		public string MemberName = "";
	}
}
