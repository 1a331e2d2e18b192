// Stand-in for Mono.Data.Sqlite: a command's parameter, handed on to Microsoft.Data.Sqlite.
using System;
using System.Data;
using System.Data.Common;
using Ms = Microsoft.Data.Sqlite;

namespace Mono.Data.Sqlite
{
    /// <summary>
    /// Keeps the value as given while a Microsoft.Data.Sqlite parameter binds it, so Value reads
    /// back null where the inner one holds DBNull; a null name or source column becomes empty.
    /// </summary>
    public sealed class SqliteParameter : DbParameter
    {
        private readonly Ms.SqliteParameter inner = new Ms.SqliteParameter();
        private object value;

        public SqliteParameter()
        {
        }

        public SqliteParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }

        internal Ms.SqliteParameter Inner
        {
            get { return inner; }
        }

        public override DbType DbType
        {
            get { return inner.DbType; }
            set { inner.DbType = value; }
        }

        public override ParameterDirection Direction
        {
            get { return inner.Direction; }
            set { inner.Direction = value; }
        }

        public override bool IsNullable
        {
            get { return inner.IsNullable; }
            set { inner.IsNullable = value; }
        }

        public override string ParameterName
        {
            get { return inner.ParameterName; }
            set { inner.ParameterName = value ?? ""; }
        }

        public override int Size
        {
            get { return inner.Size; }
            set { inner.Size = value; }
        }

        public override string SourceColumn
        {
            get { return inner.SourceColumn; }
            set { inner.SourceColumn = value ?? ""; }
        }

        public override bool SourceColumnNullMapping
        {
            get { return inner.SourceColumnNullMapping; }
            set { inner.SourceColumnNullMapping = value; }
        }

        // Mono binds null as NULL; Microsoft wants DBNull for that.
        public override object Value
        {
            get { return value; }
            set
            {
                this.value = value;
                inner.Value = value ?? DBNull.Value;
            }
        }

        public override void ResetDbType()
        {
            inner.ResetDbType();
        }
    }
}
