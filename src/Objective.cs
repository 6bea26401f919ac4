using System;
using System.Collections.Generic;

/// <summary>
/// One mission: a counter of a group of events ("RunnerHit", "CoinsTrial"...) that is complete when
/// its progress reaches the target. Global missions count across runs; the others ("in a run")
/// start again from zero at every run unless they were completed. Saved and loaded as JSON by
/// ObjectiveController.
/// </summary>
public class Objective
{
	private string id;
	private string groupId;
	private string name;
	private string description;
	private float progress;
	private float needProgress;
	private string[] needCompleated;
	private int award;
	private int ransom;
	private bool global;
	private bool periodical;
	private int difficult;
	private IconType icon;

	/// <param name="id">Unique ID, the key of the saved progress and slots.</param>
	/// <param name="groupId">The group of events that counts for it.</param>
	/// <param name="name">Short name.</param>
	/// <param name="description">Text shown to the player; %n% stands for the target.</param>
	/// <param name="progress">Progress at the start.</param>
	/// <param name="needProgress">The target.</param>
	/// <param name="needCompleated">IDs of the missions that must be completed first.</param>
	/// <param name="award">Coins paid on completion.</param>
	/// <param name="ransom">Coins to buy the completion.</param>
	/// <param name="global">Counts across runs.</param>
	/// <param name="periodical">May be given again after completion.</param>
	/// <param name="compleated">Starts completed.</param>
	/// <param name="difficult">Tier, 1 to 4 (the stars shown).</param>
	/// <param name="icon">Icon shown for it.</param>
	public Objective(string id, string groupId, string name, string description, float progress, float needProgress,
	                 string[] needCompleated, int award, int ransom, bool global, bool periodical, bool compleated,
	                 int difficult, IconType icon)
	{
		this.id = id;
		this.groupId = groupId;
		this.name = name;
		this.description = description;
		this.needProgress = needProgress;
		this.needCompleated = needCompleated ?? new string[0];
		this.award = award;
		this.ransom = ransom;
		this.global = global;
		this.periodical = periodical;
		this.difficult = difficult;
		this.icon = icon;
		Progress = compleated ? needProgress : progress;
	}

	public string ID
	{
		get { return id; }
	}

	public string GroupID
	{
		get { return groupId; }
	}

	/// <summary>
	/// The text with %n% replaced by the target, e.g. "Jump on Runner 5 times in a run".
	/// </summary>
	public string Description
	{
		get { return description.Replace("%n%", ((int)needProgress).ToString()); }
	}

	/// <summary>
	/// Kept between 0 and the target.
	/// </summary>
	public float Progress
	{
		get { return progress; }
		set { progress = Math.Max(0f, Math.Min(value, needProgress)); }
	}

	public float NeedProgress
	{
		get { return needProgress; }
	}

	public string[] NeedCompleated
	{
		get { return needCompleated; }
	}

	public int Award
	{
		get { return award; }
	}

	public int Ransom
	{
		get { return ransom; }
	}

	public bool Global
	{
		get { return global; }
	}

	public bool Periodical
	{
		get { return periodical; }
	}

	public int Difficult
	{
		get { return difficult; }
	}

	public IconType Icon
	{
		get { return icon; }
	}

	/// <summary>
	/// True while the mission is in one of the slots.
	/// </summary>
	public bool Active { get; set; }

	/// <summary>
	/// Progress has reached the target.
	/// </summary>
	public bool Comleated
	{
		get { return progress >= needProgress; }
	}

	/// <summary>
	/// Completes the mission at once (a bought completion).
	/// </summary>
	public void ForceSetComplete()
	{
		progress = needProgress;
	}

	/// <summary>
	/// The whole mission as a JSON object; its "i" field is the ID.
	/// </summary>
	public JSONObject SaveJSNON()
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("i", id);
		json.AddField("g", groupId);
		json.AddField("n", name);
		json.AddField("d", description);
		json.AddField("p", progress);
		json.AddField("np", needProgress);
		JSONObject needs = new JSONObject(JSONObject.Type.ARRAY);
		foreach (string need in needCompleated)
		{
			JSONObject item = new JSONObject(JSONObject.Type.STRING);
			item.str = need;
			needs.Add(item);
		}
		json.AddField("nc", needs);
		json.AddField("a", award);
		json.AddField("r", ransom);
		json.AddField("gl", global);
		json.AddField("pe", periodical);
		json.AddField("df", difficult);
		json.AddField("ic", icon.ToString());
		return json;
	}

	/// <summary>
	/// A mission made from the JSON SaveJSNON wrote.
	/// </summary>
	public static Objective LoadJSON(JSONObject json)
	{
		List<string> needs = new List<string>();
		JSONObject needsJson = json.GetField("nc");
		if (needsJson != null)
		{
			foreach (JSONObject item in needsJson.list)
			{
				needs.Add(item.str);
			}
		}
		return new Objective(
			GetString(json, "i"), GetString(json, "g"), GetString(json, "n"), GetString(json, "d"),
			GetNumber(json, "p"), GetNumber(json, "np"), needs.ToArray(),
			(int)GetNumber(json, "a"), (int)GetNumber(json, "r"),
			GetBool(json, "gl"), GetBool(json, "pe"), false,
			(int)GetNumber(json, "df"), (IconType)Enum.Parse(typeof(IconType), GetString(json, "ic")));
	}

	/// <summary>
	/// Takes the saved progress. A mission that is not global and was not completed starts again
	/// from zero, since it counts within one run.
	/// </summary>
	public void LoadProgressFromJSON(JSONObject json)
	{
		float saved = GetNumber(json, "p");
		Progress = (global || saved >= needProgress) ? saved : 0f;
	}

	private static string GetString(JSONObject json, string field)
	{
		JSONObject value = json.GetField(field);
		return value != null && value.str != null ? value.str : string.Empty;
	}

	private static float GetNumber(JSONObject json, string field)
	{
		JSONObject value = json.GetField(field);
		return value != null ? value.n : 0f;
	}

	private static bool GetBool(JSONObject json, string field)
	{
		JSONObject value = json.GetField(field);
		return value != null && value.b;
	}
}
