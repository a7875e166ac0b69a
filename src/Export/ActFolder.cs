/*
 * Nine folder values, numbered implicitly from zero in the order listed.
 */
namespace EVLEVAN.DataBoss.Export {
    public enum ActFolder {
        Assemblies,
        Attachments,
        Backup,
        Dashboards,
        Layouts,
        Queries,
        Reports,
        System,
        Templates
    }
}
