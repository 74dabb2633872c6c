/*
 * Pairs a log message with its event time, both held as strings.
 */
namespace sitemap_maker
{
    public class LoggerEntry
    {
        public string EventTime { get; set; }
        public string EventMessage { get; set; }
    }
}
