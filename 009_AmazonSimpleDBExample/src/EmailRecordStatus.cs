/*
 * Tags whether an email record is being added, changed or removed.
 */
namespace GISRecorder2
{
    public enum EmailRecordStatus
    {
        New = 0,
        Edit = 1,
        Delete = 2
    }
}
