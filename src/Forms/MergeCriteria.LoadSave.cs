using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Act.Framework;
using DevExpress.XtraEditors;
using EVLEVAN.DataBoss.Packages;

namespace EVLEVAN.DataBoss.Forms
{
	/// <summary>
	/// The dialog's state, controls, construction, loading and saving: the three match rows are
	/// filled from the package's entity fields and the choice is kept in
	/// "MergeSettings&lt;EntityType&gt;.xml" in the package's CSV folder, the file MutableEntity reads.
	/// </summary>
	public partial class MergeCriteria : XtraForm
	{
		private ActFramework ACTFM;
		private ImportPackage importPackage;
		private List<FieldDescriptorEx> match1Fields = new List<FieldDescriptorEx>();
		private List<FieldDescriptorEx> match2Fields = new List<FieldDescriptorEx>();
		private List<FieldDescriptorEx> match3Fields = new List<FieldDescriptorEx>();
		private MergeData mergeData;

		private System.ComponentModel.IContainer components = null;
		private DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeel;
		private RadioGroup radioGroup1;
		private Label label1;
		private Label label2;
		private Label label3;
		private Label label4;
		private Label label5;
		private ComboBoxEdit comboMatch1;
		private ComboBoxEdit comboMatch2;
		private ComboBoxEdit comboMatch3;
		private ComboBoxEdit comboMatchType1;
		private ComboBoxEdit comboMatchType2;
		private ComboBoxEdit comboMatchType3;
		private SimpleButton buttonOK;
		private SimpleButton buttonCancel;

		internal MergeCriteria(ActFramework actFM, ImportPackage importpackage)
		{
			ACTFM = actFM;
			importPackage = importpackage;
			InitializeComponent();
		}

		private string SettingsFile
		{
			get { return ConcatStrings(importPackage.CSVFileLocation, "MergeSettings", importPackage.EntityType.ToString(), ".xml"); }
		}

		private void MergeCriteria_Load(object sender, EventArgs e)
		{
			if (FileExists(SettingsFile))
				mergeData = XMLStream.IOHelper.LoadData(SettingsFile);
			if (mergeData == null)
				mergeData = new MergeData();
			SetRadioSelectedIndex(radioGroup1, mergeData.IsMerge ? 1 : 0);

			// Products have no field list here, so their match rows stay empty.
			switch (importPackage.EntityType)
			{
				case RecordType.Contact:
					GetContactFields();
					break;
				case RecordType.Company:
					GetCompanyFields();
					break;
				case RecordType.Group:
					GetGroupFields();
					break;
				case RecordType.Opportunity:
					GetOpportunityFields();
					break;
			}

			FillMatchRow(comboMatch1, match1Fields, mergeData.Alias1, comboMatchType1, mergeData.MergeType1);
			FillMatchRow(comboMatch2, match2Fields, mergeData.Alias2, comboMatchType2, mergeData.MergeType2);
			FillMatchRow(comboMatch3, match3Fields, mergeData.Alias3, comboMatchType3, mergeData.MergeType3);
			// The row handlers lock the later rows while an earlier one is empty.
			comboMatch1_SelectedIndexChanged(comboMatch1, EventArgs.Empty);
			comboMatch2_SelectedIndexChanged(comboMatch2, EventArgs.Empty);
		}

		/// <summary>
		/// Lists the fields in one match row and selects the saved alias and match type.
		/// </summary>
		private static void FillMatchRow(ComboBoxEdit comboMatch, List<FieldDescriptorEx> fields, string alias, ComboBoxEdit comboMatchType, string mergeType)
		{
			ClearCollection(GetComboItems(GetComboProperties(comboMatch)));
			AddComboItemRange(GetComboItems(GetComboProperties(comboMatch)), fields);
			foreach (FieldDescriptorEx field in fields)
			{
				if (StringsEqual(field.ToString(), alias))
					SetComboSelectedItem(comboMatch, field);
			}
			if (!string.IsNullOrEmpty(mergeType))
				SetEditValue(comboMatchType, mergeType);
		}

		private void SaveSettings()
		{
			XMLStream.IOHelper.SaveData(mergeData, SettingsFile);
		}
	}
}
