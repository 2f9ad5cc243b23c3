/*
 * Lets the property grid edit a value through a drop-down list. TypeEditorDropDownList asks the
 * grid for its editor service and fills an EnumSelectionControl with the items the value exposes
 * through IDropDownListElement. It then shows the list and passes the chosen index back to that
 * same value. The control closes the drop-down on mouse release, which ends the editor's wait.
 * BaseUITypeEditor and ColorEditor add nothing to UITypeEditor's behaviour.
 */
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.ComponentModel;
using System;
using System.Drawing.Design;
using System.Security.Permissions;


namespace DRARORO
{
    public class EnumSelectionControl : ListBox
    {
        /// <summary>
        /// This may be null. In that case a mouse release only runs the ListBox's own handling and
        /// nothing here closes the drop-down.
        /// </summary>
        private IWindowsFormsEditorService Service;
        public EnumSelectionControl(IWindowsFormsEditorService service)
        {
            Service = service;
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Close the drop-down list after selection.
            if (Service != null)
                Service.CloseDropDown();
        }
    }

    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public class TypeEditorDropDownList : UITypeEditor
    {
        /// <summary>
        /// If the value doesn't implement IDropDownListElement, or no editor service is available,
        /// the value comes back unchanged and no list is shown.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, Object value)
        {
            // Access the Property Browser's UI display service.
            IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

            if (editorService != null)
            {
                IDropDownListElement itemSource = value as IDropDownListElement;
                if (itemSource != null)
                {

                    // Set up the drop-down list box (ListBox).
                    object[] items = itemSource.GetDropDownListItems();
                    EnumSelectionControl valueList = new EnumSelectionControl(editorService);
                    valueList.Items.AddRange(items);

                    // Drop down the control so the user can select a value.
                    editorService.DropDownControl(valueList);

                    // DropDownControl returns once the drop-down closes. No selection (index -1)
                    // keeps the old value.
                    if (valueList.SelectedIndex == -1)
                    {
                        return value;
                    }

                    // Store the selected value.
                    itemSource.SetSelectedIndex(valueList.SelectedIndex);
                    // The same object is returned, now changed in place, rather than a new value.
                    return itemSource;
                }
            }
            return value;
        }

        // Indicate that the application should display a drop-down list.
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }
    }

    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public class BaseUITypeEditor : UITypeEditor
    {
        public BaseUITypeEditor()
        { }

    }

    public class ColorEditor : BaseUITypeEditor
    {
        public ColorEditor()
        { }
    }
}
