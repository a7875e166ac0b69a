/*
 * Four internal attachment entity kinds, implicitly numbered zero through three.
 */
namespace EVLEVAN.DataBoss.Packages {
    internal enum AttachmentEntityType { 
        Activity, 
        History, 
        Note, 
        Workflow
    }
}
