/*
 * Holds the store catalogue: item, group and slot definitions parsed from JSON text assets under
 * Resources and kept in dictionaries keyed by id. GetInstance builds the singleton and loads items
 * before groups and slots, because both of those look up item ids through GetInstance while they
 * parse. Each item's count and each slot's held item persist in player prefs under keys built from
 * the id. They are read at load and written on every change. Coin purchases go through
 * Stuff.Purchase, which refuses items that carry an app id.
 */
using System.Collections.Generic;

//==============================================================================================================================
// ===================================================[class InGameStorage]=======================================================
//==============================================================================================================================

namespace GameStore
{
using UnityEngine;
		

public class InGameStorage{
	
	private const string STUFF_FOLDER_PATH = "_appStore/_stuff";
	private const string STUFF_GROUP_FOLDER_PATH = "_appStore/_group";
	private const string SLOT_FOLDER_PATH = "_appStore/_slot";
		
	private static InGameStorage instance;
	/// <summary>
	/// Items keyed by their own id; stuffByAppID indexes the same objects by app id, for those
	/// items that have one.
	/// </summary>
	private Dictionary<string,Stuff> stuff = new Dictionary<string, Stuff>();
	private Dictionary<string,Stuff> stuffByAppID = new Dictionary<string, Stuff>();
	private Dictionary<string,StuffGroup> stuffGroup = new Dictionary<string, StuffGroup>();
	private Dictionary<string,Slot> slot = new Dictionary<string, Slot>();

	public InGameStorage ()
	{
	}
		
	public static InGameStorage GetInstance()
	{
		if (instance == null) {
			// The field is set before Load runs, so the nested GetInstance calls made while
			// parsing slots and groups get this half-loaded object and do not build another.
			instance = new InGameStorage ();
			instance.Load();
			instance.Enable();
			instance.Synchronize();
		}
		return instance;
	}
		
	~InGameStorage()
	{
		Disable ();
	}
		
	/// <summary>
	/// Returns null both for a null id and for an unknown one; slot and group loading rely on this
	/// for empty or stale references.
	/// </summary>
	public Stuff GetStuffByID(string id)
	{
		Stuff result = null;
		if (id != null) {
			stuff.TryGetValue (id, out result);
		}
		return result;
	}

	private void Load()
	{
		// Order matters: groups and slots resolve item ids while parsing, so items must already be
		// in the dictionary.
		LoadAllStuff(STUFF_FOLDER_PATH);
		LoadAllStuffGroup(STUFF_GROUP_FOLDER_PATH);
		LoadAllSlot(SLOT_FOLDER_PATH);
	}

	private void LoadAllStuff(string floderPath)
	{
		// Each TextAsset in the folder holds one JSON definition.
		Object[] resources = Resources.LoadAll(floderPath, typeof(TextAsset));
		
		foreach(TextAsset textAsset in resources){
			Stuff newStuff = Stuff.LoadFromJSON(textAsset.text);
			// Dictionary.Add throws on a duplicate id, and likewise on a duplicate app id below,
			// which stops the load.
			stuff.Add(newStuff.GetID(), newStuff);
			if (newStuff.GetAppId() != null) {
				stuffByAppID.Add (newStuff.GetAppId(), newStuff);
			}
		}
	}

	private void LoadAllStuffGroup(string floderPath)
	{
		Object[] resources = Resources.LoadAll(floderPath, typeof(TextAsset));
		
		foreach(TextAsset textAsset in resources){
			StuffGroup newGroup = StuffGroup.LoadFromJSON(textAsset.text);
			stuffGroup.Add(newGroup.GetID(), newGroup);
		}
	}

	private void LoadAllSlot(string floderPath)
	{
		Object[] resources = Resources.LoadAll(floderPath, typeof(TextAsset));
		
		foreach(TextAsset textAsset in resources){
			Slot newSlot = Slot.LoadFromJSON(textAsset.text);
			slot.Add(newSlot.GetID(), newSlot);
		}
	}

	public void CheckUser()
	{
	}
		
	public void Synchronize()
	{
	
	}

	public void RestorePurchase()
	{

	}
		
	private void Enable()
	{
	}
		
	private void Disable()
	{
	}
	
	private void productListRequestFailed( string error )
	{
	}
		
	private void receiptValidationSuccessful()
	{
	}
		
	private void receiptValidationFailed( string error )
	{
	}
	
	private void receiptValidationRawResponseReceived( string response )
	{
	}		
}


//==============================================================================================================================
// ===================================================[class Slot]================================================================
//==============================================================================================================================

public class Slot{
	private const string ID = "id";
	private const string NAME = "name";
	private const string STUFF_ID = "stuffID";
			
	/// <summary>
	/// A slot holds at most one item; stuff is null when the slot is empty.
	/// </summary>
	private string id;
	private string name;
	private Stuff stuff;
	
	private Slot(string id, string name, Stuff stuff)
	{
		this.id = id;
		this.name = name;
		this.stuff = stuff;
	}
		
	public string GetID() 
	{
		return id;
	}
		
	public string GetName() 
	{
		return name;
	}
		
	public Stuff GetStuff() 
	{
		return stuff;
	}
		
	internal static Slot LoadFromJSON(string json)
	{
		JSONObject j = new JSONObject(json);
			
		string id = j.GetField(ID).str;
		string name = j.GetField(NAME).str;
		string stuffID = null;
		// The held item's id is saved under id + "_stuffID". With no key, stuffID stays null, the
		// lookup returns null and the slot starts empty.
		string key = id + "_stuffID";
			
		if (PlayerPrefsWrapper.HasKey(key)) {
			stuffID = PlayerPrefsWrapper.GetString(key, string.Empty);
		}
		Stuff stuff = InGameStorage.GetInstance().GetStuffByID(stuffID);
		return new Slot(id, name, stuff);
	}
		
