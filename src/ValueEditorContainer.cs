/*
 * Builds a tree of property-editing rows for an object by reflection and keeps that tree in step
 * with the object. Create makes an expandable root row, then CreateEditorForProperty walks the
 * public properties in sort order and picks a row kind for each: list, colour, vector, nested
 * serializable object, flags enum or basic. Each new row calls Initialize, which links it to its
 * parent, inherits the parent's visibility and EditorAdded handlers, and builds a single value
 * editor chosen by GetEditorType. Edits travel upward through ValueChanged, which marks and tints
 * the row and runs the change callback at every level. UpdateValuesFromForm and
 * UpdateFormFromValues walk the whole tree in either direction, and RemoveChild renumbers the
 * list-element rows that follow a removed one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Collections;

namespace DRARORO
{
    /// <summary>
    /// One row of the tree: a name panel on the left, an editor panel on the right, and links to
    /// its parent and child rows.
    /// </summary>
    public class ValueEditorContainer : UserControl
    {
        private System.ComponentModel.IContainer components = null;

        public object OwningObject { get { return mOwningObject; } }

        /// <summary>
        /// Handlers of this type get the newly finished row inside EditorAddedEventArgs at the end
        /// of Initialize.
        /// </summary>
        public delegate void editorAdded(object sender, EditorAddedEventArgs e);
        private event editorAdded mEditorAdded;

        /// <summary>
        /// -1 for an ordinary property and the element position for a list element; many methods
        /// test &gt;= 0 to tell list-element rows apart.
        /// </summary>
        protected int PropertyIndex { get { return mPropertyIndex; } } // index into list if this is element of a particular list element

        /// <summary>
        /// Keeps the row's index and its value editor's index in step, so that after a removal the
        /// editor reads the element that has shifted into this position.
        /// </summary>
        protected virtual void SetPropertyIndex(int index)
        {
            mPropertyIndex = index;
            if (mValueEditor != null)
                mValueEditor.SetPropertyIndex(index);
        }

        /// <summary>
        /// Adding or removing a handler here also applies it to every existing child, recursively;
        /// children created later get a copy of the delegate in Initialize instead.
        /// </summary>
        public event editorAdded EditorAdded
        {
            add
            {
                mEditorAdded += value;
                foreach (ValueEditorContainer container in mChildren)
                    container.EditorAdded += value;
            }
            remove
            {
                mEditorAdded -= value;
                foreach (ValueEditorContainer container in mChildren)
                    container.EditorAdded -= value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelEditor = new System.Windows.Forms.Panel();
            this.panelName = new System.Windows.Forms.Panel();
            this.labelName = new System.Windows.Forms.Label();
            this.pictureBoxRemoveListItem = new System.Windows.Forms.PictureBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.panelName.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRemoveListItem)).BeginInit();
            this.SuspendLayout();
            // 
            // panelEditor
            // 
            this.panelEditor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panelEditor.Location = new System.Drawing.Point(324, 0);
            this.panelEditor.Margin = new System.Windows.Forms.Padding(0);
            this.panelEditor.Name = "panelEditor";
            this.panelEditor.Size = new System.Drawing.Size(250, 30);
            this.panelEditor.TabIndex = 0;
            // 
            // panelName
            // 
            this.panelName.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panelName.Controls.Add(this.labelName);
            this.panelName.Controls.Add(this.pictureBoxRemoveListItem);
            this.panelName.Location = new System.Drawing.Point(0, 0);
            this.panelName.Margin = new System.Windows.Forms.Padding(0);
            this.panelName.Name = "panelName";
            this.panelName.Size = new System.Drawing.Size(324, 30);
            this.panelName.TabIndex = 2;
            // 
            // labelName
            // 
            this.labelName.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelName.AutoEllipsis = true;
            this.labelName.Location = new System.Drawing.Point(15, 0);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(281, 30);
            this.labelName.TabIndex = 2;
            this.labelName.Text = "Property Name";
            // 
            // pictureBoxRemoveListItem
            // 
            this.pictureBoxRemoveListItem.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBoxRemoveListItem.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxRemoveListItem.Image = ((System.Drawing.Image)(global::DRARORO.Properties.Resources.Trash));
            this.pictureBoxRemoveListItem.Location = new System.Drawing.Point(302, 2);
            this.pictureBoxRemoveListItem.Name = "pictureBoxRemoveListItem";
            this.pictureBoxRemoveListItem.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxRemoveListItem.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxRemoveListItem.TabIndex = 5;
            this.pictureBoxRemoveListItem.TabStop = false;
            this.toolTip.SetToolTip(this.pictureBoxRemoveListItem, "Delete this item from the list.");
            this.pictureBoxRemoveListItem.Click += new System.EventHandler(this.pictureBoxRemoveListItem_Click);
            // 
            // ValueEditorContainer
            // 
            this.Controls.Add(this.panelName);
            this.Controls.Add(this.panelEditor);
            this.Name = "ValueEditorContainer";
            this.Size = new System.Drawing.Size(575, 30);
            this.panelName.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRemoveListItem)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        protected Panel panelEditor;
        protected ToolTip toolTip;
        protected Panel panelName;
        protected Label labelName;
        protected PictureBox pictureBoxRemoveListItem;

        /// <summary>
        /// Kept in creation order; for a list row, a child's position in this list matches its
        /// PropertyIndex, and RemoveChild relies on that.
        /// </summary>
        protected List<ValueEditorContainer> mChildren = new List<ValueEditorContainer>(); //the child property editors
        /// <summary>
        /// Null until CreateEditors runs inside Initialize; subclasses that override CreateEditors
        /// may leave it null.
        /// </summary>
        protected ValueEditor mValueEditor; // single editor in this container, could hold a list of editors
        protected ValueEditorContainer mParent;


        /// <summary>
        /// Null on the root row built by Create.
        /// </summary>
        protected PropertyInfo mPropertyInfo; //property assigned this editor
        protected object mOwningObject; // This class that owns mPropertyInfo

        /// <summary>
        /// Supplies the display name, description, browsability and editor settings read throughout
        /// this class.
        /// </summary>
        protected PropertyAttributes mAttribs; // Property container properties

        private int mPropertyIndex = -1; // index into array if this is a child of a list
        public delegate void ChangeCallback();
        protected ChangeCallback mChangeCallback;  // Call back function when value is changed

        /// <summary>
        /// Base colour kept apart from the colour actually painted, so the change tint can be
        /// applied and later removed without losing the original.
        /// </summary>
        private Color mBackColor = Color.White;

        /// <summary>
        /// The setter never reaches base.BackColor; it stores the value and repaints the name and
        /// editor panels through UpdateBackColor.
        /// </summary>
        public override Color BackColor
        {
            get { return base.BackColor; }
            set
            {
                mBackColor = value;
                UpdateBackColor();
            }
        }

        /// <summary>
        /// Protected, so rows are built only through Create and the factory methods, which always
        /// follow construction with Initialize.
        /// </summary>
        protected ValueEditorContainer()
        {
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            InitializeComponent();
        }

        /// <summary>
        /// Out-of-range indexes are ignored. Example: with element rows 0 to 3, removing 1 detaches
        /// that row and its subtree, then the rows formerly at 2 and 3 become 1 and 2, and their
        /// labels are rebuilt with the new index and their element's runtime type.
        /// </summary>
        protected void RemoveChild(int index)
        {
            if (0 <= index && index < mChildren.Count)
            {
                ValueEditorContainer child = mChildren[index];
                mChildren.RemoveAt(index);
                child.RemoveAllChildren();

                // The row is removed from whichever control hosts it, which need not be this
                // container.
                if (child.Parent != null)
                    child.Parent.Controls.Remove(child);
                child.Dispose();

                for (int i = index; i < mChildren.Count; i++)
                {
                    // Only list-element rows are renumbered; rows for ordinary properties keep -1.
                    if (mChildren[i].PropertyIndex >= 0)
                    {
                        mChildren[i].SetPropertyIndex(i);

                        string innerType = "";
                        Type colType = GetCollectionType(mChildren[i].mPropertyInfo, mChildren[i].mOwningObject, mChildren[i].mPropertyIndex);
                        if (colType != null)
                            innerType = colType.Name;
                        mChildren[i].UpdateDisplayName(innerType);
                    }
                }
            }
        }

        /// <summary>
        /// Example: display name "Items", index 2 and type "Foo" give "Items[2] (Foo)"; a non-list
        /// row with no type gives just the display name.
        /// </summary>
        private void UpdateDisplayName(string objectType = "")
        {
            string typeSuffix = "";
            if (objectType != "")
                typeSuffix = " (" + objectType + ")";

            labelName.Text = mAttribs.DisplayName + (PropertyIndex >= 0 ? "[" + PropertyIndex + "]" : "") + typeSuffix;
        }

        /// <summary>
        /// Depth-first: each child's subtree is emptied and detached before the child itself is
        /// detached, and the list is cleared afterwards.
        /// </summary>
        private void RemoveAllChildren()
        {
            foreach (ValueEditorContainer child in mChildren)
            {
                child.RemoveAllChildren();
                if (child.Parent != null)
                    child.Parent.Controls.Remove(child);
                child.Dispose();
            }
            mChildren.Clear();
        }

        /// <summary>
        /// The first matching rule wins, so the attribute checks (file filter, drop-down, range)
        /// take priority over type checks; a ranged enum therefore gets a slider. Generic integer
        /// vectors get a closed editor type with the same type argument.
        /// </summary>
        private static Type GetEditorType(PropertyAttributes attribs, object obj, PropertyInfo pi, int index = -1)
        {
            // Example: a List<HPColor> property yields HPColor at index 3 but List<HPColor> itself
            // at index -1.
            Type type = index < 0 || !pi.PropertyType.IsGenericType ? pi.PropertyType : pi.PropertyType.GetGenericArguments()[0];

            // Reads the property value on every call; a null value is not an IList and falls
            // through to the remaining rules.
            if (pi.GetValue(obj, null) is IList && index < 0)
                return typeof(ListValueEditor);

            if (attribs.FileFilter != null)
                return typeof(FileNameValueEditor);

            if (attribs.DropDownListFunctionName != null)
                return typeof(DropDownListEditor);

            if (attribs.HasRange)
                return typeof(SliderValueEditor);

            if (type.IsEnum)
                return typeof(EnumValueEditor);

            if (type == typeof(HPVector2))
                return typeof(HPVector2ValueEditor);

            if (type == typeof(HPVector3))
                return typeof(HPVector3ValueEditor);

            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(HPVector2Int<>).GetGenericTypeDefinition())
                return typeof(HPVector2IntValueEditor<>).MakeGenericType(new Type[] { type.GetGenericArguments()[0] });

            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(HPVector3Int<>).GetGenericTypeDefinition())
                return typeof(HPVector3IntValueEditor<>).MakeGenericType(new Type[] { type.GetGenericArguments()[0] });

            if (type == typeof(HPColor))
                return typeof(HPColorValueEditor);

            if (type == typeof(bool))
                return typeof(CheckboxValueEditor);

            return typeof(SimpleValueEditor);
        }

        /// <summary>
        /// Applies the same flag to the whole subtree without consulting any Expanded state.
        /// </summary>
        public void SetVisible(bool visible)
        {
            this.Visible = visible;
            foreach (ValueEditorContainer editor in mChildren)
            {
                editor.SetVisible(visible);
            }
        }

        /// <summary>
        /// Only acts on list-element rows whose parent is a list container, handing it this row's
        /// own index.
        /// </summary>
        private void pictureBoxRemoveListItem_Click(object sender, EventArgs e)
        {
            ListValueEditorContainer list = mParent as ListValueEditorContainer;
            if (list != null)
                list.RemoveItem(PropertyIndex);
        }

        /// <summary>
        /// Sets Visible to the opposite value and back, leaving it unchanged overall, then repeats
        /// this on each ancestor up to the root.
        /// </summary>
        protected void PropogateVisiblityEvent()
        {
            this.Visible = !this.Visible;
            this.Visible = !this.Visible;

            if (mParent != null)
                mParent.PropogateVisiblityEvent();
        }

        /// <summary>
        /// Only leaf rows with a pending change are tinted; rows with children always keep the base
        /// colour. The tint passes 0, 0.3, the base colour's brightness and 255 to GetRGBFromHSV.
        /// </summary>
        private void UpdateBackColor()
        {
            Color color = mBackColor;
            if (mValueHasChanged && mChildren.Count == 0)
            {
                float brightness = color.GetBrightness();
                color = StaticMethods.GetRGBFromHSV(0f, 0.3f, brightness, 255);
            }
            if (panelName != null)
                panelName.BackColor = color;
            
            if (mValueEditor != null)
                mValueEditor.BackColor = color;
        }

        /// <summary>
        /// Runs at every level on the way to the root, so when all rows share one callback, as
        /// Create arranges, a change two levels below the root runs that callback three times.
        /// </summary>
        public void ValueChanged()
        {
            if (mChangeCallback != null)
                mChangeCallback();

            mValueHasChanged = true;
            UpdateBackColor();
            if (mParent != null)
                mParent.ValueChanged();
        }

        /// <summary>
        /// Two rows are equal when they edit the same property of the same owner reference at the
        /// same index, whatever control instances they are.
        /// </summary>
        public override bool Equals(object obj)
        {
            ValueEditorContainer other = obj as ValueEditorContainer;
            if (other == null)
                return base.Equals(obj);
            return mPropertyInfo == other.mPropertyInfo && mOwningObject == other.mOwningObject && PropertyIndex == other.PropertyIndex;
        }

        /// <summary>
        /// XORs the same three parts that Equals compares, so equal rows hash alike; a null
        /// PropertyInfo on the root contributes 0.
        /// </summary>
        public override int GetHashCode()
        {
            return PropertyIndex.GetHashCode() ^ mOwningObject.GetHashCode() ^ (mPropertyInfo == null ? 0 : mPropertyInfo.GetHashCode());
        }

        /// <summary>
        /// Pre-order list of this row followed by all descendants.
        /// </summary>
        public List<ValueEditorContainer> Editors
        {
            get
            {
                List<ValueEditorContainer> editors = new List<ValueEditorContainer>();
                GetEditors(ref editors);
                return editors;
            }
        }

        /// <summary>
        /// Appends to the caller's list instead of building a new one, so a single list collects
        /// the whole subtree.
        /// </summary>
        public void GetEditors(ref List<ValueEditorContainer> editors)
        {
            editors.Add(this);
            foreach (ValueEditorContainer editor in mChildren)
            {
                editor.GetEditors(ref editors);
            }
        }

        /// <summary>
        /// The controls a caller can attach this row's Description tooltip to; the editor is
        /// included only once it exists.
        /// </summary>
        public List<Control> ToolTipControls
        {
            get
            {
                List<Control> controls = new List<Control>();
                controls.Add(panelName);
                controls.Add(labelName);

                if (mValueEditor != null)
                    controls.Add(mValueEditor);

                return controls;
            }
        }

        public string Description { get { return mAttribs.Description; } }

        public string Title
        {
            get { return labelName.Text; }
            set { labelName.Text = value; }
        }

        /// <summary>
        /// Writes form values into the object. Invoke marshals the write to the UI thread and
        /// blocks until it finishes. For a list-element row, each child is re-pointed at the
        /// element currently at this index before recursing, so it writes into that element.
        /// </summary>
        public void UpdateValuesFromForm()
        {
            if (mValueEditor != null)
            {
                if (this.InvokeRequired)
                    this.Invoke(new MethodInvoker(mValueEditor.UpdateValueFromForm));
                else
                    mValueEditor.UpdateValueFromForm();
            }

            foreach (ValueEditorContainer editor in mChildren)
            {
                if (PropertyIndex >= 0)
                {
                    // Re-read on every child iteration, so an element replaced in the list is
                    // picked up.
                    IList collection = mPropertyInfo.GetValue(mOwningObject, null) as IList;
                    if (collection != null && collection.Count > PropertyIndex)
                        editor.mOwningObject = collection[PropertyIndex];
                }

                editor.UpdateValuesFromForm();
            }
        }

        /// <summary>
        /// Opposite direction to UpdateValuesFromForm, with the same thread rule but no re-pointing
        /// of children.
        /// </summary>
        public void UpdateFormFromValues()
        {
            if (mValueEditor != null)
            {
                if (this.InvokeRequired)
                    this.Invoke(new MethodInvoker(mValueEditor.UpdateFormFromValue));
                else
                    mValueEditor.UpdateFormFromValue();
            }

            foreach (ValueEditorContainer editor in mChildren)
            {
                editor.UpdateFormFromValues();
            }
        }

        /// <summary>
        /// Zero here; a subclass that overrides it shifts the name panels of all its descendants.
        /// </summary>
        protected virtual int NamePanelIndent
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Sums the indents of every ancestor; e.g. a parent and grandparent with indent 15 each
        /// give 30, and the root gives 0.
        /// </summary>
        private int GetNamePanelLeft()
        {
            if (mParent == null)
                return 0;

            return mParent.GetNamePanelLeft() + mParent.NamePanelIndent;
        }

        /// <summary>
        /// The root uses attributes read from the object itself, with a null PropertyInfo and index
        /// -1. Returned editors are ignored because Initialize has already attached each one to its
        /// parent.
        /// </summary>
        public static ValueEditorContainer Create(object owningObject, ValueEditorContainer.ChangeCallback changeCallback)
        {
            PropertyAttributes attribs = new PropertyAttributes(owningObject);
            ExpandableValueEditorContainer container = new ExpandableValueEditorContainer();
            container.Initialize(attribs, null, owningObject, null, -1, changeCallback);

            List<PropertyInfo> properties = GetSortedProperties(owningObject.GetType());

            foreach (PropertyInfo propertyInfo in properties)
                container.CreateEditorForProperty(owningObject, propertyInfo, -1, changeCallback);

            return container;
        }

        /// <summary>
        /// For a list element (index &gt;= 0), the element type comes from the generic argument.
        /// Returns null when the chosen factory finds the property not browsable, and nothing is
        /// added in that case.
        /// </summary>
        protected ValueEditorContainer CreateEditorForProperty(object owningObject, PropertyInfo propertyInfo, int index, ValueEditorContainer.ChangeCallback changeCallback)
        {
            Type type = index < 0 || !propertyInfo.PropertyType.IsGenericType ? propertyInfo.PropertyType : propertyInfo.PropertyType.GetGenericArguments()[0];

            if (propertyInfo.GetValue(owningObject, null) is IList && index < 0)
                return CreateListEditor(owningObject, propertyInfo, index, changeCallback);

            if (type == typeof(HPColor))
                return CreateColorEditor(owningObject, propertyInfo, index, changeCallback);

            if (type == typeof(HPVector3) || type == typeof(HPVector2))
                return CreateBasicEditor(owningObject, propertyInfo, index, changeCallback);

            if ( type.IsGenericType &&
                (type.GetGenericTypeDefinition() == typeof(HPVector2Int<>).GetGenericTypeDefinition() ||
                 type.GetGenericTypeDefinition() == typeof(HPVector3Int<>).GetGenericTypeDefinition()))
                return CreateBasicEditor(owningObject, propertyInfo, index, changeCallback);

            // Nested serializable objects get their own expandable subtree of property rows.
            if (type.IsSubclassOf(typeof(HPSerializable)))
                return CreateExpandableEditor(owningObject, propertyInfo, index, changeCallback);

            if (type.IsEnum)
            {
                // Attributes are read here only to check EditAsFlags; non-flag enums fall through
                // to a basic row.
                PropertyAttributes attribs = new PropertyAttributes(propertyInfo != null ? propertyInfo : owningObject);

                if (attribs.EditAsFlags)
                    return CreateFlagsEditor(owningObject, propertyInfo, index, changeCallback);
            }

            return CreateBasicEditor(owningObject, propertyInfo, index, changeCallback);
        }

        private ValueEditorContainer CreateBasicEditor(object owningObject, PropertyInfo propertyInfo, int index, ValueEditorContainer.ChangeCallback changeCallback)
        {
            PropertyAttributes attribs = new PropertyAttributes(propertyInfo);
            if (!attribs.IsBrowsable)
                return null;

            ValueEditorContainer editor = new ValueEditorContainer();
            editor.Initialize(attribs, this, owningObject, propertyInfo, index, changeCallback);
            return editor;
        }

        private ValueEditorContainer CreateColorEditor(object owningObject, PropertyInfo propertyInfo, int index, ValueEditorContainer.ChangeCallback changeCallback)
        {
            PropertyAttributes attribs = new PropertyAttributes(propertyInfo);
            if (!attribs.IsBrowsable)
                return null;

            HPColorValueEditorContainer editor = new HPColorValueEditorContainer();
            editor.Initialize(attribs, this, owningObject, propertyInfo, index, changeCallback);
            return editor;
        }

        /// <summary>
        /// For a list element, descends into that element; its properties are then built with index
        /// -1 against the element object itself.
        /// </summary>
        private ValueEditorContainer CreateExpandableEditor(object owningObject, PropertyInfo propertyInfo, int index, ValueEditorContainer.ChangeCallback changeCallback)
        {
            PropertyAttributes attribs = new PropertyAttributes(propertyInfo != null ? propertyInfo : owningObject);
            if (!attribs.IsBrowsable)
                return null;

            ExpandableValueEditorContainer editor = new ExpandableValueEditorContainer();
            editor.Initialize(attribs, this, owningObject, propertyInfo, index, changeCallback);

            // Read after Initialize, so the row already exists even if this value is unusable.
            object child = propertyInfo.GetValue(owningObject, null);
            if (index >= 0)
                child = ((IList)child)[index];

            if (child != null)
            {
                List<PropertyInfo> properties = GetSortedProperties(child.GetType());

                foreach (PropertyInfo pi in properties)
                    editor.CreateEditorForProperty(child, pi, -1, changeCallback);
            }

            return editor;
        }

        /// <summary>
        /// Creates one child row per element present at this moment, each with its index; an empty
        /// list yields a row with no children. Calling CreateEditorForProperty on the new list row
        /// makes it the children's parent.
        /// </summary>
        private ValueEditorContainer CreateListEditor(object owningObject, PropertyInfo propertyInfo, int index, ValueEditorContainer.ChangeCallback changeCallback)
        {
            PropertyAttributes attribs = new PropertyAttributes(propertyInfo != null ? propertyInfo : owningObject);
            if (!attribs.IsBrowsable)
                return null;

            ListValueEditorContainer editor = new ListValueEditorContainer();
            editor.Initialize(attribs, this, owningObject, propertyInfo, index, changeCallback);

            IList collection = propertyInfo.GetValue(owningObject, null) as IList;
            for (int i = 0; i < collection.Count; i++)
                editor.CreateEditorForProperty(owningObject, propertyInfo, i, changeCallback);

            return editor;
        }

        private ValueEditorContainer CreateFlagsEditor(object owningObject, PropertyInfo propertyInfo, int index, ValueEditorContainer.ChangeCallback changeCallback)
        {
            PropertyAttributes attribs = new PropertyAttributes(propertyInfo != null ? propertyInfo : owningObject);
            if (!attribs.IsBrowsable)
                return null;

            FlagsValueEditorContainer editor = new FlagsValueEditorContainer();
            editor.Initialize(attribs, this, owningObject, propertyInfo, index, changeCallback);

            return editor;
        }

        /// <summary>
        /// Order matters: the parent link comes first because visibility, the EditorAdded copy and
        /// GetNamePanelLeft depend on it; the fields must be set before CreateEditors, which reads
        /// them; EditorAdded fires last, once the row is complete.
        /// </summary>
        protected void Initialize(PropertyAttributes attribs, ValueEditorContainer parent, object owningObject, PropertyInfo propertyInfo, int index, ValueEditorContainer.ChangeCallback changeCallback)
        {
            mBackColor = base.BackColor;
            mParent = parent;
            if (mParent != null)
            {
                mParent.mChildren.Add(this);
                // A row under a collapsed or hidden expandable parent starts hidden.
                if (mParent is ExpandableValueEditorContainer)
                    this.Visible = ((ExpandableValueEditorContainer)mParent).Expanded && mParent.Visible;
                else
                    this.Visible = mParent.Visible;

                // Copies the parent's handler list as it stands now; later subscriptions reach
                // this row through the EditorAdded accessor, which walks mChildren.
                mEditorAdded = mParent.mEditorAdded;
            }

            mPropertyInfo = propertyInfo; // could be null
            mOwningObject = owningObject;

            mPropertyIndex = index;
            mChangeCallback = changeCallback;
            mAttribs = attribs;

            CreateEditors(mAttribs, mOwningObject, mPropertyInfo, PropertyIndex);

            // The name panel shrinks by the shift so its right edge stays put; e.g. x = 30 turns
            // width 324 into 294 at Left 30.
            int x = GetNamePanelLeft();
            if (x >= 0)
            {
                panelName.Width = panelName.Width - x;
                panelName.Left = x;
            }

            string innerType = "";
            Type colType = GetCollectionType(propertyInfo, owningObject, index);
            if (colType != null)
                innerType = colType.Name;

            // The root is named Container_Root.
            this.Name = "Container_" + (mPropertyInfo == null ? "Root" : mPropertyInfo.Name);
            UpdateDisplayName(innerType);

            // The trash icon is shown and clickable only on list-element rows.
            pictureBoxRemoveListItem.Visible = PropertyIndex >= 0;
            pictureBoxRemoveListItem.Enabled = PropertyIndex >= 0;

            // Row height follows the value editor; without one it ends at the label's bottom.
            this.Height = mValueEditor != null ? mValueEditor.Height : labelName.Bottom;
            if (mEditorAdded != null)
                mEditorAdded(this, new EditorAddedEventArgs(this));
        }

        /// <summary>
        /// Returns the runtime type of the element at the index, which may differ from the declared
        /// element type; null for non-element rows.
        /// </summary>
        protected Type GetCollectionType(PropertyInfo propertyInfo, object owningObject, int index)
        {
            if (propertyInfo != null && index != -1)
            {
                IList collection = propertyInfo.GetValue(owningObject, null) as IList;
                if (collection != null)
                {
                    object value = collection[index];
                    return value != null ? value.GetType() : null;
                }
            }

            return null;
        }

        /// <summary>
        /// Virtual so subclasses can build different editors. The editor type needs a public
        /// parameterless constructor for Activator.CreateInstance to work.
        /// </summary>
        protected virtual void CreateEditors(PropertyAttributes attribs, object owningObject, PropertyInfo propertyInfo, int index)
        {
            Type editorType = GetEditorType(attribs, owningObject, propertyInfo, index);
            mValueEditor = (ValueEditor)Activator.CreateInstance(editorType);
            // initialize the property info on creation, before editor control is even visible
            mValueEditor.Initialize(mPropertyInfo, mOwningObject, PropertyIndex);
            mValueEditor.Container = this;
            panelEditor.Controls.Add(mValueEditor);

            if (mValueEditor is SliderValueEditor)
            {
                (mValueEditor as SliderValueEditor).NumDigits = attribs.NumDigits;
                (mValueEditor as SliderValueEditor).MinValue = attribs.MinValue;
                (mValueEditor as SliderValueEditor).MaxValue = attribs.MaxValue;
                // The editor's Initialize already refreshed the form before the digit count and
                // range were assigned, so it is refreshed again with them.
                mValueEditor.UpdateFormFromValue();
            }
            else if (mValueEditor is FileNameValueEditor)
            {
                (mValueEditor as FileNameValueEditor).FileFilter = attribs.FileFilter;
            }
            else if (mValueEditor is DropDownListEditor)
            {
                (mValueEditor as DropDownListEditor).FunctionName = attribs.DropDownListFunctionName;
                (mValueEditor as DropDownListEditor).ClassName = attribs.DropDownListClassName;
                (mValueEditor as DropDownListEditor).DropDownEditableField = attribs.DropDownEditableField;
            }
        }

        // Sort properties by the Order assigned via the PropertySortOrder attribute.
        // So this method will return a simple .NET 2.0 List sorted ascending in by the attribute Order values
        private static List<PropertyInfo> GetSortedProperties(Type type)
        {
            // Properties without the attribute get -1 and sort before any explicit Order of 0 or
            // more; List.Sort is not stable, so properties with equal orders may appear in any
            // order.
            List<PropertyInfo> results = new List<PropertyInfo>();
            results.AddRange(type.GetProperties(BindingFlags.Public | BindingFlags.Instance));
            results.Sort(CompareSortOrder);
            return results;
        }

        private static int CompareSortOrder(PropertyInfo a, PropertyInfo b)
        {
            return GetSortOrder(a).CompareTo(GetSortOrder(b));
        }

        // get the sort order for a given property using custom attributes
        private static int GetSortOrder(PropertyInfo pi)
        {
            // false leaves out attributes inherited from base-class declarations of the property;
            // the first PropertySortOrder found wins.
            object[] attribs = pi.GetCustomAttributes(false);
            foreach (object attrib in attribs)
            {
                if (attrib is PropertySortOrderAttribute)
                    return (attrib as PropertySortOrderAttribute).Order;
            }
            return -1;
        }

        /// <summary>
        /// Set by ValueChanged and cleared by ClearChangeIndicators; drives the tint in
        /// UpdateBackColor.
        /// </summary>
        private bool mValueHasChanged = false;
        /// <summary>
        /// Resets the whole subtree, so calling it on the root clears every tint.
        /// </summary>
        public void ClearChangeIndicators()
        {
            mValueHasChanged = false;
            UpdateBackColor();
            foreach (ValueEditorContainer child in mChildren)
                child.ClearChangeIndicators();
        }
    }
}
