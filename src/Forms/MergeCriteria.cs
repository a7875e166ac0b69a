using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Act.Framework.Contacts;
using AutoMapper;
using EVLEVAN.DataBoss.Import;

namespace EVLEVAN.DataBoss.Forms
{
    public partial class MergeCriteria : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Builds match1Fields from the contact field descriptors, skipping unnamed and excluded fields,
        /// then sorts it by display name and fills match2Fields and match3Fields as separate mapped copies of the
        /// sorted result.
        /// </summary>
        private void GetContactFields()
        {
            ContactFieldDescriptor[] fields = ACTFM.Contacts.GetContactFieldDescriptors();
            for (int i = 0; i < fields.Length; i++)
            {
                ContactFieldDescriptor f = fields[i];

                string n = f.Alias;
                // A descriptor without an alias name cannot be stored or matched as a criterion,
                // so it is skipped before the exclusion checks.
                if (n == null)
                {
                    continue;
                }

                // Each of the following comparisons drops one excluded alias name; the comparison
                // is ordinal and case-sensitive, so an alias differing only in case is kept.
                if (n == Module.u<string>(1733361090))
                {
                    continue;
                }
                if (n == Module.t<string>(1576721215))
                {
                    continue;
                }
                if (n == Module.v<string>(-834149734))
                {
                    continue;
                }
                if (n == Module.y<string>(-1204671604))
                {
                    continue;
                }
                if (n == Module.t<string>(-1383559085))
                {
                    continue;
                }
                if (n == Module.v<string>(-103305350))
                {
                    continue;
                }
                if (n == Module.w<string>(-960645804))
                {
                    continue;
                }
                if (n == Module.y<string>(-1715883996))
                {
                    continue;
                }
                if (n == Module.v<string>(-2135023888))
                {
                    continue;
                }
                if (n == Module.t<string>(-1209249088))
                {
                    continue;
                }
                if (n == Module.v<string>(-286016446))
                {
                    continue;
                }
                if (n == Module.t<string>(2090682259))
                {
                    continue;
                }
                if (n == Module.w<string>(547685077))
                {
                    continue;
                }
                if (n == Module.t<string>(-1858654692))
                {
                    continue;
                }
                if (n == Module.u<string>(2059330087))
                {
                    continue;
                }
                if (n == Module.u<string>(-323753602))
                {
                    continue;
                }
                if (n == Module.v<string>(-651438638))
                {
                    continue;
                }
                if (n == Module.w<string>(-1332565626))
                {
                    continue;
                }
                if (n == Module.t<string>(-486488455))
                {
                    continue;
                }
                if (n == Module.w<string>(1280714656))
                {
                    continue;
                }
                if (n == Module.t<string>(1978461793))
                {
                    continue;
                }
                if (n == Module.w<string>(-324620088))
                {
                    continue;
                }
                if (n == Module.y<string>(-488191052))
                {
                    continue;
                }
                if (n == Module.y<string>(175993456))
                {
                    continue;
                }
                if (n == Module.u<string>(50849756))
                {
                    continue;
                }
                if (n == Module.u<string>(-601760236))
                {
                    continue;
                }
                if (n == Module.y<string>(1199112158))
                {
                    continue;
                }
                if (n == Module.t<string>(-827742955))
                {
                    continue;
                }
                if (n == Module.t<string>(1422645663))
                {
                    continue;
                }

                // Items are appended to whatever match1Fields already holds, so calling this method twice
                // without clearing match1Fields yields duplicate entries.
                match1Fields.Add(new FieldDescriptorEx()
                {
                    AliasName = f.Alias,
                    DisplayName = f.DisplayName
                });
            }
            // OrderBy is a stable sort, so fields sharing a display name keep the order in which
            // the descriptors were returned.
            match1Fields = match1Fields.OrderBy(x => x.DisplayName).ToList();
            // A self-map of FieldDescriptorEx lets AutoMapper build new lists of new objects
            // rather than sharing the instances in match1Fields, so editing an item in match2Fields or match3Fields
            // leaves the other lists untouched.
            IMapper mapper = new MapperConfiguration(cfg => cfg.CreateMap<FieldDescriptorEx, FieldDescriptorEx>()).CreateMapper();
            // Both copies are made after sorting, so match2Fields and match3Fields start in the same
            // display-name order as match1Fields.
            match2Fields = mapper.Map<List<FieldDescriptorEx>, List<FieldDescriptorEx>>(match1Fields);
            match3Fields = mapper.Map<List<FieldDescriptorEx>, List<FieldDescriptorEx>>(match1Fields);
        }
    }
}
