using AutoMapper;
using DevExpress.Data;
using DevExpress.XtraEditors.Repository;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Windows.Forms;
using Keystroke.SQLFunctions;
using Act.Framework;
using Act.Shared;
using Act.Shared.Collections;
using Act.Framework.Companies;
using Act.Framework.Contacts;
using DevExpress.XtraEditors;
using Act.Framework.Groups;
using Act.Framework.MutableEntities;
using Act.Framework.Opportunities;
using System.Linq;

namespace EVLEVAN.DataBoss.Forms
{
	public partial class MergeCriteria : XtraForm
	{
		private void UpdateMergeData()
		{
			// Builds a new MergeData on every call, replacing any earlier one. Fields and match
			// types are copied as display text, so match types arrive as the strings "Equals" or
			// "Contains".
			mergeData = new MergeData
			{
				Alias1 = comboMatch1.Text,
				Alias2 = comboMatch2.Text,
				Alias3 = comboMatch3.Text,
				MergeType1 = comboMatchType1.Text,
				MergeType2 = comboMatchType2.Text,
				MergeType3 = comboMatchType3.Text,
			};
			// Index 1 is the "Match on field(s):" item and index 0 is "Insert following new
			// records:". With no item selected the index is -1, which also gives an insert-only
			// result.
			mergeData.IsMerge = radioGroup1.SelectedIndex == 1;

			// An empty Text means no field was picked in that row. With all three empty there is
			// nothing to match on, so merging is turned off even when the user chose "Match on
			// field(s):". This check must run after IsMerge is set from the radio group, or that
			// assignment would overwrite it.
			if (mergeData.Alias1 == "" && mergeData.Alias2 == "" && mergeData.Alias3 == "")
				mergeData.IsMerge = false;
		}

		private void comboMatch1_SelectedIndexChanged(object sender, EventArgs e)
		{
			// SelectedIndex is -1 when no field is chosen in the first row. Rows two and three are
			// then locked, so a later criterion cannot be edited while the first is empty.
			if (comboMatch1.SelectedIndex == -1)
			{
				comboMatch2.Enabled = false;
				comboMatchType2.Enabled = false;
				comboMatch3.Enabled = false;
				comboMatchType3.Enabled = false;
				return;
			}

			// Choosing a first field unlocks the second row, and the third only while the second
			// has a field, as comboMatch2's own handler does.
			comboMatch2.Enabled = true;
			comboMatchType2.Enabled = true;
			comboMatch3.Enabled = comboMatch2.SelectedIndex != -1;
			comboMatchType3.Enabled = comboMatch2.SelectedIndex != -1;
		}

		private void comboMatch2_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Clearing the second field locks the third row, so criteria fill in order: row 1,
			// then row 2, then row 3.
			if (comboMatch2.SelectedIndex == -1)
			{
				comboMatch3.Enabled = false;
				comboMatchType3.Enabled = false;
				return;
			}

			comboMatch3.Enabled = true;

			comboMatchType3.Enabled = true;
		}