	private void Save()
	{
		string stuffID = stuff != null ? stuff.GetID () : null;
		string key = id + "_stuffID";
			
		// An empty slot deletes its key instead of storing a value, so the next load finds no key
		// and restores the slot as empty.
		if (stuffID == null) {
			PlayerPrefsWrapper.DeleteKey (key);
		} else {
			PlayerPrefsWrapper.SetString (key, stuffID);
		}
	}
		
	public void SetStuff(Stuff stuff)
	{
		this.stuff = stuff;
		Save();
	}
		
	public void SetStuff(string stuffID)
	{
		// An unknown id resolves to null, which empties the slot and deletes its saved key.
		SetStuff(InGameStorage.GetInstance().GetStuffByID(stuffID));
	}
}


public class Stuff{
	private const string ID = "id";
		private const string APP_ID = "appID";
		private const string NAME = "name";
		private const string GOLD = "gold";
		private const string COUNT = "count";
		private const string MAX_COUNT = "maxCount";
			
		/// <summary>
		/// gold is the coin price, count is how many the player owns, and maxCount is the cap,
		/// where zero or less means no cap.
		/// </summary>
		private string id = null;
		private string appID = null;
		private string name = null;
		private string price = null;
		private int gold = 0;
		private int count = 0;
		private int maxCount = 0;
			
#pragma warning disable 0219
		public Stuff(string id, string appID, string name, string price, int gold, int count, int maxCount)
		{
			this.id = id;
			this.appID = appID;
			this.name = name;
			this.price = price;
			this.gold = gold;
			this.count = count;
			this.maxCount = maxCount;
				
			Enable();
		}
#pragma warning restore 0219
			
		public string GetID()
		{
			return id;
		}
			
		public string GetAppId()
		{
			return appID;
		}
			
		public string GetName()
		{
			return name;
		}
			
		public string GetPrice()
		{
			return price;
		}
			
		internal void SetPrice(string price)
		{
			this.price = price;
		}
			
		public int GetGold()
		{
			return gold;
		}
			
		public int GetCount()
		{
			return count;
		}
			
		public int GetMaxCount()
		{
			return maxCount;
		}
			
		~Stuff()
		{
			Disable();
		}
			
		internal static Stuff LoadFromJSON(string json)
		{
			JSONObject j = new JSONObject(json);
				
			string id = j.GetField(ID).str;
			string appID = j.GetField(APP_ID).str;
			string price = null;
				
			// Only items with an app id get a price string; coin items keep price null.
			if (appID != null) {
				price = "xxxx$";
			}
				
			string name = j.GetField(NAME).str;
			int gold = (int)j.GetField(GOLD).n;
			int count;
			string prefKey = id + "_count";
				
			// A saved count overrides the starting count from JSON, so purchases survive restarts.
			if (PlayerPrefsWrapper.HasKey(prefKey)) {
				count = PlayerPrefsWrapper.GetInt(prefKey, 0);
			} else {
				count = (int)j.GetField(COUNT).n;
			}
			int maxCount = (int)j.GetField(MAX_COUNT).n;
				
			return new Stuff(id, appID, name, price, gold, count, maxCount);
		}
			
		private void Save()
		{
			string key = id + "_count";
			PlayerPrefsWrapper.SetInt(key, count);
		}
			
		public bool Purchase()
		{
			// This check passes when the count is under the cap or there is no cap: maxCount 3
			// with count 3 fails, while maxCount 0 always passes. Items with an app id then return
			// false without charging any coins.
			if (count < maxCount || maxCount <= 0) {
				if (appID != null) {
					return false;
				} else if (GameInfo.PurchaseForCoin (gold)) {
					count++;
					Save ();
					return true;
						
				} else {
					return false;
				}
			} else {
				return false;
			}
		}
			
		public bool Reduce(int size)
		{
			// Removes size units only if enough remain: count 1 with size 2 gives -1, so the
			// method returns false and leaves the count unchanged.
			int newCount = count - size;
			if (newCount >= 0) {
				count = newCount;
				Save();
				return true;
			} else {
				return false;
			}
		}
			
		public void Restore()
		{
		}
			
		private void Enable()
		{
		}
			
		private void Disable()
		{
		}

}


//==============================================================================================================================
// ===================================================[class StuffGroup]==========================================================
//==============================================================================================================================

public class StuffGroup{
		private const string ID = "id";
		private const string NAME = "name";
		private const string STUFF_ID = "stuffID";
			
		private string id;
		private string name;
		private List<Stuff> stuff;
		
		private StuffGroup(string id, string name, List<Stuff> stuff)
		{
			this.id = id;
			this.name = name;
			this.stuff = stuff;
		}
			
		public string GetID() 
		{
			return id;
		}
			
		public string GetName() 
		{
			return name;
		}
			
		public List<Stuff> GetStuff() 
		{
			return stuff;
		}
			
		internal static StuffGroup LoadFromJSON(string json)
		{
			JSONObject j = new JSONObject(json);
				
			string id = j.GetField(ID).str;
			string name = j.GetField(NAME).str;
			// stuffID holds an array of item ids, resolved in order; an unknown id adds a null
			// entry to the list.
			JSONObject stuffIDArray = j.GetField(STUFF_ID);
			List<Stuff> stuff = new List<Stuff>();
			for (int i=0; i<stuffIDArray.list.Count; i++) {
				string stuffID = stuffIDArray[i].str;
				stuff.Add(InGameStorage.GetInstance().GetStuffByID(stuffID));
			}
			return new StuffGroup(id, name, stuff);
		}
}

}
