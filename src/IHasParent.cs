/*
 * Objects keep parent links together with member names and are notified when a member value
 * changes.
 */
using System.Collections.Generic;

namespace DRARORO
{
	public interface IHasParent
	{
		List<ParentData> GetParents();
		void AddParent(IHasParent parent, string memberName);
		bool MemberValueChanged(object oldValue, object newValue, string memberName);
	}
}
