/*
 * Stores pending events in a single SQLite table in a file under the writable path, each row
 * holding a stream name, the content and a unique GUID id. Every operation opens its own
 * connection, runs under one lock and closes the connection in finally, so two threads never use
 * the shared connection field at once and no handle stays open. CreateOrOpenDatabase must run
 * first because it sets the file path that the other methods connect to. Inserts are dropped once
 * the file reaches 5 MB, measured as SQLite's page count times page size.
 */
using System;
using System.Data;
using System.Globalization;
using Mono.Data.Sqlite;
using System.IO;
using UnityEngine;
using System.Text.RegularExpressions;
using Welnevan.Controller.Services.MainThread;

namespace Welnevan.Controller.Services.AwsService.Firehose.SqlConnector
{
	public class SqlLiteEventConnector : IEventConnector
	{
		/// <summary>
		/// 5 * 1024 * 1024 = 5,242,880 bytes; the warning threshold of 0.9 puts the log point at
		/// 4,718,592 bytes.
		/// </summary>
		public const long maxDbSize = 5 * 1024 * 1024;
		public const double dbWarningThreshold = 0.9;
		public const int maxAllowed = 1;

		public const string tableName = "ds_events";
		public const string eventStreamColumnName = "ds_event_stream";
		public const string eventContentColumnName = "ds_event_content";
		public const string eventIdColumnName = "ds_event_id";
		public const string dbFileName = "datastore_event.db";
		public const string sqlAccessPrefix = "URI=file:";
		public const string pageCountCommand = "PRAGMA page_count;";
		public const string pageSizeCommand = "PRAGMA page_size;";
		public string DBfileFullPath { get; internal set; }

		private SqliteConnection connection;

		private readonly string WritablePath;
		private readonly object @lock = new object();
		public SqlLiteEventConnector(string writablePath)
		{
			this.WritablePath = writablePath;
		}
		public void CreateOrOpenDatabase()
		{
			lock (@lock)
			{
				DBfileFullPath = Path.Combine(WritablePath, dbFileName);
				// auto_vacuum 1 is SQLite's full mode, which frees pages when rows are deleted, so
				// the measured size shrinks as events are sent. It is set before the table is
				// created because SQLite changes this mode without a VACUUM only while the
				// database is empty.
				string incrementalMode = "PRAGMA auto_vacuum = 1";
				string createQuery = string.Format(CultureInfo.InvariantCulture, "CREATE TABLE IF NOT EXISTS {0} ({1} TEXT NOT NULL, {2} TEXT NOT NULL, {3} TEXT NOT NULL UNIQUE )", tableName, eventStreamColumnName, eventContentColumnName, eventIdColumnName);

				// CreateFile makes an empty file, which SQLite treats as a new database.
				if (!File.Exists(DBfileFullPath)) { SqliteConnection.CreateFile(DBfileFullPath); }

				try
				{
					OpenConnection();
					ExecuteCommand(incrementalMode);
					ExecuteCommand(createQuery);
				}
				finally
				{
					CloseAndDisposeConnection();
				}
			}
		}

		public void Insert(string eventStream, string eventContent)
		{
			// The size check takes and releases the lock itself, so it runs before this method
			// locks; once the limit is reached the event is dropped without an error.
			if (CanPutEvent())
			{
				lock (@lock)
				{
					// Each placeholder is followed by a space because BindData only recognises an
					// @name followed by one. It binds values in the order the placeholders appear:
					// stream, content, then id.
					string insertQuery = string.Format(CultureInfo.InvariantCulture, "INSERT INTO {0}  ({1},{2},{3}) values(@eventStream , @eventContent , @eventId )",
																	tableName, eventStreamColumnName, eventContentColumnName, eventIdColumnName);
					try
					{
						OpenConnection();

						using (SqliteCommand command = connection.CreateCommand())
						{
							command.CommandText = insertQuery;
							// A fresh GUID fills the UNIQUE id column, giving Delete a key for
							// this exact row.
							BindData(command, eventStream, eventContent, Guid.NewGuid().ToString());
							command.ExecuteNonQuery();
						}
					}
					finally
					{
						CloseAndDisposeConnection();
					}
				}
			}
		}

