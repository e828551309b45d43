using System.Linq;

/// <summary>
/// Unlock progress of one story chapter: the highest level number of the chapter that the server's
/// map list shows unlocked, or the last known one (store "Map") while there is no list.
/// </summary>
public class ChapterUnlockIndexModel
{
	const string STORE = "Map";

	public ChapterUnlockIndexModel(string chapter)
	{
		Chapter = chapter;
	}

	public string Chapter { get; private set; }

	public int CurrentUnlockIndex
	{
		get
		{
			int saved = xDataPrefs.Get(STORE, "UnlockIndex_" + Chapter, 0);
			if (ServerData.mapInstance == null)
			{
				return saved;
			}
			int chapter = Chapter.ToChapterValue();
			int index = ServerData.mapInstance.Where(map => map.chapter == chapter && map.sections != null)
				.SelectMany(map => map.sections).Where(s => s.type == 0 && !s.isLock)
				.Select(s => s.level).DefaultIfEmpty(0).Max();
			if (index != saved)
			{
				xDataPrefs.Set(STORE, "UnlockIndex_" + Chapter, index);
			}
			return index;
		}
	}
}

public static class ChapterExtension
{
	/// <summary>
	/// The chapter key of the map dictionaries: the chapter number as text, 1 gives "1".
	/// </summary>
	public static string ToChapterString(this int chapter)
	{
		return chapter.ToString();
	}

	public static int ToChapterValue(this string chapter)
	{
		return int.Parse(chapter);
	}
}
