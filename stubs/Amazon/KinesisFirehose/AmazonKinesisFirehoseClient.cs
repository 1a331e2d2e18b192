// Stand-in for the AWS Mobile SDK for Unity (Amazon.KinesisFirehose): each record is appended as a line to a local file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Amazon.KinesisFirehose.Model;
using Amazon.Runtime;

namespace Amazon.KinesisFirehose
{
    public class AmazonKinesisFirehoseClient
    {
        private static readonly object fileLock = new object();

        /// <summary>
        /// Credentials and region are ignored in this stub, unlike the SDK client, which uses them
        /// to sign each request it sends.
        /// </summary>
        public AmazonKinesisFirehoseClient(string awsAccessKeyId, string awsSecretAccessKey, RegionEndpoint region)
        {
        }

        // The stream's file: <AwsStandIn.DeviceFolder()>/firehose/<stream>.log. Answers at once, on the caller's thread.
        public static string StreamFile(string deliveryStreamName)
        {
            return Path.Combine(AwsStandIn.DeviceFolder("firehose"), AwsStandIn.SafeName(deliveryStreamName) + ".log");
        }

        public void PutRecordAsync(PutRecordRequest request, AmazonServiceCallback<PutRecordRequest, PutRecordResponse> callback, AsyncOptions options = null)
        {
            AmazonServiceResult<PutRecordRequest, PutRecordResponse> result;
            try
            {
                var ids = Append(request.DeliveryStreamName, new List<Model.Record> { request.Record });
                result = new AmazonServiceResult<PutRecordRequest, PutRecordResponse>(request, new PutRecordResponse { RecordId = ids[0] }, null);
            }
            catch (Exception e)
            {
                result = new AmazonServiceResult<PutRecordRequest, PutRecordResponse>(request, null, e);
            }
            if (callback != null)
            {
                callback(result);
            }
        }

        public void PutRecordBatchAsync(PutRecordBatchRequest request, AmazonServiceCallback<PutRecordBatchRequest, PutRecordBatchResponse> callback, AsyncOptions options = null)
        {
            AmazonServiceResult<PutRecordBatchRequest, PutRecordBatchResponse> result;
            try
            {
                var entries = new List<PutRecordBatchResponseEntry>();
                foreach (var id in Append(request.DeliveryStreamName, request.Records ?? new List<Model.Record>()))
                {
                    entries.Add(new PutRecordBatchResponseEntry { RecordId = id });
                }
                result = new AmazonServiceResult<PutRecordBatchRequest, PutRecordBatchResponse>(request, new PutRecordBatchResponse { RequestResponses = entries }, null);
            }
            catch (Exception e)
            {
                result = new AmazonServiceResult<PutRecordBatchRequest, PutRecordBatchResponse>(request, null, e);
            }
            if (callback != null)
            {
                callback(result);
            }
        }

        private static List<string> Append(string deliveryStreamName, List<Model.Record> records)
        {
            var ids = new List<string>();
            var text = new StringBuilder();
            foreach (var record in records)
            {
                var line = record != null && record.Data != null ? Encoding.UTF8.GetString(record.Data.ToArray()) : "";
                text.Append(line);
                // Each record becomes one line here, with a newline added when its data lacks one;
                // the service itself keeps records as sent and adds no delimiter between them.
                if (!line.EndsWith("\n", StringComparison.Ordinal))
                {
                    text.Append('\n');
                }
                ids.Add(Guid.NewGuid().ToString("N"));
            }
            lock (fileLock)
            {
                File.AppendAllText(StreamFile(deliveryStreamName), text.ToString());
            }
            AwsStandIn.Log("firehose " + deliveryStreamName + ": " + records.Count + " records");
            return ids;
        }
    }
}
