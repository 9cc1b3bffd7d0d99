/*
 * Plain data shapes: an OData-style wrapper whose Value array holds reports by Id and Name, and an
 * iframe Url.
 */
namespace SampleApiConsumer.Models
{
    public class Report
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }

    public class ODataReports
    {
        public Report[] Value { get; set; }
    }

    public class ReportIframe
    {
        public string Url { get; set; }
    }
}
