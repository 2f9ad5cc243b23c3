/*
 * Small shared data types: a pairing of an IHasParent owner with a member name, a record of a
 * serializable type's names and file extension, and event arguments carrying a member's old and
 * new values.
 */
using FreeImageAPI;
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Security.Cryptography;
namespace DRARORO
{
public struct ParentData
{
public IHasParent ParentClass;
public string MemberName;
public ParentData(IHasParent parentClass, string memberName)
{
ParentClass = parentClass;
MemberName = memberName;
}
}
public class HPSerializableType
{
public string TypeName;
public string DisplayName;
public string FileExtension;
public HPSerializableType(string typeName, string displayName, string fileExtension)
{
TypeName = typeName;
DisplayName = displayName;
// A dot is prefixed only to a non-empty extension, so "xml" becomes ".xml" and "" stays empty; a
// null extension throws on Length.
FileExtension = fileExtension.Length > 0 ? ("." + fileExtension) : "";
}
};
public class MemberChangedEventArgs : EventArgs
{
public object OldValue = null;
public object NewValue = null;
public string MemberName = "";
}
}
