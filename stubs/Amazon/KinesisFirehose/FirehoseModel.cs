// Stand-in for the AWS Mobile SDK for Unity (Amazon.KinesisFirehose.Model): the requests and answers of the Firehose client.
using System.Collections.Generic;
using System.IO;

namespace Amazon.KinesisFirehose.Model
{
    public class Record
    {
        public MemoryStream Data { get; set; }
    }

    public class PutRecordRequest
    {
        public string DeliveryStreamName { get; set; }

        public Record Record { get; set; }
    }

    public class PutRecordResponse
    {
        public string RecordId { get; set; }
    }

    public class PutRecordBatchRequest
    {
        public string DeliveryStreamName { get; set; }

        public List<Record> Records { get; set; }
    }

    public class PutRecordBatchResponse
    {
        public List<PutRecordBatchResponseEntry> RequestResponses { get; set; }
    }

    public class PutRecordBatchResponseEntry
    {
        public string RecordId { get; set; }
    }
}
