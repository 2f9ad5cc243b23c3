/*
 * Lets the user pick a file in a modal open-file dialog from a property grid and returns the
 * chosen path. The filter and base directory come from a FileFilterAttribute on the edited
 * property, otherwise from SetFileFilters, otherwise all files. Cancelling returns the original
 * value unchanged.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Security.Permissions;

namespace DRARORO
{
	[PermissionSetAttribute(SecurityAction.Demand, Name = "FullTrust")]
	public class FileNameEditor : BaseUITypeEditor
	{
		private string mFileFilters;

		public FileNameEditor() { }

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			string fileFilter = "All (*.*)|*.*";
			string baseDirectory = FileFilterAttribute.GetDefaultBaseDirectory();
			FileFilterAttribute fileFilterObj = context.PropertyDescriptor.Attributes[typeof(FileFilterAttribute)] as FileFilterAttribute;
			if(fileFilterObj != null)
			{
				fileFilter = fileFilterObj.GetFileFilter();
				baseDirectory = fileFilterObj.BaseDirectory;
			}
			else if(mFileFilters != null)
			{
				// A filter set through SetFileFilters is used only when the property has no
				// FileFilterAttribute.
				fileFilter = mFileFilters;
			}

			using(OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.AddExtension = true;
				
				dlg.Filter = fileFilter;
				if(dlg.ShowDialog() == DialogResult.OK)
				{
					// A non-null base directory is passed to FileHelpers.RemoveRootPath with the
					// picked path; a null one returns the full dialog path.
					if(baseDirectory != null)
					{
						return FileHelpers.RemoveRootPath(dlg.FileName, baseDirectory);
					}
					return dlg.FileName;
				}
			}
			return (value);
		}

		internal void SetFileFilters(string fileFilters)
		{
			mFileFilters = fileFilters;
		}
	}
}
