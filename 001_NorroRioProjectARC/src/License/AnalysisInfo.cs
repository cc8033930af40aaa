/*
 * Holds which analysis features are switched on. A new instance starts with all five disabled, and
 * the Free and Paid classes give the constant settings for each tier.
 */
namespace NorroRio.ProjectARC.License
{
    public class AnalysisInfo
    {
        /// <summary>
        /// Every Free flag is false and every Paid flag is true. The two classes are compile-time
        /// constant tables, not instances.
        /// </summary>
        public static class Free
        {
            public const bool EnabledMessage = false;
            public const bool EnabledScriptImage = false;
            public const bool EnabledReport = false;
            public const bool EnabledPrint = false;
            public const bool EnabledExtraction = false;
        }
        public static class Paid
        {
            public const bool EnabledMessage = true;
            public const bool EnabledScriptImage = true;
            public const bool EnabledReport = true;
            public const bool EnabledPrint = true;
            public const bool EnabledExtraction = true;
        }
        public bool EnabledMessage { get; set; }
        public bool EnabledScriptImage { get; set; }
        public bool EnabledReport { get; set; }
        public bool EnabledPrint { get; set; }
        public bool EnabledExtraction { get; set; }
        /// <summary>
        /// Only code in the same assembly can create an instance. It always starts with Free
        /// settings, so features must be enabled afterwards through the setters.
        /// </summary>
        internal AnalysisInfo()
        {
            EnabledMessage = Free.EnabledMessage;
            EnabledScriptImage = Free.EnabledScriptImage;
            EnabledReport = Free.EnabledReport;
            EnabledPrint = Free.EnabledPrint;
            EnabledExtraction = Free.EnabledExtraction;
        }
    }
}
