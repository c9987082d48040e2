/*
 * Serializes subclasses by reflection. Each subclass passes its current version and the names of
 * the fields to store. Save writes the version and then each field's value, tagged with a type
 * code. Load reads them back into the fields by name in the same sorted order. If a different
 * version is found, the subclass's Baptize reads that older layout instead, and Baptized stays
 * true until the next Save or Create. Nested CFileData objects and generic lists are written
 * inline: a nested object carries a TFileData code before its own versioned data. A list carries
 * an element code and a count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using SolviZa.ZucchiniCore;

namespace SolviZa.ZucchiniTablet
{
	/// <summary>
	/// Reflection-based versioned save format. The file holds a version int, then each listed field
	/// in invariant-culture name order, each tagged with a type code.
	/// </summary>
	internal abstract class CFileData
	{
		/// <summary>
		/// These numbers are written to files, so changing an existing value makes earlier files
		/// unreadable.
		/// </summary>
		private enum TSupportedTypes
		{
			Int = 0,
			Double = 1,
			Bool = 2,
			String = 3,
			Blob = 4,
			Guid = 5,
			DateTime = 6,
			FileData = 7,
			Meta_Array = 8
		}

		/// <summary>
		/// Private fields are included, so backing fields such as _ToneGroup can be listed.
		/// GetField does not return private fields declared in a base class of the runtime type, so
		/// listed fields must be declared on the subclass itself or be non-private.
		/// </summary>
		private const BindingFlags FieldFlags =
			BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		#region Protected members

		protected readonly int LatestVersion;

		protected bool Baptized
		{
			get { return _Baptized; }
		}

		#endregion

		#region Private members

		/// <summary>
		/// The sort fixes the on-disk order whatever order the constructor received. Adding or
		/// renaming a listed field therefore changes the layout, and files written before the
		/// change can then be read only through Baptize under another version number.
		/// </summary>
		private readonly IEnumerable<string> FieldNames;
		/// <summary>
		/// Set by Load when it hands off to Baptize. Cleared by Save and Create.
		/// </summary>
		private bool _Baptized;

		#endregion

		public CFileData(int latestVersion_, params string[] fieldNames_)
		{
			LatestVersion = latestVersion_;

			List<string> sortedNames = new List<string>(fieldNames_.Length);
			sortedNames.AddRange(fieldNames_);
			sortedNames.Sort(StringComparer.InvariantCulture);
			FieldNames = sortedNames;
		}

		/// <summary>
		/// Called with the version just read, with the reader positioned directly after that
		/// version int.
		/// </summary>
		protected abstract void Baptize(int dirtyVersion, CFileReadWrite fileReadWrite);

		public abstract bool AnyMemberBaptized();

		public virtual void Create()
		{
			_Baptized = false;
		}

		#region Saving

		public void Save(CFileReadWrite fileReadWrite)
		{
			fileReadWrite.WriteInt(LatestVersion);

			foreach (string fieldName in FieldNames)
			{
				FieldInfo field = GetType().GetField(fieldName, FieldFlags);
				// A listed field must not be null at save time, because SaveValue calls GetType on
				// it.
				SaveValue(fileReadWrite, field.GetValue(this), true);
			}

			_Baptized = false;
		}

		private void SaveValue(CFileReadWrite fileReadWrite, object value, bool writeTypeCode)
		{
			// The code comes from the runtime type, not the declared field type, so a field
			// holding a List<int> is written as Meta_Array.
			TSupportedTypes typeCode = GetTypeCode(value.GetType());
			if (writeTypeCode)
				fileReadWrite.WriteInt((int)typeCode);

			switch (typeCode)
			{
				case TSupportedTypes.Int: fileReadWrite.WriteInt((int)value); break;
				case TSupportedTypes.Blob: fileReadWrite.WriteBlob((byte[])value); break;
				case TSupportedTypes.Bool: fileReadWrite.WriteBool((bool)value); break;
				case TSupportedTypes.Double: fileReadWrite.WriteDouble((double)value); break;
				case TSupportedTypes.Guid: fileReadWrite.WriteGuid((Guid)value); break;
				case TSupportedTypes.String: fileReadWrite.WriteString((string)value); break;
				case TSupportedTypes.DateTime: fileReadWrite.WriteDateTime((DateTime)value); break;
				case TSupportedTypes.FileData: SaveFileData(fileReadWrite, (CFileData)value); break;
				case TSupportedTypes.Meta_Array:
					// writeTypeCode is false only for list elements, so a list inside a list is
					// rejected here.
					if (!writeTypeCode)
						throw new Exception("Array recursion not supported in file save/load.");
					SaveArray(fileReadWrite, (IList)value);
					break;
				default: throw new Exception("Unexpected type code: " + typeCode);
			}
		}

		private TSupportedTypes GetTypeCode(Type type)
		{
			if (type == typeof(int))
				return TSupportedTypes.Int;
			if (type == typeof(double))
				return TSupportedTypes.Double;
			if (type == typeof(bool))
				return TSupportedTypes.Bool;
			if (type == typeof(string))
				return TSupportedTypes.String;
			if (type == typeof(byte[]))
				return TSupportedTypes.Blob;
			if (type == typeof(Guid))
				return TSupportedTypes.Guid;
			if (type == typeof(DateTime))
				return TSupportedTypes.DateTime;
			// The order of checks matters: byte[] also implements IList, but it is caught by the
			// earlier Blob test and stored as a blob.
			if (typeof(CFileData).IsAssignableFrom(type))
				return TSupportedTypes.FileData;
			if (typeof(IList).IsAssignableFrom(type))
				return TSupportedTypes.Meta_Array;

			throw new Exception("Unsupported file field type: " + type);
		}

		private void SaveArray(CFileReadWrite fileReadWrite, IList array)
		{
			// The element type is taken from the first generic argument, so only generic lists
			// such as List<T> can be stored. An empty list still records its element code and a
			// count of 0.
			Type elementType = array.GetType().GetGenericArguments()[0];
			TSupportedTypes elementCode = GetTypeCode(elementType);

			fileReadWrite.WriteInt((int)elementCode);
			fileReadWrite.WriteInt(array.Count);

			// For nested-object lists, the concrete subclass code is written once so ReadList can
			// build List<T> of that type. Each element then also writes its own code through
			// SaveFileData.
			if (elementCode == TSupportedTypes.FileData)
				fileReadWrite.WriteInt((int)FileDataTypes.GetEnumFromType(elementType));

			foreach (object element in array)
				SaveValue(fileReadWrite, element, false);
		}

		private void SaveFileData(CFileReadWrite fileReadWrite, CFileData value)
		{
			fileReadWrite.WriteInt((int)FileDataTypes.GetEnumFromType(value.GetType()));
			// The nested object writes its own LatestVersion, so each nested type is versioned on
			// its own. Its Baptized flag is cleared as well.
			value.Save(fileReadWrite);
		}

		#endregion

		#region Loading

		/// <summary>
		/// An older version lets the subclass Baptize, which reads the rest in that version's
		/// layout. With versionRead the version counts as read already, as it is for the older
		/// layout's data that Baptize loads.
		/// </summary>
		public void Load(CFileReadWrite fileReadWrite, bool versionRead = false)
		{
			// With versionRead, LatestVersion is used as the version, so the check below passes
			// and the fields are read directly.
			int version = versionRead ? LatestVersion : fileReadWrite.ReadInt();
			if (version != LatestVersion)
			{
				// The fields are not read here. Baptize must consume the whole older layout and
				// fill the fields itself.
				Baptize(version, fileReadWrite);
				_Baptized = true;
				return;
			}

			foreach (string fieldName in FieldNames)
			{
				FieldInfo field = GetType().GetField(fieldName, FieldFlags);
				object value = ReadValue(fileReadWrite);
				// The stored value must be assignable to the field's type. Lists come back as
				// List<T> of the recorded element type, and FileData values as the recorded
				// subclass.
				field.SetValue(this, value);
			}
		}

		private object ReadValue(CFileReadWrite fileReadWrite)
		{
			// Any int casts to the enum. Unknown codes reach the default case and throw.
			TSupportedTypes typeCode = (TSupportedTypes)fileReadWrite.ReadInt();
			return ReadTypedValue(fileReadWrite, typeCode, true);
		}

		private object ReadTypedValue(CFileReadWrite fileReadWrite, TSupportedTypes typeCode, bool allowArrays)
		{
			switch (typeCode)
			{
				case TSupportedTypes.Int: return fileReadWrite.ReadInt();
				case TSupportedTypes.Blob: return fileReadWrite.ReadBlob();
				case TSupportedTypes.Bool: return fileReadWrite.ReadBool();
				case TSupportedTypes.Double: return fileReadWrite.ReadDouble();
				case TSupportedTypes.Guid: return fileReadWrite.ReadGuid();
				case TSupportedTypes.String: return fileReadWrite.ReadString();
				case TSupportedTypes.DateTime: return fileReadWrite.ReadDateTime();
				case TSupportedTypes.FileData: return ReadFileData(fileReadWrite);
				case TSupportedTypes.Meta_Array:
					if (!allowArrays)
						throw new Exception("Array recursion not supported in file save/load.");
					return ReadList(fileReadWrite);
				default: throw new Exception("Unexpected type code: " + typeCode);
			}
		}

		private CFileData ReadFileData(CFileReadWrite fileReadWrite)
		{
			TFileData dataType = (TFileData)fileReadWrite.ReadInt();
			Type type = FileDataTypes.GetTypeFromEnum(dataType);

			// Needs a parameterless constructor. Create is not called, so the new object's fields
			// come only from its own Load, including its own version check and possible Baptize.
			CFileData data = (CFileData)Activator.CreateInstance(type);
			data.Load(fileReadWrite);
			return data;
		}

		private IList ReadList(CFileReadWrite fileReadWrite)
		{
			// Reads in the same order SaveArray writes: element code, count, then, for nested
			// objects only, the subclass code.
			TSupportedTypes elementCode = (TSupportedTypes)fileReadWrite.ReadInt();
			int count = fileReadWrite.ReadInt();

			Type elementType;
			// There is no Meta_Array case, so a nested list fails here as an unsupported array
			// type.
			switch (elementCode)
			{
				case TSupportedTypes.Blob: elementType = typeof(byte[]); break;
				case TSupportedTypes.Bool: elementType = typeof(bool); break;
				case TSupportedTypes.Double: elementType = typeof(double); break;
				case TSupportedTypes.Guid: elementType = typeof(Guid); break;
				case TSupportedTypes.Int: elementType = typeof(int); break;
				case TSupportedTypes.String: elementType = typeof(string); break;
				case TSupportedTypes.DateTime: elementType = typeof(DateTime); break;
				case TSupportedTypes.FileData:
					TFileData dataType = (TFileData)fileReadWrite.ReadInt();
					elementType = FileDataTypes.GetTypeFromEnum(dataType);
					break;
				default: throw new Exception("Unsupported array type: " + elementCode);
			}

			// A typed List<elementType> is built, not a plain list, so SetValue can assign it to a
			// field of that List<T> type.
			Type listType = typeof(List<>).MakeGenericType(elementType);
			IList list = (IList)Activator.CreateInstance(listType);

			for (int i = 0; i < count; i++)
				list.Add(ReadTypedValue(fileReadWrite, elementCode, false));

			return list;
		}

		#endregion
	}
}
