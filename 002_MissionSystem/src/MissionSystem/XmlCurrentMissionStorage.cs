/*
 * Persists the current mission as XML in CurrentMission.data under the persistent data path. Save
 * flattens a Mission into IDs and numbers. Load rebuilds it from the missions dictionary, the
 * categories loader's data and the completion format selector, so those must be filled before Load
 * runs. An unreadable, empty or stale save is reported as a null mission.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

namespace MissionSystem
{
	public class XmlCurrentMissionStorage : ICurrentMissionStorage
	{

		public class SerializedMission
		{
			public string Id;
			public int CurrentAmount;
			public int TargetAmount;
			public int TargetAmountDifficulty;
			public SerializedCategory[] CategoryElements;
			public string CompletionFormatId;
			public int TriesCount;

			public class SerializedCategory
			{
				public int CategoryId;
				public string ElementId;
				public string ElementData;

				/// <summary>
				/// XmlSerializer needs this public parameterless constructor to rebuild each
				/// category on load.
				/// </summary>
				public SerializedCategory() : this(0, string.Empty, string.Empty) { }

				public SerializedCategory(int categoryId, string elementId, string elementData)
				{
					CategoryId = categoryId;
					ElementId = elementId;
					ElementData = elementData;
				}
			}
		}

		private XmlSerializer serializer;

		public XmlCurrentMissionStorage()
		{
			serializer = new XmlSerializer(typeof(SerializedMission));
		}

		public void Load(DependencyContainer dependencyContainer, CurrentMissionLoadedCallback missionLoaded)
		{
			// OpenOrCreate gives a first run an empty new file. Deserializing that file throws
			// InvalidOperationException, which reports no saved mission.
			FileStream fileStream = new FileStream(Application.persistentDataPath + "/CurrentMission.data", FileMode.OpenOrCreate);
			try
			{
				SerializedMission serializedMission = serializer.Deserialize(fileStream) as SerializedMission;
				// A saved id that no longer exists in the mission dictionary or the categories data
				// reports no saved mission, as an unreadable file does.
				Mission currentMission = dependencyContainer.GetInstance<MissionsDictionary>()[serializedMission.Id];
				currentMission.SetTargetAmount(serializedMission.TargetAmount,
					serializedMission.TargetAmountDifficulty);
				currentMission.CurrentAmount = serializedMission.CurrentAmount;
				// A mission ID or category number missing from the categories data throws
				// KeyNotFoundException, which also yields null.
				var categories = dependencyContainer.GetInstance<IMissionCategoriesLoader>().MissionCategories[serializedMission.Id];
				for (int cat = 0; cat < serializedMission.CategoryElements.Length; cat++)
				{
					int categoryId = serializedMission.CategoryElements[cat].CategoryId;
					string elementId = serializedMission.CategoryElements[cat].ElementId;
					string elementData = serializedMission.CategoryElements[cat].ElementData;
					// First tries an exact match on element ID plus saved data, the same
					// concatenation Save stores as two fields.
					MissionCategoryValidatorData categoryDataToAdd = categories[categoryId].Find((validator) => {
						return validator.element.ParameterisedElemendId == elementId + elementData;
					});
					if (categoryDataToAdd == null)
					{
						// Falls back to the bare element ID, then writes the saved data into that
						// element. This changes the validator held in the categories loader's
						// data.
						categoryDataToAdd = categories[categoryId].Find((validator) => {
							return validator.element.ElementId == elementId;
						});
						if (categoryDataToAdd == null)
						{
							// The saved element is gone from the categories data: no saved mission.
							missionLoaded(null);
							return;
						}
						categoryDataToAdd.element.ElementData = elementData;
					}
					currentMission.AddCategory(categoryDataToAdd.element);
				}

				dependencyContainer.GetInstance<MissionCompletionFormatSelector>().SetCompletionFormatFor(currentMission,
					serializedMission.CompletionFormatId);
				// Set after the selector call, so the count goes to the format the mission holds
				// after that call.
				currentMission.CompletionFormat.AttempCount = serializedMission.TriesCount;

				if (missionLoaded != null)
				{
					missionLoaded(currentMission);
				}
			}
			catch (XmlException)
			{
				missionLoaded(null);
			}
			catch (System.InvalidOperationException)
			{
				missionLoaded(null);
			}
			catch (System.Collections.Generic.KeyNotFoundException)
			{
				missionLoaded(null);
			}
			finally
			{
				// Runs on every path, including the early return above.
				fileStream.Close();
			}
        }

		private void save(SerializedMission serializedMission)
		{
			FileStream fileStream = null;
			try
			{
				// FileMode.Create replaces any earlier save. Every exception is swallowed, so a
				// failed write raises nothing and may leave the old save already truncated.
				fileStream = new FileStream(Application.persistentDataPath + "/CurrentMission.data", FileMode.Create);
				serializer.Serialize(fileStream, serializedMission);
			}
			catch (System.Exception)
			{
			}
			finally
			{
				if (fileStream != null)
					fileStream.Close();
			}
		}

		public void Save(Mission currentMission)
		{
			SerializedMission serializedMission = new SerializedMission();
			serializedMission.Id = currentMission.Id;
			serializedMission.TargetAmount = currentMission.TargetAmount;
			serializedMission.CurrentAmount = currentMission.CurrentAmount;
			serializedMission.TargetAmountDifficulty = currentMission.TargetAmountDifficulty;
			// Each category is stored as its number, element ID and element data, which is what
			// Load needs to find its validator again.
			serializedMission.CategoryElements = new SerializedMission.SerializedCategory[currentMission.Categories.Count];
			for (int i = 0; i < currentMission.Categories.Count; i++)
			{
				serializedMission.CategoryElements[i] = new SerializedMission.SerializedCategory(
					currentMission.Categories[i].CategoryId, currentMission.Categories[i].ElementId, currentMission.Categories[i].ElementData);
			}
			serializedMission.CompletionFormatId = currentMission.CompletionFormat.Id;
			serializedMission.TriesCount = currentMission.CompletionFormat.AttempCount;

			save(serializedMission);
		}
	}
}
