/*
 * Imports picklist items from Picklists.csv into an ACT database through ActFramework. After
 * logging on, it maps every existing picklist by name. It then reads the CSV twice: the first pass
 * groups all rows by NAME, and the second pass creates missing picklists or adds missing items to
 * existing ones. Each saved picklist's CSV ID and database ID go to a report CSV. UpdateStatus
 * creates the progress form on its first call, so it must run before any progForm method is used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Act.Framework;
using Act.Framework.PickLists;
using DataStreams.Csv;
using EVLEVAN.DataBoss.Forms;
using EVLEVAN.DataBoss.Packages;
using EVLEVAN.DataBoss.Log;
using EVLEVAN.DataBoss.CSVUtils;
using EVLEVAN.DataBoss.CSVSettings;

namespace EVLEVAN.DataBoss.Import
{
    class Picklists
    {
		/// <summary>
		/// Normalizes existing item values before they are compared with CSV values.
		/// </summary>
		private Parser parser = new Parser();
		private RecordedData recordedData = new RecordedData();

		/// <summary>
		/// Logged on in Import, then logged off, disposed and cleared at its end.
		/// </summary>
		private ActFramework ACTFM;
		/// <summary>
		/// Stays null until the first UpdateStatus call creates and shows it.
		/// </summary>
		private ProgressForm progForm;
		private Logger logger;

		internal void Import(ImportPackage importPackage, bool isAuto)
		{
			logger = new Logger(importPackage.CSVFileLocation + "/MyLog.txt");
			logger.OpenLog(true, false);
			// A blank database or username ends the import quietly, before any logon or message
			// box.
			if (importPackage.DestDatabase.Trim() == ""
				|| importPackage.DestUsername.Trim() == "")
			{
				return;
			}

			try
			{
				UpdateStatus(logger.WriteLogger("Loging on to dB4"));
				ACTFM = new ActFramework();
				ACTFM.LogOn(importPackage.DestDatabase, importPackage.DestUsername, importPackage.DestPassword); 
			}
			catch(Exception ex)
			{
				UpdateStatus(logger.WriteLogger("Connection failed!"));
				// The error dialog appears only in interactive runs; automatic runs rely on the
				// log.
				if (!isAuto)
					MessageBox.Show("Error: " + ex.Message, "Failure", MessageBoxButtons.OK, MessageBoxIcon.Error);
				logger.CloseLog();
				if (progForm != null)
				{
					progForm.Dispose();
				}
				return;
			}

			UpdateStatus(logger.WriteLogger("Build hashtable"));


			// Maps picklist name to PickList. Because only the first occurrence of a name is kept,
			// GetPickLists wins over the non-bindable and name-parser lists.
			Hashtable plTable = new Hashtable();


			foreach (PickList pl in ACTFM.PickLists.GetPickLists())
			{
				if (plTable.ContainsKey(pl.Name) == false)
					plTable.Add(pl.Name, pl);
			}

			foreach (PickList pl in ACTFM.PickLists.GetNonBindablePickLists())
			{
				if (plTable.ContainsKey(pl.Name) == false)
					plTable.Add(pl.Name, pl);
			}

			foreach (PickList pl in ACTFM.PickLists.GetNameParserLists())
			{
				if (plTable.ContainsKey(pl.Name) == false)
					plTable.Add(pl.Name, pl);
			}

			UpdateStatus(logger.WriteLogger("Pick Import"));

			int counter = 0;
			int rows;
			string filePath = string.Format(@"{0}\Input\{1}", importPackage.CSVFileLocation, @"Picklists.csv");
			rows = CSVData.GetRowCount(filePath);

			// progForm is non-null here because the UpdateStatus calls above have already created
			// it.
			progForm.SetProgressMaximum(rows);
			progForm.SetProgressMinimum(counter);

			// Maps NAME to its rows' items in file order; rows (Colors, Red) and (Colors, Blue)
			// give "Colors" → [Red, Blue]. Every row is grouped, including IS_CUSTOM "0" and
			// empty-NAME rows.
			Hashtable picklists = new Hashtable();

			// 1. First pass: Get the list of picklists in file
			using (CsvReader reader = new CsvReader(filePath))
			{
				reader.Settings.Delimiter = Delimiter.GetDelimiter("Comma");
				EVLEVAN.DataBoss.CSVSettings.TextQualifierData tq = TextQualifier.GetTextQualifer("Double Quote");
				reader.Settings.TextQualifier = tq.TextQualifier;
				reader.Settings.UseTextQualifier = tq.UseTextQualifier;
				reader.Settings.SafetySwitch = false;

				reader.ReadHeaders();

				while (reader.ReadRecord())
				{
					// Post-increment passes the bar the old count, while the status text shows the
					// new one.
					progForm.UpdateProgressBar(counter++, false);
					UpdateStatus(string.Format("Found {0} of {1} picklist items", counter, rows));

					// Pumps the message loop every 500 rows so the form still repaints during long
					// files.
					if ((counter%500) == 0)
					{
						Application.DoEvents();	// We really want to make sure the progress bar keeps up
					}

					string pickListKey = reader["NAME"];

					if (picklists.ContainsKey(pickListKey))
					{
						((List<PickListItemCustom>) picklists[pickListKey]).Add(NewPickListItemCustom(reader));
					}
					else
					{
						List<PickListItemCustom> items = new List<PickListItemCustom>();
						items.Add(NewPickListItemCustom(reader));
						picklists.Add(pickListKey, items);
					}
				}

				reader.Close();
			}

			UpdateStatus(logger.WriteLogger("Adding non-existing items"));

			// The count restarts because the skip settings apply only to this second pass.
			counter = 0;

			filePath = string.Format(@"{0}\Input\{1}", importPackage.CSVFileLocation, @"Picklists.csv");
			rows = CSVData.GetRowCount(filePath);
			progForm.SetProgressMinimum(counter);
			progForm.SetProgressMaximum(rows);

			// Loop through the CSV to get a list of non-existing picklist
			// fields and then add to the appropriate picklist
			System.IO.Directory.CreateDirectory(importPackage.CSVFileLocation + @"\Report");
			CsvWriter writer = new CsvWriter(string.Format(@"{0}\Report\{1}", importPackage.CSVFileLocation, @"PicklistItemInsert.csv"));
			writer.WriteRecord(new []{"Picklist ID", "Item ID"});

			string currentPicklist;
			PickList currentPickList;
			List<string> existingItemValues;


			using (CsvReader reader = new CsvReader(filePath))
			{
				reader.Settings.Delimiter = Delimiter.GetDelimiter("Comma");
				TextQualifierData tq = TextQualifier.GetTextQualifer("Double Quote");
				reader.Settings.TextQualifier = tq.TextQualifier;
				reader.Settings.UseTextQualifier = tq.UseTextQualifier;
				reader.Settings.SafetySwitch = false;

				reader.ReadHeaders();

				while (reader.ReadRecord())
				{
					// When IsSkipRecords is set, the first SkipRecordsCount rows still advance the
					// counter but update no progress and change nothing.
					if (counter < importPackage.SkipRecordsCount && importPackage.IsSkipRecords)
					{
						counter++;
						continue;
					}

					progForm.UpdateProgressBar(counter++, false);
					UpdateStatus(string.Format("Processed {0} of {1} picklist items", counter, rows));

					if ((counter%500) == 0)
					{
						Application.DoEvents();	// We really want to make sure the progress bar keeps up
					}

					// Only this row is skipped; its item, grouped in the first pass, can still be
					// added by another row with the same NAME.
					if (reader["IS_CUSTOM"] == "0")
						continue;

					currentPicklist = reader["NAME"];

					if (currentPicklist == "")
						continue;

					// For an unknown name, the picklist is created using this row's HELP_TEXT, all
					// grouped items are added, and the picklist is saved.
					if (plTable.ContainsKey(currentPicklist) == false)
					{
						currentPickList = ACTFM.PickLists.CreatePickList(PickListType.Database, currentPicklist,
							reader["HELP_TEXT"]);

						if (picklists.ContainsKey(reader["NAME"]))
						{
							foreach (EVLEVAN.DataBoss.Packages.PickListItemCustom customItem in (List<PickListItemCustom>) picklists[reader["NAME"]])
							{
								PickListItem item = new PickListItem(customItem.Name, customItem.Description);

								try
								{
									currentPickList.Items.Add(item);
								}
								catch (Exception ex)
								{
									// A failed item is logged, and the remaining items are still
									// tried.
									logger.WriteLogger(String.Format("Unable to add item {0} from {1}, {2}", item.Value, currentPickList.Name, ex.Message));
								}
							}
						}


						try
						{
							ACTFM.PickLists.UpdatePickList(currentPickList);
							// The picklist is registered only after a successful save, so later
							// rows with this NAME take the existing-picklist path. After a failed
							// save, they try creating it again.
							plTable.Add(currentPicklist, currentPickList);
							writer.WriteRecord(new[] { reader["ID"], currentPickList.ID.ToString() });
						}
						catch(Exception ex)
						{
							logger.WriteLogger(String.Format("Unable to create picklist from {0} ... skipping, {1}", currentPickList.Name, ex.Message));
						}

						continue;
					}

					// This runs once per CSV row, so a picklist with three rows is checked and
					// saved three times, and each time writes a report row.
					currentPickList = plTable[currentPicklist] as PickList;
					existingItemValues = new List<string>();

					PickListItem pli;

					foreach (PickListItem i in currentPickList.Items)
					{
						// Existing values go through the parser and are lowercased, with empties
						// dropped. CSV names are only lowercased, so the match ignores case.
						string existingValue = parser.GetCorrectedString(i.Value, -1);
						if (existingValue != "")
							existingItemValues.Add(existingValue.ToLower());
					}

					List<EVLEVAN.DataBoss.Packages.PickListItemCustom> customList =
						picklists[reader["NAME"]] as List<EVLEVAN.DataBoss.Packages.PickListItemCustom>;

					// A NAME with no group from the first pass is skipped without saving.
					if (customList == null)
					{
						continue;
					}

					foreach (PickListItemCustom picklistCustomItem in customList)
					{
						if (existingItemValues.Contains(picklistCustomItem.Name.ToLower()))
							continue;
						pli = new PickListItem(picklistCustomItem.Name, picklistCustomItem.Description);

						try
						{
							currentPickList.Items.Add(pli);
						}
						catch (Exception ex)
						{
							logger.WriteLogger(string.Format("Unable to add item {0} from {1}, {2}", pli.Value, currentPickList.Name, ex.Message));
						}
					}

					// The report row is written only when the save succeeds.
					try
					{
						ACTFM.PickLists.UpdatePickList(currentPickList);

						// Save
						writer.WriteRecord(new[] { reader["ID"], currentPickList.ID.ToString() });
					}
					catch (Exception ex)
					{
						logger.WriteLogger(string.Format("Unable to save to {0}, {1}", currentPickList.Name, ex.Message));
					}
				}

				reader.Close();
			}

			writer.Close();

			UpdateStatus(logger.WriteLogger("Completed Picklist Import."));
			logger.CloseLog();

			if (progForm != null)
			{
				progForm.Dispose();
			}
			// The log and progress form are closed before the ActFramework session is ended and
			// released.
			ACTFM.LogOff();
			ACTFM.Dispose();
			ACTFM = null;
			GC.Collect();
		}


		private void UpdateStatus(string msgIn)
		{
			// The form is created and shown on first use, and DoEvents lets it paint before work
			// continues.
			if (progForm == null)
			{
				progForm = new ProgressForm();
				progForm.Show();
				Application.DoEvents();
			}

			progForm.UpdateStatusText(msgIn);
		}

		/// <summary>
		/// Builds one item from the current row: VALUE becomes the item name and HELP_TEXT its
		/// description.
		/// </summary>
		private static PickListItemCustom NewPickListItemCustom(CsvReader reader)
		{
			return new PickListItemCustom
			{
				Name = reader["VALUE"],
				Description = reader["HELP_TEXT"],
				IsCustom = reader["IS_CUSTOM"]
			};
		}
    }


}
