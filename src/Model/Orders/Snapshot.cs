/*
 * Mutable record that ties a piece of content to an order, with the time it was recorded, a
 * status, a time point and an application id. Every property reads and writes its field with no
 * checks.
 */
using System;

namespace Selnotec.Domain.Model.Orders
{
    public class Snapshot
    {
        private long _id;
        private string _orderID;
        private SS _content;
        private DateTime _recordTime;
        /// <summary>
        /// A new snapshot starts as Unconfirmed until a caller assigns Status.
        /// </summary>
        private SnapshotStatus status = SnapshotStatus.Unconfirmed;
        /// <summary>
        /// Defaults to OnOrdered when no time point is assigned.
        /// </summary>
        private SnapshotTimePoint timePoint = SnapshotTimePoint.OnOrdered;
        private string _applicationID;
       
 
        public long Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string OrderId
        {
            get { return _orderID; }
            set { _orderID = value; }
        }

        public SS Content
        {
            get { return _content; }
            set { _content = value; }
        }

        public DateTime RecordTime
        {
            get { return _recordTime; }
            set { _recordTime = value; }
        }

        public SnapshotStatus Status
        {
            get { return status; }
            set { status = value; }
        }

        public SnapshotTimePoint TimePoint
        {
            get { return timePoint; }
            set { timePoint = value; }
        }

        public string ApplicationId
        {
            get { return _applicationID; }
            set { _applicationID = value; }
        }

       
    }
}
