using System.Collections.Generic;
using System.Linq;
using Act.Framework.Groups;
using AutoMapper;
using DevExpress.XtraEditors;
using EVLEVAN.DataBoss.Import;

namespace EVLEVAN.DataBoss.Forms
{
	public partial class MergeCriteria : XtraForm
	{
		/// <summary>
		/// Fills match1Fields with the group fields the merge form offers, sorted by display name, then
		/// gives match2Fields and match3Fields their own copies so the other selection lists can change without
		/// touching match1Fields.
		/// </summary>
		private void GetGroupFields()
		{
			string[] excludedNames = new string[]
			{
				Module.u<string>(-837076349),
				Module.y<string>(-912780387),
				Module.u<string>(-1260314068),
				Module.w<string>(-840275885),
				Module.y<string>(-219795931),
				Module.y<string>(1199112158),
				Module.w<string>(-960645804),
				Module.t<string>(-1554879433),
				Module.y<string>(865979027),
				Module.y<string>(278280577),
				Module.u<string>(1216110497),
				Module.y<string>(711395862),
				Module.t<string>(1978461793)
			};
			GroupFieldDescriptor[] groupFields = this.ACTFM.Groups.GetGroupFieldDescriptors();
			for (int i = 0; i < groupFields.Length; i++)
			{
				GroupFieldDescriptor groupFieldDescriptor = groupFields[i];
				string text = groupFieldDescriptor.Alias;
				// A field with a null alias name is never excluded.
				if (text != null && excludedNames.Contains(text))
				{
					continue;
				}
				this.match1Fields.Add(new FieldDescriptorEx
				{
					AliasName = groupFieldDescriptor.Alias,
					DisplayName = groupFieldDescriptor.DisplayName
				});
			}
			// Sorting happens after filtering, so match2Fields and match3Fields come out in the same order.
			this.match1Fields = (from x in this.match1Fields
			orderby x.DisplayName
			select x).ToList<FieldDescriptorEx>();
			IMapper mapper = new MapperConfiguration(delegate(IMapperConfigurationExpression cfg)
			{
				cfg.CreateMap<FieldDescriptorEx, FieldDescriptorEx>();
			}).CreateMapper();
			// Each Map call builds a new list of new FieldDescriptorEx objects rather than sharing
			// match1Fields's items.
			this.match2Fields = mapper.Map<List<FieldDescriptorEx>, List<FieldDescriptorEx>>(this.match1Fields);
			this.match3Fields = mapper.Map<List<FieldDescriptorEx>, List<FieldDescriptorEx>>(this.match1Fields);
		}
	}
}
