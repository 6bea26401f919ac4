/*
 * Supplies the hint lines shown after a mission level's title, keyed by level pack and level
 * index. GetTittles sends pack numbers 1 to 7 to one builder each. Each builder collects the lines
 * for the level and wraps each in a TittleInfo with a random value between -1 and 1 and a fixed 8.
 * A pack or level with no entry yields null, not an empty array.
 */
using UnityEngine;
using System.Collections.Generic;


public class HintsStorage{

	/// <summary>
	/// Packs count from 1 and levels from 0. LusterManager passes both exactly as LevelController
	/// gives them, and any pack outside 1 to 7 returns null.
	/// </summary>
	public static TittleInfo[] GetTittles(int levelpack, int level){
		switch(levelpack){
		case 1:
			return GetRunnersTittles(level);
		case 2:
			return GetBarriersTittles(level);
		case 3:
			return GetSheepTittles(level);
		case 4:
			return GetLiftersTittles(level);
		case 5:
			return GetRopersTittles(level);
		case 6:
			return GetBullsTittles(level);
		case 7:
			return GetHermesTittles(level);
		default:
			return null;
		}
	}

	private static TittleInfo[] GetRunnersTittles(int level){
		List<TittleInfo> ti = new List<TittleInfo>();
		List<string> texts = new List<string>();
		// Levels 0 to 9 of this pack have one or two lines each, and two lines become two
		// TittleInfo entries in the order they were added.
		switch(level){
		case 0:
			texts.Add("Tap to jump");
			break;
		case 1:
			texts.Add("Long tap to");
			texts.Add("hight jump");
			break;
		case 2:
			texts.Add("Tap and hold");
			texts.Add("to glide");
			break;
		case 3:
			texts.Add("Controll jump lenght");
			break;
		case 4:
			texts.Add("While jumping");
			texts.Add("tap again to glide");
			break;
		case 5:
			texts.Add("Springy heads!");
			break;
		case 6:
			texts.Add("Test yourself!");
			break;
		case 7:
			texts.Add("violence is not");
			texts.Add("the only way");
			break;
		case 8:
			texts.Add("Born to fly");
			break;
		case 9:
			texts.Add("Are you really");
			texts.Add("sharp?");
			break;
		// Returning here skips building the list, so levels past 9 get null, which the caller
		// passes on to TittleManager unchanged.
		default:
			return null;
		}
		foreach(string str in texts){
			// The float overload of Random.Range may return either bound, so each line gets its
			// own value in [-1, 1]. Every builder below repeats this step.
			ti.Add(new TittleInfo(str, Random.Range(-1f, 1f), 8f));
		}
		return ti.ToArray();
	}

	private static TittleInfo[] GetBarriersTittles(int level){
		List<TittleInfo> ti = new List<TittleInfo>();
		List<string> texts = new List<string>();
		// This pack has hints only for levels 0, 1, 3, 4 and 6. Levels 2 and 5 fall to default and
		// return null.
		switch(level){
		case 0:
			texts.Add("Beware of bariers!");
			break;
		case 1:
			texts.Add("Use the interaction");
			break;
		case 3:
			texts.Add("Control glide width");
			break;
		case 4:
			texts.Add("Try yourself");
			break;
		case 6:
			texts.Add("Think, you're tought?");
			break;
		default:
			return null;
		}
		foreach(string str in texts){
			ti.Add(new TittleInfo(str, Random.Range(-1f, 1f), 8f));
		}
		return ti.ToArray();
	}

	private static TittleInfo[] GetSheepTittles(int level){
		List<TittleInfo> ti = new List<TittleInfo>();
		List<string> texts = new List<string>();
		// This pack and the four after it each have two lines for level 0 and nothing for any
		// other level.
		switch(level){
		case 0:
			texts.Add("Beware!");
			texts.Add("Sheeps are evil!");
			break;
		default:
			return null;
		}
		foreach(string str in texts){
			ti.Add(new TittleInfo(str, Random.Range(-1f, 1f), 8f));
		}
		return ti.ToArray();
	}

	private static TittleInfo[] GetLiftersTittles(int level){
		List<TittleInfo> ti = new List<TittleInfo>();
		List<string> texts = new List<string>();
		switch(level){
		case 0:
			texts.Add("Beware!");
			texts.Add("Lifters are evil!");
			break;
		default:
			return null;
		}
		foreach(string str in texts){
			ti.Add(new TittleInfo(str, Random.Range(-1f, 1f), 8f));
		}
		return ti.ToArray();
	}

	private static TittleInfo[] GetRopersTittles(int level){
		List<TittleInfo> ti = new List<TittleInfo>();
		List<string> texts = new List<string>();
		switch(level){
		case 0:
			texts.Add("Beware!");
			texts.Add("Ropers are evil!");
			break;
		default:
			return null;
		}
		foreach(string str in texts){
			ti.Add(new TittleInfo(str, Random.Range(-1f, 1f), 8f));
		}
		return ti.ToArray();
	}

	private static TittleInfo[] GetBullsTittles(int level){
		List<TittleInfo> ti = new List<TittleInfo>();
		List<string> texts = new List<string>();
		switch(level){
		case 0:
			texts.Add("Beware!");
			texts.Add("Bulls are evil!");
			break;
		default:
			return null;
		}
		foreach(string str in texts){
			ti.Add(new TittleInfo(str, Random.Range(-1f, 1f), 8f));
		}
		return ti.ToArray();
	}

	private static TittleInfo[] GetHermesTittles(int level){
		List<TittleInfo> ti = new List<TittleInfo>();
		List<string> texts = new List<string>();
		switch(level){
		case 0:
			texts.Add("Beware!");
			texts.Add("Hermes are super-duper evil!");
			break;
		default:
			return null;
		}
		foreach(string str in texts){
			ti.Add(new TittleInfo(str, Random.Range(-1f, 1f), 8f));
		}
		return ti.ToArray();
	}
}
