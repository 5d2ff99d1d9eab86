/*
 * Turns JSON text into typed objects by letting SimpleJson build a tree of JsonObject, JsonArray
 * and leaf values, then walking that tree recursively against the requested type. ParseJson picks
 * the handler by node kind. Objects become dictionaries or instances whose public fields are
 * filled by name. Arrays become dictionaries of Key/Value pairs, lists, arrays, or any generic
 * type with a matching Add method. Leaves go through ParsePrimitive's numeric, bool, enum and Type
 * conversions. Failures are logged and replaced with defaults or null instead of propagating.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using SimpleJson;
using UnityEngine;


public class JsonParser
{
	public static string ConvertObjectToJson( object objectSource )
	{
		return SimpleJson.SimpleJson.SerializeObject(objectSource);
	}
	
	public static T ConvertJsonToObject<T>( string jsonSource )
	{
		// Exceptions that escape the recursive parse are logged, and default(T) is returned. This
		// includes casting a null result to a value type.
		try
		{
			return (T)JsonParser.ParseJson(typeof(T),SimpleJson.SimpleJson.DeserializeObject(jsonSource));
		}catch(Exception e)
		{
			Debug.LogError(e);
			return default(T);
		}
	}
	
	private static object ParseJson( Type destinationType, object jsonSource )
	{
		try {
			if( jsonSource == null )
			{
				return null;
			}
			
			// These are exact type checks, so only JsonObject and JsonArray nodes reach the
			// structured parsers. Anything else is treated as a leaf.
			if( jsonSource.GetType() == typeof(JsonObject) )
			{
				return JsonParser.ParseJsonObject(destinationType,jsonSource as JsonObject);
			}
			
			if( jsonSource.GetType() == typeof( JsonArray ) ) 
			{
				return JsonParser.ParseJsonArray(destinationType,jsonSource as JsonArray);
			}
			
			return JsonParser.ParsePrimitive(destinationType,jsonSource);
		
		} catch(System.Exception e)
		{
			Debug.LogError(string.Format("{0}:{1}",destinationType,jsonSource));
			Debug.LogError(e);
			
			// After logging, value-type targets get a fresh default such as 0 or false, and
			// reference types get null.
			if( destinationType.IsValueType ) //Primitive
			{
				return Activator.CreateInstance(destinationType); //Just create an empty default value
			}
			
			return null;
		}
	}
	
	//Primitives
	private static object ParsePrimitive( Type destinationType, object jsonSource )
	{
		// Matching runtime types pass through unchanged. The conversions below start from long,
		// double and string leaf values.
		if( destinationType == jsonSource.GetType() ) //Already good
		{
			return jsonSource;
		}
		
		//Special cases
		if( destinationType == typeof(int) && jsonSource.GetType() == typeof(long) )
		{
			// The narrowing cast is unchecked by default, so 4294967297 wraps to 1 rather than
			// failing.
			return (int)(long)jsonSource;
		}
		
		if( destinationType == typeof(string) && jsonSource.GetType() == typeof(long) )
		{
			return ((long)jsonSource).ToString();
		}
		
		if( destinationType == typeof(float) && jsonSource.GetType() == typeof(double) )
		{
			return (float)(double)jsonSource;
		}
		
		if( destinationType == typeof(float) && jsonSource.GetType() == typeof(long) )
		{
			return (float)(long)jsonSource;
		}
		
		if( destinationType == typeof(bool) && jsonSource.GetType() == typeof(long) )
		{
			return ((long)jsonSource) == 0 ? false : true;
		}
		
		if( destinationType == typeof(bool) && jsonSource.GetType() == typeof(string) )
		{
			// "0" and "false" in any letter case give false. Every other string, including "no",
			// gives true.
			return ((string)jsonSource) == "0" || ((string)jsonSource).ToLower() == "false" ? false : true;
		}
		
		if( destinationType == typeof(double) && jsonSource.GetType() == typeof(long) )
		{
			return (double)(long)jsonSource;
		}
		
		// For non-string targets, an empty string or "null" in any case yields null before numeric
		// or enum parsing is tried.
		if( destinationType != typeof(string) && jsonSource.GetType() == typeof(string) )
		{
			//If empty string in json. Just return null
			if( ((string)jsonSource) == string.Empty || ((string)jsonSource).ToUpper() == "NULL" )
			{
				return null;
			}
		}
		
		if( destinationType == typeof(int) && jsonSource.GetType() == typeof(string) )
		{
			// The string is parsed as a double and then truncated toward zero, so "3.9" gives 3
			// and "1e3" gives 1000.
			return (int)Convert.ToDouble(jsonSource, CultureInfo.InvariantCulture);
		}
		
		if( destinationType == typeof(float) && jsonSource.GetType() == typeof(string) )
		{
			return (float)Convert.ToDouble(jsonSource, CultureInfo.InvariantCulture);
		}
		
		if( destinationType == typeof(double) && jsonSource.GetType() == typeof(string) )
		{
			return Convert.ToDouble(jsonSource, CultureInfo.InvariantCulture);
		}
		
		if( destinationType.IsEnum && jsonSource.GetType() == typeof(string) )
		{
			// Enum.Parse is case-sensitive here. An unknown name throws, and ParseJson turns that
			// into the enum's default value.
			return Enum.Parse(destinationType,(string)jsonSource);
		}
		
		if( destinationType.IsEnum && jsonSource.GetType() == typeof(long) )
		{
			return Enum.ToObject(destinationType,(int)(long)jsonSource);
		}
		
		if( destinationType.IsEnum && jsonSource.GetType() == typeof(int) )
		{
			return Enum.ToObject(destinationType,(int)jsonSource);
		}
		
		// Value-type targets with no matching case get their default, so a double node for an int
		// field becomes 0.
		if( destinationType.IsValueType ) //Primitive
		{
			return Activator.CreateInstance(destinationType); //Just create an empty default value
		}
		
		if( destinationType == typeof(Type) && jsonSource.GetType() == typeof(string) )
		{
			// An unresolvable type name falls back to typeof(object) instead of null.
			Type t = Type.GetType((string)jsonSource);
			
			if( t == null )
			{
				t = typeof(object);
			}
				
				return t;
		}
		
		Debug.LogError("JsonParser primitive mismatch: cannot convert " + jsonSource.ToString() + " of type " + jsonSource.GetType().ToString() + " to " + destinationType.ToString() );
		return null;
	}
	
	//Objects
	private static object ParseJsonObject( Type destinationType, JsonObject jsonSource )
	{
		// Dictionary targets take each JSON member as an entry. GetGenericArguments must supply
		// the key type and then the value type.
		if( typeof(IDictionary).IsAssignableFrom(destinationType) )
		{
			return JsonParser.ParseJsonObjectAsDictionary(destinationType,jsonSource);
		}
		
		if( jsonSource.ContainsKey("Type") ) //If the json specifies a type
		{
			// A "Type" member naming a type assignable to the declared one lets a field be built
			// as that subtype. Unknown or unrelated names fall back to the declared type.
			Type specifiedType = Type.GetType((string)jsonSource["Type"]);
			
			if( specifiedType != null && destinationType.IsAssignableFrom(specifiedType) )
			{
				return JsonParser.ParseJsonObjectAsObject(specifiedType,jsonSource);
			}
		}
		
		return JsonParser.ParseJsonObjectAsObject(destinationType,jsonSource);
	}
	
	private static object ParseJsonObjectAsObject( Type destinationType, JsonObject jsonSource )
	{
		// The target needs a parameterless constructor. Keys are matched to public fields by exact
		// name, unmatched keys are skipped, and properties are never set.
		object obj = Activator.CreateInstance( destinationType );
		
		foreach (var item in jsonSource)
		{
			FieldInfo field = obj.GetType().GetField(item.Key);
			
			if( field != null )
			{
				field.SetValue(obj,JsonParser.ParseJson(field.FieldType,item.Value));
			}
		}
		
		return obj;
	}
	
	private static IDictionary ParseJsonObjectAsDictionary( Type destinationType, JsonObject jsonSource )
	{
		IDictionary dictionary = Activator.CreateInstance( destinationType ) as IDictionary;
		Type keyType = destinationType.GetGenericArguments()[0];
		Type valueType = destinationType.GetGenericArguments()[1];
		
		foreach (var item in jsonSource)
		{
			// Member names are strings, so non-string keys go through ParsePrimitive. For an int
			// key, "5" reaches the string-to-int case and becomes 5.
			dictionary[JsonParser.ParseJson(keyType,item.Key)] = JsonParser.ParseJson(valueType,item.Value);
		}
		
		return dictionary;
	}
	
	
	//Arrays
	private static object ParseJsonArray( Type destinationType, JsonArray jsonSource )
	{
		//Regular dictionary
		if( typeof(IDictionary).IsAssignableFrom(destinationType) )
		{
			return JsonParser.ParseJsonArrayAsDictionary(destinationType,jsonSource);
		}
		
		//Regular list
		if( typeof(IList).IsAssignableFrom(destinationType) )
		{
			// Arrays implement IList, so T[] targets take this path as well as List<T>.
			return JsonParser.ParseJsonArrayAsList(destinationType,jsonSource);
		}
		
		return JsonParser.ParseJsonArrayAsObject(destinationType,jsonSource);
	}
	
	private static IDictionary ParseJsonArrayAsDictionary( Type destinationType, JsonArray jsonSource )
	{
		IDictionary dictionary = Activator.CreateInstance( destinationType ) as IDictionary;
		Type keyType = destinationType.GetGenericArguments()[0];
		Type valueType = destinationType.GetGenericArguments()[1];

		// Each element must be an object carrying "Key" and "Value", which lets keys be any JSON
		// value. A non-object element makes the cast throw, and ParseJson then returns null.
		foreach( JsonObject item in jsonSource )
		{
			object parsedKey = item["Key"];
			object parsedValue = item["Value"];
			dictionary[JsonParser.ParseJson(keyType,parsedKey)] = JsonParser.ParseJson(valueType,parsedValue);
		}
		
		return dictionary;
	}
	
	private static IList ParseJsonArrayAsList( Type destinationType, JsonArray jsonSource )
	{
		// An array is filled through a list of its element type, then copied.
		Type elementType = destinationType.IsArray ? destinationType.GetElementType() : destinationType.GetGenericArguments()[0];
		IList list = Activator.CreateInstance( destinationType.IsArray ? typeof(List<>).MakeGenericType(elementType) : destinationType ) as IList;

		foreach( object item in jsonSource )
		{
			list.Add(JsonParser.ParseJson(elementType,item));
		}
		
		if( destinationType.IsArray )
		{
			// The array is sized from the collected count, so [1,2,3] parsed as int[] yields an
			// array of length 3.
			Array array = Array.CreateInstance(elementType, list.Count);
			list.CopyTo(array, 0);
			return array;
		}
		
		return list;
	}
	
	private static object ParseJsonArrayAsObject( Type destinationType, JsonArray jsonSource )
	{
		// This covers collections that are neither lists nor dictionaries by looking up a public
		// Add taking the first generic argument. Without one, the new instance is returned empty.
		object obj = Activator.CreateInstance( destinationType );
		
		Type elementType = destinationType.GetGenericArguments()[0]; //Search for a corresponding add method
		MethodInfo addMethod = destinationType.GetMethod("Add",new Type[]{elementType});
		
		if( addMethod != null )
		{
			foreach(object item in jsonSource)
			{
				addMethod.Invoke(obj,new object[]{JsonParser.ParseJson(elementType,item)});
			}
		}
				
		return obj;
	}
}
