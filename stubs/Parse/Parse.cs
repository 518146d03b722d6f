// Stand-in for the Parse .NET/Unity SDK (namespace Parse): objects kept in an in-memory store in this process; no user signs in (the game never does), so CurrentUser stays null; every task is returned already completed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Parse
{
	public class ParseException : Exception
	{
		public enum ErrorCode { ObjectNotFound = 101 }

		public ErrorCode Code { get; private set; }

		public ParseException(ErrorCode code, string message) : base(message) { Code = code; }
	}

	public class ParseObject
	{
		static readonly Dictionary<string, Dictionary<string, object>> store = new Dictionary<string, Dictionary<string, object>>();
		static int nextId;
		Dictionary<string, object> data = new Dictionary<string, object>();

		public string ObjectId { get; private set; }
		/// <summary>
		/// Always true in this stub; in the Parse SDK an object created without data reports false
		/// until it is fetched.
		/// </summary>
		public bool IsDataAvailable { get { return true; } }

		public object this[string key]
		{
			get { return data[key]; }
			set { data[key] = value; }
		}

		public bool TryGetValue<T>(string key, out T result)
		{
			object value;
			result = default(T);
			if (!data.TryGetValue(key, out value))
				return false;
			try
			{
				result = (T)Convert(value, typeof(T));
				return true;
			}
			catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException)
			{
				return false;
			}
		}

		static object Convert(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value))
				return value;
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IList<>) && value is IEnumerable)
			{
				Type element = type.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
				foreach (object item in (IEnumerable)value)
					list.Add(Convert(item, element));
				return list;
			}
			return System.Convert.ChangeType(value, type);
		}

		public Task SaveAsync()
		{
			if (ObjectId == null)
				ObjectId = (++nextId).ToString("x8");
			store[ObjectId] = new Dictionary<string, object>(data);
			return Task.FromResult(true);
		}

		internal bool Fetch()
		{
			Dictionary<string, object> saved;
			if (ObjectId == null || !store.TryGetValue(ObjectId, out saved))
				return false;
			data = new Dictionary<string, object>(saved);
			return true;
		}
	}

	public class ParseUser : ParseObject
	{
		public static ParseUser CurrentUser { get; private set; }
		public bool IsAuthenticated { get { return CurrentUser == this; } }

		public static void LogOut()
		{
			CurrentUser = null;
		}
	}

	public class ParseFile
	{
		/// <summary>
		/// Uploads nothing and completes at once; the SDK's SaveAsync sends the file's contents to
		/// the server.
		/// </summary>
		public Task SaveAsync() { return Task.FromResult(true); }
	}

	public static class ParseExtensions
	{
		public static Task<T> FetchAsync<T>(this T obj) where T : ParseObject
		{
			if (!obj.Fetch())
				return Task.FromException<T>(new ParseException(ParseException.ErrorCode.ObjectNotFound, "object not found"));
			return Task.FromResult(obj);
		}
	}
}
