/*
 * Paired float extensions that shift a value up or down by 273, each undoing the other.
 */
namespace NorroRio.ProjectARC.Extentions
{
    public static class TypeValueExtensions
    {
        public static float ToK(this float value)
        {
            return value + 273f;
        }
		public static float ToC(this float value)
		{
			return value - 273f;
		}
	}
}