		public void Delete(string rowId)
		{
			lock (@lock)
			{
				try
				{
					OpenConnection();
					string deleteQuery = string.Format(CultureInfo.InvariantCulture, "DELETE FROM {0} WHERE {1} = @eventId ",
													tableName, eventIdColumnName);
					using (SqliteCommand command = connection.CreateCommand())
					{
						command.CommandText = deleteQuery;
						BindData(command, rowId);
						command.ExecuteNonQuery();
					}
				}
				finally
				{
					CloseAndDisposeConnection();
				}
			}
		}

		public SqlEvent Select()
		{
			SqlEvent ret = null;
			lock (@lock)
			{
				try
				{
					OpenConnection();

					// LIMIT 1 with no ORDER BY returns a single row and leaves the choice of row
					// to SQLite.
					string selectSql = string.Format(CultureInfo.InvariantCulture, "SELECT {0},{1},{2} FROM {3} LIMIT {4} ", eventIdColumnName, eventStreamColumnName, eventContentColumnName, tableName, 1);

					using (SqliteCommand command = connection.CreateCommand())
					{
						command.CommandText = selectSql;
						// The query has no placeholders, so nothing is bound.
						BindData(command);
						ret = ReadSqlEvent(command);
					}
				}
				finally
				{
					CloseAndDisposeConnection();
				}
			}
			return ret;
		}

		private long DatabaseSize
		{
			get
			{
				long pageCount = 0;
				long pageSize = 0;
				lock (@lock)
				{
					try
					{
						OpenConnection();

						using (SqliteCommand command = connection.CreateCommand())
						{
							command.CommandText = pageCountCommand;
							pageCount = ReadLong(command);
							command.CommandText = pageSizeCommand;
							pageSize = ReadLong(command);
						}
					}
					finally
					{
						CloseAndDisposeConnection();
					}
				}
				// For example, 1,100 pages of 4,096 bytes give 4,505,600 bytes, below the
				// 4,718,592-byte warning point.
				return pageCount * pageSize;
			}
		}

		private void OpenConnection()
		{
			connection = new SqliteConnection(sqlAccessPrefix + DBfileFullPath);
			connection.Open();
		}

		private void ExecuteCommand(string query)
		{
			using (SqliteCommand command = connection.CreateCommand())
			{
				command.CommandText = query;
				command.ExecuteNonQuery();
			}
		}

		private long ReadLong(SqliteCommand command)
		{
			long returnVal = 0;
			using (SqliteDataReader reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					returnVal = reader.GetInt64(0);
				}
			}
			return returnVal;
		}

		private SqlEvent ReadSqlEvent(SqliteCommand command)
		{
			SqlEvent ret = null;
			using (SqliteDataReader reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					// Columns are read in SELECT order: id, stream, content. An empty table leaves
					// ret null, which Work takes to mean there is nothing to send.
					ret = new SqlEvent(reader.GetString(0), reader.GetString(1), reader.GetString(2));
				}
			}
			return ret;
		}

		private void CloseAndDisposeConnection()
		{
			// Setting the field to null makes a second call do nothing, so every finally block can
			// call this unconditionally.
			if (connection != null)
			{
				connection.Close();
				connection.Dispose();
				connection = null;
			}
		}

		private bool CanPutEvent()
		{
			long databaseSizeInByte = DatabaseSize;
			// A database of 4,800,000 bytes (ratio about 0.92) logs a warning but still accepts
			// the event; at 5,242,880 bytes or more the event is rejected.
			if (databaseSizeInByte >= maxDbSize)
			{
				Debug.Log("Przekroczono limit bazy, nie wrzucam nowych eventów.");
                return false;
			}
			else if (databaseSizeInByte / (double)maxDbSize >= dbWarningThreshold)
			{ 
				Debug.Log("Baza prawie pełna!"); 
			}

			return true;
		}

		private void BindData(SqliteCommand command, params object[] parameters)
		{
			string query = command.CommandText;
			int index = 0;
			// Values are used left to right, one per match; more placeholders than values throw
			// IndexOutOfRangeException, and extra values are ignored.
			foreach (Match match in Regex.Matches(query, "(\\@\\w+) "))
			{
				command.Parameters.Add(new SqliteParameter(match.Groups[1].Value, parameters[index]));
				index++;
			}
		}
	}
}
