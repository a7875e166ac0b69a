/*
 * Attaches a file to an imported activity, history or note. The file is looked for under a root
 * folder and then under an alternate folder, turned into a supplemental-file attachment through
 * the framework, and saved by updating the entity. The returned string reports the outcome: empty
 * on success, the root-based path when the file is found in neither folder, or an exception
 * message when saving fails.
 */
using System;
using System.IO;
using System.Windows.Forms;
using EVLEVAN.DataBoss.Packages;
using Act.Framework;
using Act.Framework.SupplementalFiles;
using Act.Framework.Activities;
using Act.Framework.Histories;
using Act.Framework.Notes;
using System.Runtime.CompilerServices;

namespace EVLEVAN.DataBoss.Import
{
	internal class Attachments
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static string AddAttachment(ActFramework ACTFM, AttachmentData attachmentData, object Entity, string rootPath, string altPath)
		{
			ActivityTemplate activityTemplate = null;
			AttachmentEntityType attachmentEntityType = AttachmentEntityType.Activity;
			// Paths are joined by plain concatenation, so rootPath and altPath must already end
			// with a separator.
			string text = rootPath + attachmentData.Filename;
			if (!File.Exists(text))
			{
				text = altPath + attachmentData.Filename;
				if (!File.Exists(text))
				{
					// The root-based path is reported even though the alternate folder was also
					// tried.
					return string.Format("{0}{1}", rootPath, attachmentData.Filename);
				}
			}
			attachmentEntityType = attachmentData.AttachmentEntityType;
			switch (attachmentEntityType)
			{
			case AttachmentEntityType.Activity:
				// Entity must be an ActivityTemplate here, since the cast gives null for any other
				// type.
				activityTemplate = (Entity as ActivityTemplate);
				activityTemplate.Attachment = ACTFM.SupplementalFileManager.CreateAttachment(AttachmentMate.Activity, text, attachmentData.DisplayName, false);
				try
				{
					activityTemplate.Update();
				}
				catch (Exception ex)
				{
					// The inner exception's message is returned when present, otherwise the outer
					// one.
					return (ex.InnerException == null) ? ex.Message : ex.InnerException.Message;
				}
				return "";
			case AttachmentEntityType.History:
				History history = Entity as History;
				history.Attachment = ACTFM.SupplementalFileManager.CreateAttachment(AttachmentMate.History, text, attachmentData.DisplayName, false);
				try
				{
					history.Update();
				}
				catch (Exception ex2)
				{
					return (ex2.InnerException == null) ? ex2.Message : ex2.InnerException.Message;
				}
				return "";
			case AttachmentEntityType.Note:
				Note note = Entity as Note;
				note.Attachment = ACTFM.SupplementalFileManager.CreateAttachment(AttachmentMate.Note, text, attachmentData.DisplayName, false);
				try
				{
					note.Update();
				}
				catch (Exception ex3)
				{
					return (ex3.InnerException == null) ? ex3.Message : ex3.InnerException.Message;
				}
				return "";
			}
			// Any other entity type gets no attachment and returns empty, the same as success.
			return "";
		}
	}
}
