// Stand-in for the AWS Mobile SDK for Unity (Amazon.CognitoSync.SyncManager): what a synchronization reports.
using System;
using System.Collections.Generic;

namespace Amazon.CognitoSync.SyncManager
{
    public class SyncSuccessEventArgs : EventArgs
    {
        public SyncSuccessEventArgs(List<Record> updatedRecords)
        {
            UpdatedRecords = updatedRecords;
        }

        public List<Record> UpdatedRecords { get; private set; }
    }

    public class SyncFailureEventArgs : EventArgs
    {
        public SyncFailureEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; private set; }
    }
}
