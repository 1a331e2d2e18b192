/*
 * Sends text records to Kinesis Firehose delivery streams. Init creates the client and the async
 * options, and it must run before either put method. Each string is encoded as UTF-8 into a
 * MemoryStream record. A single put reports one RecordId or one error, while a batch put reports
 * once per entry. Callbacks are not moved to the main thread, so onSuccess and onError run on
 * whatever thread the SDK finishes on.
 */
using System.IO;
using System.Text;
using System.Collections.Generic;
using Amazon.Runtime;
using Amazon.KinesisFirehose;
using Amazon.KinesisFirehose.Model;
using System;

namespace Welnevan.Controller.Services.AwsService.Firehose {

  public class AwsFirehoseWrapper : IAwsFirehoseWrapper {

    private AmazonKinesisFirehoseClient client;

    private AsyncOptions asyncOptions;

    public void Init(Amazon.RegionEndpoint regionEndpoint, string accessKey, string secretKey) {
      client = new AmazonKinesisFirehoseClient(accessKey, secretKey, regionEndpoint);
      asyncOptions = new AsyncOptions();
      // Keeps SDK callbacks off the Unity main thread, so callers must move any Unity work to the
      // main thread themselves.
      asyncOptions.ExecuteCallbackOnMainThread = false;
    }

    public void PutRecord(string stream, string content, Action<string> onSuccess, Action onError) {

      PutRecordRequest request = new PutRecordRequest();
      request.DeliveryStreamName = stream;
      // A newline is added to single records only; batch records are sent as given.
      request.Record = getRecord(content + "\n");

      client.PutRecordAsync(request, (AmazonServiceResult<PutRecordRequest, PutRecordResponse> response) => {
        if (response.Exception == null) {
          onSuccess(response.Response.RecordId);
        } else {
          onError();
        }
      }, asyncOptions);
    }

    public void PutRecordBatch(string stream, List<string> contentList, Action<string> onSuccess, Action onError) {

      PutRecordBatchRequest request = new PutRecordBatchRequest();
      request.DeliveryStreamName = stream;
      request.Records = getRecords(contentList);

      client.PutRecordBatchAsync(request, (AmazonServiceResult<PutRecordBatchRequest, PutRecordBatchResponse> response) => {
        // A failure of the whole request causes one onError call, not one per record.
        if (response.Exception != null) {
          onError();
        } else {
          ProcessBatchResponse(response.Response.RequestResponses, onSuccess, onError);
        }
      }, asyncOptions);
    }

    /// <summary>
    /// Calls one callback per response entry, and an entry with an empty RecordId counts as failed.
    /// For three records where the second failed, the calls are onSuccess, onError, onSuccess.
    /// </summary>
    private void ProcessBatchResponse(List<PutRecordBatchResponseEntry> list, Action<string> onSuccess, Action onError) {

      foreach (PutRecordBatchResponseEntry entry in list) {
        if (string.IsNullOrEmpty(entry.RecordId)) {
          onError();
        } else {
          onSuccess(entry.RecordId);
        }
      }
    }

    private List<Record> getRecords(List<string> list) {
      List<Record> records = new List<Record>();
      list.ForEach(content => { records.Add(getRecord(content)); });
      return records;
    }

    private Record getRecord(string data) {
      return new Record() {
        Data = ToStream(data)
      };
    }

    private MemoryStream ToStream(string data) {
      // A null string becomes an empty record instead of throwing.
      return new MemoryStream(Encoding.UTF8.GetBytes(data ?? ""));
    }

  }
}
