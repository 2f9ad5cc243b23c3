/*
 * Shows a value editor row that can fold its child editors away, toggled by clicking the small
 * expanded/collapsed image. Each instance builds an id from the owning object's type name, the
 * property name and an optional index. Ids of expanded rows go into a static list shared by every
 * instance, so a later container for the same property starts expanded again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace DRARORO
{
	public partial class ExpandableValueEditorContainer : ValueEditorContainer
	{
		private bool mExpanded;
		public bool Expanded
		{
			get
			{
				return mExpanded;
			}
			// Keeps the shared list free of duplicates and swaps the icon before notifying, so
			// ExpandedChanged already sees the new state.
			set
			{
				mExpanded = value;

				if (mExpanded)
				{
					if (!mExpandedProperties.Contains(mPropertyId))
						mExpandedProperties.Add(mPropertyId);
				}
				else
				{
					if (mExpandedProperties.Contains(mPropertyId))
						mExpandedProperties.Remove(mPropertyId);
				}
				pictureBoxExpanded.Image = mExpanded ? Properties.Resources.Expanded : Properties.Resources.Collapsed;
				ExpandedChanged();
			}
		}

		protected override int NamePanelIndent
		{
			get
			{
				return 8;
			}
		}

		public static List<string> ExpandedProperties { get { return mExpandedProperties; } set { mExpandedProperties = value; } }
		private static List<string> mExpandedProperties = new List<string>();

		private string mPropertyId = "";
		public ExpandableValueEditorContainer()
		{
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
			InitializeComponent();
		}

		protected override void CreateEditors(PropertyAttributes attribs, object owningObject, PropertyInfo propertyInfo, int index)
		{
			// This container has no value editor of its own and only hosts child editors, which
			// start expanded by default.
			mValueEditor = null;
			SetInitialExpandedState(true, owningObject, propertyInfo, index);
		}

		protected void SetInitialExpandedState(bool defaultValue, object owningObject, PropertyInfo propertyInfo, int index)
		{
			if (propertyInfo == null)
			{
				Expanded = true;
				return;
			}
			// For owning type Foo, property Items and index 2 the id is Foo_Items_2; a negative
			// index leaves it as Foo_Items.
			mPropertyId = owningObject.GetType().Name + "_" + propertyInfo.Name;
			if (index >= 0)
				mPropertyId += "_" + index;

			bool isExpanded = defaultValue;
			if (mExpandedProperties.Contains(mPropertyId))
				isExpanded = true;
			Expanded = isExpanded;
		}

		private void pictureBoxExpanded_Click(object sender, EventArgs e)
		{
			Expanded = !Expanded;
		}

		/// <summary>
		/// Children stay hidden while this container itself is hidden, even when it is expanded.
		/// </summary>
		protected virtual void ExpandedChanged()
		{
			bool visible = Visible && Expanded;
			foreach (ValueEditorContainer child in mChildren)
				child.SetVisible(visible);
		}
	}
}
