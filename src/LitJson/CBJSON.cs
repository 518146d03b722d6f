/*
 * Declares delegate signatures for writing objects to a JsonWriter and converting input values,
 * plus member metadata and a five-value Condition enum.
 */
using System;

namespace LitJson
{
	internal delegate void ExporterFunc(object obj, JsonWriter writer);
	/// <summary>
	/// Generic counterpart of ExporterFunc that takes a typed value instead of object.
	/// </summary>
	public delegate void ExporterFunc<T>(T obj, JsonWriter writer);

	internal delegate object ImporterFunc(object input);
	public delegate TValue ImporterFunc<TJson, TValue>(TJson input);

	public delegate IJsonWrapper WrapperFactory();

	internal struct PropertyMetadata
	{
		public System.Reflection.MemberInfo Info;
		public bool IsField;
		public System.Type Type;
	}

	internal enum Condition
	{
		InArray = 0,
		InObject = 1,
		NotAProperty = 2,
		Property = 3,
		Value = 4
	}
}
