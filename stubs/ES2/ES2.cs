// Stand-in for Easy Save 2 (ES2): strings saved and loaded by key, one file per key in the default save folder under Application.persistentDataPath.
using System;
using System.IO;

public static class ES2
{
	/// <summary>The default save folder; DeleteDefaultFolder removes it with everything saved in it.</summary>
	static string DefaultFolder
	{
		get { return Path.Combine(UnityEngine.Application.persistentDataPath, "ES2"); }
	}

	static string PathFor(string identifier)
	{
		return Path.Combine(DefaultFolder, identifier);
	}

	public static void Save<T>(T data, string identifier)
	{
		Directory.CreateDirectory(DefaultFolder);
		using (FileStream stream = File.Create(PathFor(identifier)))
		{
			new ES2Writer(stream).Write((string)(object)data);
		}
	}

	public static T Load<T>(string identifier)
	{
		using (FileStream stream = File.OpenRead(PathFor(identifier)))
		{
			return (T)(object)new ES2Reader(stream).Read_string();
		}
	}

	public static bool Exists(string identifier)
	{
		return File.Exists(PathFor(identifier));
	}

	public static void Delete(string identifier)
	{
		if (File.Exists(PathFor(identifier)))
		{
			File.Delete(PathFor(identifier));
		}
	}

	public static void DeleteDefaultFolder()
	{
		if (Directory.Exists(DefaultFolder))
		{
			Directory.Delete(DefaultFolder, true);
		}
	}
}

/// <summary>Writes and reads one type of value for ES2.</summary>
public abstract class ES2Type
{
	public byte key;

	protected ES2Type(Type type)
	{
	}

	public abstract void Write(object data, ES2Writer writer);
	public abstract object Read(ES2Reader reader);
}

public sealed class ES2_float : ES2Type
{
	public ES2_float() : base(typeof(float)) { }

	public override void Write(object data, ES2Writer writer)
	{
		writer.Write((float)data);
	}

	public override object Read(ES2Reader reader)
	{
		return reader.Read_float();
	}
}

public class ES2Writer
{
	readonly BinaryWriter writer;

	public ES2Writer(Stream stream)
	{
		writer = new BinaryWriter(stream);
	}

	public void Write(byte value) { writer.Write(value); }
	public void Write(int value) { writer.Write(value); }
	public void Write(float value) { writer.Write(value); }
	public void Write(string value) { writer.Write(value); }

	/// <summary>An array of floats (the one kind saved): its length, then each element.</summary>
	public void Write<T>(T[] values)
	{
		writer.Write(values.Length);
		foreach (T value in values)
		{
			Write((float)(object)value);
		}
	}
}

public class ES2Reader
{
	readonly BinaryReader reader;

	public ES2Reader(Stream stream)
	{
		reader = new BinaryReader(stream);
	}

	public byte Read_byte() { return reader.ReadByte(); }
	public int Read_int() { return reader.ReadInt32(); }
	public float Read_float() { return reader.ReadSingle(); }
	public string Read_string() { return reader.ReadString(); }

	/// <summary>An array written by ES2Writer.Write&lt;T&gt;(T[]), each element read by the given type.</summary>
	public T[] ReadArray<T>(ES2Type type)
	{
		T[] values = new T[reader.ReadInt32()];
		for (int i = 0; i < values.Length; i++)
		{
			values[i] = (T)type.Read(this);
		}
		return values;
	}
}
