using System;
using System.CodeDom.Compiler;

namespace SimpleJson
{
	[GeneratedCode("simple-json", "1.0.0")]
	public interface IJsonSerializerStrategy
	{
		/// <summary>
		/// Try to convert the specified input to a value that is directly JSON serializable
		/// </summary>
		/// <param name="input"></param>
		/// <param name="output"></param>
		/// <returns>True if the object was converted or if it's null, false otherwise</returns>
		bool TrySerializeNonPrimitiveObject(object input, out object output);
		/// <summary>
		/// Deserialize an object from a type originating from JSON into anther type
		/// </summary>
		/// <param name="value"></param>
		/// <param name="type"></param>
		/// <returns></returns>
		object DeserializeObject(object value, Type type);

	}
}
