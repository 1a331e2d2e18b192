// Stand-in for Mono.Data.Sqlite: a command's parameters, handed on to Microsoft.Data.Sqlite.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using Ms = Microsoft.Data.Sqlite;

namespace Mono.Data.Sqlite
{
    /// <summary>
    /// Keeps its own list of wrappers beside the Microsoft.Data.Sqlite collection and changes both
    /// at the same index, so position i names the same parameter in each; counts, lookups and
    /// enumeration read only the list.
    /// </summary>
    public sealed class SqliteParameterCollection : DbParameterCollection
    {
        private readonly Ms.SqliteParameterCollection inner;
        private readonly List<SqliteParameter> items = new List<SqliteParameter>();

        internal SqliteParameterCollection(Ms.SqliteParameterCollection inner)
        {
            this.inner = inner;
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override object SyncRoot
        {
            get { return ((ICollection)items).SyncRoot; }
        }

        public SqliteParameter Add(SqliteParameter parameter)
        {
            items.Add(parameter);
            inner.Add(parameter.Inner);
            return parameter;
        }

        public SqliteParameter AddWithValue(string parameterName, object value)
        {
            return Add(new SqliteParameter(parameterName, value));
        }

        public override int Add(object value)
        {
            Add((SqliteParameter)value);
            return items.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach (var value in values)
            {
                Add(value);
            }
        }

        public override void Clear()
        {
            items.Clear();
            inner.Clear();
        }

        public override bool Contains(object value)
        {
            return IndexOf(value) >= 0;
        }

        public override bool Contains(string value)
        {
            return IndexOf(value) >= 0;
        }

        public override void CopyTo(Array array, int index)
        {
            ((ICollection)items).CopyTo(array, index);
        }

        public override IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }

        public override int IndexOf(object value)
        {
            return items.IndexOf(value as SqliteParameter);
        }

        public override int IndexOf(string parameterName)
        {
            return items.FindIndex(p => p.ParameterName == parameterName);
        }

        public override void Insert(int index, object value)
        {
            var parameter = (SqliteParameter)value;
            items.Insert(index, parameter);
            inner.Insert(index, parameter.Inner);
        }

        public override void Remove(object value)
        {
            var index = IndexOf(value);
            if (index >= 0)
            {
                RemoveAt(index);
            }
        }

        public override void RemoveAt(int index)
        {
            items.RemoveAt(index);
            inner.RemoveAt(index);
        }

        public override void RemoveAt(string parameterName)
        {
            var index = IndexOf(parameterName);
            if (index >= 0)
            {
                RemoveAt(index);
            }
        }

        protected override DbParameter GetParameter(int index)
        {
            return items[index];
        }

        protected override DbParameter GetParameter(string parameterName)
        {
            return items[IndexOf(parameterName)];
        }

        protected override void SetParameter(int index, DbParameter value)
        {
            var parameter = (SqliteParameter)value;
            items[index] = parameter;
            inner[index] = parameter.Inner;
        }

        protected override void SetParameter(string parameterName, DbParameter value)
        {
            SetParameter(IndexOf(parameterName), value);
        }
    }
}
