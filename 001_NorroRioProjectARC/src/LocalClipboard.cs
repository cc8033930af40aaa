/*
 * Keeps one copied object of any type in a static property shared by the whole process; each set
 * replaces the previous content.
 */
namespace NorroRio.ProjectARC
{
    public static class LocalClipboard
    {
        public static object CoppyBuffer
        {
            get;
            set;
        }
    }
}
