/*
 * Maps spreadsheet ID strings to runtime types through three serialized arrays, one per kind of
 * entry. Each public getter passes its array and its own error message to one shared linear
 * search.
 */
using System;
using UnityEngine;

[CreateAssetMenu]
public class GSIdTypeDictionary : ScriptableObject
{
	[Serializable]
	public class TypeConversionData
	{
		public string Id;
		public string TypeName;
		/// <summary>
		/// Resolves TypeName again on every read through Type.GetType, which returns null when the
		/// name cannot be resolved.
		/// </summary>
		public Type Type { get { return Type.GetType(TypeName); } }
	}

	public TypeConversionData[] CompletionFormatTypeDictionary;
	public TypeConversionData[] CategoriesTypeDictionary;
	public TypeConversionData[] MissionsTypeDictionary;

	public Type GetCompletionFormatTypeById(string id)
	{
		return getTypeWithId(id, CompletionFormatTypeDictionary, "Completion format with ID" + id + " not found");
	}

	public Type GetCategoryTypeById(string id)
	{
		return getTypeWithId(id, CategoriesTypeDictionary, "Category with ID " + id + " not found");
	}

	public Type GetMissionTypeById(string id)
	{
		return getTypeWithId(id, MissionsTypeDictionary, "Mission with ID " + id + " not found");
	}

	private Type getTypeWithId(string id, TypeConversionData[] container, string errorMessage)
	{
		int i = 0;
		// Stops at the first entry whose Id equals id, so the earliest of duplicate IDs wins. When
		// nothing matches, i ends at Length, which logs the error and returns null.
		for (; i < container.Length && container[i].Id != id; i++) ;
		if (i == container.Length)
			Debug.LogError(errorMessage);

		return i < container.Length ? container[i].Type : null;
	}
}