		private void comboMatch3_SelectedIndexChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// The components container holds the look-and-feel component created in
		/// InitializeComponent. Disposing it only when disposing is true keeps finalizer runs from
		/// touching managed objects.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MergeCriteria));
			this.defaultLookAndFeel = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
			this.radioGroup1 = new DevExpress.XtraEditors.RadioGroup();
			this.label1 = new System.Windows.Forms.Label();
			this.comboMatch1 = new DevExpress.XtraEditors.ComboBoxEdit();
			this.comboMatch2 = new DevExpress.XtraEditors.ComboBoxEdit();
			this.comboMatch3 = new DevExpress.XtraEditors.ComboBoxEdit();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.comboMatchType1 = new DevExpress.XtraEditors.ComboBoxEdit();
			this.comboMatchType2 = new DevExpress.XtraEditors.ComboBoxEdit();
			this.comboMatchType3 = new DevExpress.XtraEditors.ComboBoxEdit();
			this.label5 = new System.Windows.Forms.Label();
			this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
			this.buttonOK = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.radioGroup1.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboMatch1.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboMatch2.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboMatch3.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboMatchType1.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboMatchType2.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboMatchType3.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// defaultLookAndFeel
			// 
			this.defaultLookAndFeel.LookAndFeel.SkinName = "Office 2013";
			// 
			// radioGroup1
			// 
			this.radioGroup1.Location = new System.Drawing.Point(37, 94);
			this.radioGroup1.Name = "radioGroup1";
			this.radioGroup1.Properties.AllowFocused = false;
			this.radioGroup1.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.radioGroup1.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Insert following new records:"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Match on field(s):")});
			this.radioGroup1.Size = new System.Drawing.Size(313, 34);
			this.radioGroup1.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(34, 39);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(292, 52);
			this.label1.TabIndex = 1;
			this.label1.Text = "Select the matching criteria in the lists below. Note that the merge fields will " +
    "also be populated from these lists.";
			// 
			// comboMatch1
			// 
			this.comboMatch1.Location = new System.Drawing.Point(37, 178);
			this.comboMatch1.Name = "comboMatch1";
			this.comboMatch1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboMatch1.Size = new System.Drawing.Size(203, 20);
			this.comboMatch1.TabIndex = 2;
			this.comboMatch1.SelectedIndexChanged += new System.EventHandler(this.comboMatch1_SelectedIndexChanged);
			// 
			// comboMatch2
			// 
			this.comboMatch2.Location = new System.Drawing.Point(37, 235);
			this.comboMatch2.Name = "comboMatch2";
			this.comboMatch2.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboMatch2.Size = new System.Drawing.Size(203, 20);
			this.comboMatch2.TabIndex = 3;
			this.comboMatch2.SelectedIndexChanged += new System.EventHandler(this.comboMatch2_SelectedIndexChanged);
			// 
			// comboMatch3
			// 
			this.comboMatch3.Location = new System.Drawing.Point(37, 292);
			this.comboMatch3.Name = "comboMatch3";
			this.comboMatch3.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboMatch3.Size = new System.Drawing.Size(203, 20);
			this.comboMatch3.TabIndex = 4;
			this.comboMatch3.SelectedIndexChanged += new System.EventHandler(this.comboMatch3_SelectedIndexChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(34, 162);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(55, 13);
			this.label2.TabIndex = 5;
			this.label2.Text = "Your Field";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(34, 219);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(102, 13);
			this.label3.TabIndex = 6;
			this.label3.Text = "& Enter this value:";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(34, 276);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(102, 13);
			this.label4.TabIndex = 7;
			this.label4.Text = "& Enter this value:";
			// 
			// comboMatchType1
			// 
			this.comboMatchType1.EditValue = "Equals";
			this.comboMatchType1.Location = new System.Drawing.Point(255, 178);
			this.comboMatchType1.Name = "comboMatchType1";
			this.comboMatchType1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboMatchType1.Properties.Items.AddRange(new object[] {
            "Equals",
            "Contains"});
			this.comboMatchType1.Size = new System.Drawing.Size(95, 20);
			this.comboMatchType1.TabIndex = 8;
			// 
			// comboMatchType2
			// 
			this.comboMatchType2.EditValue = "Equals";
			this.comboMatchType2.Location = new System.Drawing.Point(255, 235);
			this.comboMatchType2.Name = "comboMatchType2";
			this.comboMatchType2.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboMatchType2.Properties.Items.AddRange(new object[] {
            "Contains",
            "Equals"});
			this.comboMatchType2.Size = new System.Drawing.Size(95, 20);
			this.comboMatchType2.TabIndex = 9;
			// 
			// comboMatchType3
			// 
			this.comboMatchType3.EditValue = "Equals";
			this.comboMatchType3.Location = new System.Drawing.Point(255, 292);
			this.comboMatchType3.Name = "comboMatchType3";
			this.comboMatchType3.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboMatchType3.Properties.Items.AddRange(new object[] {
            "Contains",
            "Equals"});
			this.comboMatchType3.Size = new System.Drawing.Size(95, 20);
			this.comboMatchType3.TabIndex = 10;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(252, 162);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(65, 13);
			this.label5.TabIndex = 11;
			this.label5.Text = "Match Type";
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCancel.Location = new System.Drawing.Point(296, 354);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(81, 30);
			this.buttonCancel.TabIndex = 13;
			this.buttonCancel.Text = "&Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonOK.Location = new System.Drawing.Point(209, 354);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(81, 30);
			this.buttonOK.TabIndex = 14;
			this.buttonOK.Text = "&OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			this.Appearance.BackColor = System.Drawing.Color.White;
			this.Appearance.Options.UseBackColor = true;
			// 
			// MergeCriteria
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(389, 396);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.comboMatchType3);
			this.Controls.Add(this.comboMatchType2);
			this.Controls.Add(this.comboMatchType1);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.comboMatch3);
			this.Controls.Add(this.comboMatch2);
			this.Controls.Add(this.comboMatch1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.radioGroup1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "MergeCriteria";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Merge Criteria";
			this.Load += new System.EventHandler(this.MergeCriteria_Load);
			((System.ComponentModel.ISupportInitialize)(this.radioGroup1.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboMatch1.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboMatch2.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboMatch3.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboMatchType1.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboMatchType2.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboMatchType3.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		internal static string ConcatStrings(string first, string second, string third, string fourth)
		{
			// A null argument concatenates as empty, so ("a", null, "b", "c") gives "abc" and
			// never throws.
			return first + second + third + fourth;
		}

		internal static bool FileExists(string text)
		{
			// Returns false rather than throwing for a null, empty or malformed path, and also
			// when the caller lacks permission to see the file.
			return File.Exists(text);
		}

		internal static void SetRadioSelectedIndex(RadioGroup radioGroup, int selectedIndex)
		{
			radioGroup.SelectedIndex = selectedIndex;
		}

		internal static bool StringsDiffer(string name, string value)
		{
			// Uses ordinal, case-sensitive comparison, so "Name" and "name" differ. Two nulls do
			// not differ.
			return name != value;
		}

		internal static RepositoryItemComboBox GetComboProperties(ComboBoxEdit comboBoxEdit)
		{
			return comboBoxEdit.Properties;
		}

		internal static DevExpress.XtraEditors.Controls.ComboBoxItemCollection GetComboItems(RepositoryItemComboBox repositoryItemComboBox)
		{
			return repositoryItemComboBox.Items;
		}

		internal static System.Collections.IEnumerator GetCollectionEnumerator(System.Collections.CollectionBase collectionBase)
		{
			return collectionBase.GetEnumerator();
		}

		internal static object GetEnumeratorCurrent(System.Collections.IEnumerator enumerator)
		{
			// Only valid after MoveNext has returned true.
			return enumerator.Current;
		}

		internal static bool StringsEqual(string value, string other)
		{
			// Ordinal and case-sensitive, like StringsDiffer. null equals only null.
			return value == other;
		}

		internal static void SetComboSelectedItem(ComboBoxEdit comboBoxEdit, object item)
		{
			comboBoxEdit.SelectedItem = item;
		}

		internal static bool MoveEnumeratorNext(System.Collections.IEnumerator enumerator)
		{
			// Returns false once the collection is exhausted. Reading Current before the first
			// MoveNext or after false is returned is not valid.
			return enumerator.MoveNext();
		}

		internal static void DisposeObject(System.IDisposable disposable)
		{
			disposable.Dispose();
		}

		internal static void ClearCollection(System.Collections.CollectionBase collectionBase)
		{
			// Removes every item. Combine with AddComboItemRange to replace a list instead of
			// appending to it.
			collectionBase.Clear();
		}

		internal static void AddComboItemRange(DevExpress.XtraEditors.Controls.ComboBoxItemCollection comboBoxItemCollection, System.Collections.ICollection collection)
		{
			// Appends after any existing items, so calling this twice without clearing duplicates
			// the entries.
			comboBoxItemCollection.AddRange(collection);
		}

		internal static ContactManager GetContactManager(ActFramework actFramework)
		{
			return actFramework.Contacts;
		}

		internal static ContactFieldDescriptor[] GetContactFieldDescriptors(ContactManager contactManager)
		{
			return contactManager.GetContactFieldDescriptors();
		}

		internal static string GetFieldAlias(MutableEntityFieldDescriptor mutableEntityFieldDescriptor)
		{
			return mutableEntityFieldDescriptor.Alias;
		}

		internal static string GetMemberDisplayName(System.ComponentModel.MemberDescriptor memberDescriptor)
		{
			return memberDescriptor.DisplayName;
		}

		internal static MapperConfiguration CreateMapperConfiguration(System.Action<IMapperConfigurationExpression> action)
		{
			return new MapperConfiguration(action);
		}

		internal static IMapper CreateMapper(MapperConfiguration mapperConfiguration)
		{
			// The mapper takes its maps from this configuration, so all maps must be declared in
			// the configuration action before this call.
			return mapperConfiguration.CreateMapper();
		}

		internal static CompanyManager GetCompanyManager(ActFramework actFramework)
		{
			return actFramework.Companies;
		}

		internal static CompanyFieldDescriptor[] GetCompanyFieldDescriptors(CompanyManager companyManager)
		{
			return companyManager.GetCompanyFieldDescriptors();
		}

		internal static GroupManager GetGroupManager(ActFramework actFramework)
		{
			return actFramework.Groups;
		}

		internal static GroupFieldDescriptor[] GetGroupFieldDescriptors(GroupManager groupManager)
		{
			return groupManager.GetGroupFieldDescriptors();
		}

		internal static OpportunityManager GetOpportunityManager(ActFramework actFramework)
		{
			return actFramework.Opportunities;
		}

		internal static MutableEntityFieldDescriptor[] GetMutableEntityFieldDescriptors(MutableEntityManager mutableEntityManager)
		{
			// Opportunities expose their fields through this base manager call rather than a
			// type-specific descriptor method, so the array is typed as the base descriptor.
			return mutableEntityManager.GetMutableEntityFieldDescriptors();
		}

		internal static void SetFormDialogResult(Form form, DialogResult dialogResult)
		{
			// On a form shown with ShowDialog, setting DialogResult to any value other than None
			// closes the form and returns that value to the caller.
			form.DialogResult = dialogResult;
		}

		internal static string GetControlText(Control control)
		{
			return control.Text;
		}

		internal static int GetRadioSelectedIndex(RadioGroup radioGroup)
		{
			// -1 means no radio item is selected. UpdateMergeData treats that the same as choosing
			// insert.
			return radioGroup.SelectedIndex;
		}

		internal static int GetComboSelectedIndex(ComboBoxEdit comboBoxEdit)
		{
			// -1 means no item is selected, which is the value the cascade handlers test for.
			return comboBoxEdit.SelectedIndex;
		}

		internal static void SetControlEnabled(Control control, bool enabled)
		{
			// Disabling a control leaves its current value in place. Text is still readable
			// afterwards.
			control.Enabled = enabled;
		}

		internal static System.ComponentModel.Container CreateContainer()
		{
			return new System.ComponentModel.Container();
		}

		internal static Type GetTypeFromHandle(RuntimeTypeHandle runtimeTypeHandle)
		{
			return Type.GetTypeFromHandle(runtimeTypeHandle);
		}

		internal static System.ComponentModel.ComponentResourceManager CreateResourceManager(Type type)
		{
			return new System.ComponentModel.ComponentResourceManager(type);
		}

		internal static DevExpress.LookAndFeel.DefaultLookAndFeel CreateDefaultLookAndFeel(System.ComponentModel.IContainer container)
		{
			return new DevExpress.LookAndFeel.DefaultLookAndFeel(container);
		}

		internal static RadioGroup CreateRadioGroup()
		{
			return new RadioGroup();
		}

		internal static Label CreateLabel()
		{
			return new Label();
		}

		internal static ComboBoxEdit CreateComboBoxEdit()
		{
			return new ComboBoxEdit();
		}

		internal static SimpleButton CreateSimpleButton()
		{
			return new SimpleButton();
		}

		internal static DevExpress.XtraEditors.Repository.RepositoryItemRadioGroup GetRadioProperties(RadioGroup radioGroup)
		{
			return radioGroup.Properties;
		}

		internal static void BeginInitialize(System.ComponentModel.ISupportInitialize supportInitialize)
		{
			// Must be matched by EndInit on the same object. Properties set between the two calls
			// are applied together when EndInit runs.
			supportInitialize.BeginInit();
		}

		internal static void SuspendFormLayout(DevExpress.XtraEditors.XtraForm xtraForm)
		{
			// Pairs with ResumeLayout. Layout stays suspended until that call is made.
			xtraForm.SuspendLayout();
		}

		internal static DevExpress.LookAndFeel.UserLookAndFeel GetLookAndFeel(DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeel)
		{
			return defaultLookAndFeel.LookAndFeel;
		}

		internal static void SetSkinName(DevExpress.LookAndFeel.UserLookAndFeel userLookAndFeel, string skinName)
		{
			userLookAndFeel.SkinName = skinName;
		}

		internal static void SetControlLocation(Control control, System.Drawing.Point point)
		{
			control.Location = point;
		}

		internal static void SetControlName(Control control, string text)
		{
			control.Name = text;
		}

		internal static void SetAllowFocused(DevExpress.XtraEditors.Repository.RepositoryItem repositoryItem, bool allowFocused)
		{
			repositoryItem.AllowFocused = allowFocused;
		}

		internal static void SetBorderStyle(DevExpress.XtraEditors.Repository.RepositoryItem repositoryItem, DevExpress.XtraEditors.Controls.BorderStyles borderStyle)
		{
			repositoryItem.BorderStyle = borderStyle;
		}

		internal static DevExpress.XtraEditors.Controls.RadioGroupItemCollection GetRadioItems(DevExpress.XtraEditors.Repository.RepositoryItemRadioGroup repositoryItemRadioGroup)
		{
			return repositoryItemRadioGroup.Items;
		}

		internal static DevExpress.XtraEditors.Controls.RadioGroupItem CreateRadioGroupItem(object value, string description)
		{
			return new DevExpress.XtraEditors.Controls.RadioGroupItem(value, description);
		}

		internal static void AddRadioItemRange(DevExpress.XtraEditors.Controls.RadioGroupItemCollection radioGroupItemCollection, DevExpress.XtraEditors.Controls.RadioGroupItem[] radioGroupItems)
		{
			radioGroupItemCollection.AddRange(radioGroupItems);
		}

		internal static void SetControlSize(Control control, System.Drawing.Size size)
		{
			control.Size = size;
		}

		internal static void SetControlTabIndex(Control control, int tabIndex)
		{
			control.TabIndex = tabIndex;
		}

		internal static void SetControlAutoSize(Control control, bool autoSize)
		{
			control.AutoSize = autoSize;
		}

		internal static void SetControlText(Control control, string text)
		{
			control.Text = text;
		}

		internal static DevExpress.XtraEditors.Controls.EditorButtonCollection GetEditorButtons(DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEdit)
		{
			return repositoryItemButtonEdit.Buttons;
		}

		internal static DevExpress.XtraEditors.Controls.EditorButton CreateEditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines buttonPredefines)
		{
			return new DevExpress.XtraEditors.Controls.EditorButton(buttonPredefines);
		}

		internal static void AddEditorButtonRange(DevExpress.XtraEditors.Controls.EditorButtonCollection editorButtonCollection, DevExpress.XtraEditors.Controls.EditorButton[] editorButtons)
		{
			editorButtonCollection.AddRange(editorButtons);
		}

		internal static void AddSelectedIndexChangedHandler(ComboBoxEdit comboBoxEdit, System.EventHandler eventHandler)
		{
			comboBoxEdit.SelectedIndexChanged += eventHandler;
		}

		internal static void SetEditValue(BaseEdit baseEdit, object editValue)
		{
			baseEdit.EditValue = editValue;
		}

		internal static void AddComboObjectRange(DevExpress.XtraEditors.Controls.ComboBoxItemCollection comboBoxItemCollection, object[] objects)
		{
			comboBoxItemCollection.AddRange(objects);
		}

		internal static void SetControlAnchor(Control control, System.Windows.Forms.AnchorStyles anchor)
		{
			control.Anchor = anchor;
		}

		internal static void AddClickHandler(Control control, System.EventHandler eventHandler)
		{
			control.Click += eventHandler;
		}

		internal static DevExpress.Utils.AppearanceObject GetFormAppearance(DevExpress.XtraEditors.XtraForm xtraForm)
		{
			return xtraForm.Appearance;
		}

		internal static void SetAppearanceBackColor(DevExpress.Utils.AppearanceObject appearanceObject, System.Drawing.Color backColor)
		{
			appearanceObject.BackColor = backColor;
		}

		internal static DevExpress.Utils.AppearanceOptions GetAppearanceOptions(DevExpress.Utils.AppearanceObject appearanceObject)
		{
			return appearanceObject.Options;
		}

		internal static void SetUseBackColor(DevExpress.Utils.AppearanceOptions appearanceOptions, bool useBackColor)
		{
			appearanceOptions.UseBackColor = useBackColor;
		}

		internal static void SetAutoScaleDimensions(System.Windows.Forms.ContainerControl containerControl, System.Drawing.SizeF sizeF)
		{
			containerControl.AutoScaleDimensions = sizeF;
		}

		internal static void SetAutoScaleMode(System.Windows.Forms.ContainerControl containerControl, System.Windows.Forms.AutoScaleMode autoScaleMode)
		{
			containerControl.AutoScaleMode = autoScaleMode;
		}

		internal static void SetClientSize(Form form, System.Drawing.Size size)
		{
			form.ClientSize = size;
		}

		internal static System.Windows.Forms.Control.ControlCollection GetControls(Control control)
		{
			return control.Controls;
		}

		internal static void AddControl(System.Windows.Forms.Control.ControlCollection controlCollection, Control control)
		{
			controlCollection.Add(control);
		}

		internal static void SetFormBorderStyle(Form form, System.Windows.Forms.FormBorderStyle formBorderStyle)
		{
			form.FormBorderStyle = formBorderStyle;
		}

		internal static object GetResourceObject(System.Resources.ResourceManager resourceManager, string value)
		{
			// Returns null if no resource has that name. A cast of the result to Icon then yields
			// null rather than throwing.
			return resourceManager.GetObject(value);
		}

		internal static void SetFormIcon(Form form, System.Drawing.Icon icon)
		{
			form.Icon = icon;
		}

		internal static void SetFormName(Control control, string name)
		{
			control.Name = name;
		}

		internal static void SetStartPosition(Form form, FormStartPosition startPosition)
		{
			form.StartPosition = startPosition;
		}
		#endregion
	}
}
