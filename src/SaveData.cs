/*
 * Persists a Hashtable of settings in PlayerPrefs, using each entry's key and choosing the
 * PlayerPrefs call from the value's runtime type name. Initialize separates first run from later
 * runs. If any key is missing, it writes the table's values twice: once as defaults under a dflt_
 * prefix, and once as current values. Otherwise it overwrites the table's values with the stored
 * ones. Load and ResetToDefault both hand the filled table to S.savedArray. ResetToDefault also
 * keeps the music, sound and purchase flags from the live prefs.
 */
using UnityEngine;
using System.Collections;

public class SaveData : MonoBehaviour {
	
	public static void Initialize(Hashtable _data) //initialize it (so the default values will be stored)
	{
		foreach(DictionaryEntry item in _data)
		{	
			
			// A single missing key is enough to treat the whole table as new, so every entry is
			// rewritten from the table and the stored values of all other keys are overwritten.
			if(!PlayerPrefs.HasKey(item.Key.ToString())){ //if it's the first time we play, then there will be nothing saved
				CreateDefaultData(_data);
				Save(_data);
				
				return; //cut here, because it was not created previously
			}
		}
		Load(_data); //if there was something, load it
	}
	
	public static void Save(Hashtable data) //used just to save
	{
		foreach(DictionaryEntry item in data)
	   	{
			string type = item.Value.GetType().FullName;
			// Type names are cut to 31 characters, which is exactly the length of
			// System.Collections.Generic.List. A List of ArrayList, whose full name continues with
			// its type argument, therefore matches that case, while shorter names stay whole.
			type = type.Substring(0, Mathf.Min(type.Length, 31) );
			switch(type)
			{
				case "System.Int32":
					PlayerPrefs.SetInt(item.Key.ToString(), (int)item.Value);
					break;
				case "System.String":
					PlayerPrefs.SetString(item.Key.ToString(), (string)item.Value);
	          		break;
				case "System.Single":
	           		PlayerPrefs.SetFloat(item.Key.ToString(), (float)item.Value);
	           		break;
				case "System.Boolean":
	           		// PlayerPrefs has no boolean type, so booleans are stored as 1 or 0. Load and
	           		// ResetToDefault read back only 1 as true.
	           		PlayerPrefs.SetInt(item.Key.ToString(), ((bool)item.Value == true) ? 1 : 0);
	           		break;
				case "System.Byte[]":
	           		PlayerPrefsX.SetByteArray(item.Key.ToString(), (byte[])item.Value);
	           		break;
				case "System.Collections.ArrayList[]":
	           		PlayerPrefsX.SetArrayLists(item.Key.ToString(), ((System.Collections.ArrayList[])item.Value));
	           		break;
				case "System.Collections.Generic.List":
					PlayerPrefsX.SetListsOfArrayLists(item.Key.ToString(), (System.Collections.Generic.List<System.Collections.ArrayList>)item.Value);
	           		break;
				default:
					// Values of any other type are only logged and never stored.
					Debug.Log(type);
					break;
			}
		}
	}
	
	public static void Load(Hashtable data) //load the data and updates the static arrays (from s.cs)
	{
		// Assigning into the table while enumerating it would make the enumeration throw, so the
		// loop walks a shallow clone and writes into the original.
		Hashtable snapshot = (Hashtable)data.Clone();
		
		foreach(DictionaryEntry item in snapshot){
			
			string type = item.Value.GetType().FullName;
			type = type.Substring(0, Mathf.Min(type.Length, 31) );
			switch(type)
			{
				case "System.Int32":
					// The table's current values only pick the type. A key absent from PlayerPrefs
					// reads back as the getter's default, such as 0.
					data[item.Key.ToString()] = PlayerPrefs.GetInt(item.Key.ToString());
					break;
				case "System.String":
					data[item.Key.ToString()] = PlayerPrefs.GetString(item.Key.ToString());
	          		break;
				case "System.Single":
	           		data[item.Key.ToString()] = PlayerPrefs.GetFloat(item.Key.ToString());
	           		break;
				case "System.Boolean":
	           		data[item.Key.ToString()] = (PlayerPrefs.GetInt(item.Key.ToString()) == 1) ? true : false;
	           		break;
				case "System.Byte[]":
	           		data[item.Key.ToString()] = PlayerPrefsX.GetByteArray(item.Key.ToString());
	           		break;
				case "System.Collections.ArrayList[]":
	           		data[item.Key.ToString()] = PlayerPrefsX.GetArrayLists(item.Key.ToString());
	           		break;
				case "System.Collections.Generic.List":
					data[item.Key.ToString()] = PlayerPrefsX.GetListsOfArrayLists(item.Key.ToString());
					
					if(S.ownedCars.Count > 0){
						Debug.Log(CollectionFormatter.ToString(S.ownedCars[0]));
					}
					
					break;
				default:
	          		Debug.Log(type);
					break;
			}
			
		}
		
		// S.savedArray receives the same table object the caller passed, now holding the stored
		// values.
		S.savedArray = data;
		
	}

	private static void CreateDefaultData(Hashtable data) //for the default value
	{
		foreach(DictionaryEntry item in data)
	   	{
			string type = item.Value.GetType().FullName;
			type = type.Substring(0, Mathf.Min(type.Length, 31) );
			
			
			switch(type)
			{
				case "System.Int32":
					PlayerPrefs.SetInt( "dflt_" + item.Key.ToString(), (int)item.Value);
					break;
				case "System.String":
					PlayerPrefs.SetString( "dflt_" + item.Key.ToString(), (string)item.Value);
	          		break;
				case "System.Single":
	           		PlayerPrefs.SetFloat( "dflt_" + item.Key.ToString(), (float)item.Value);
	           		break;
				case "System.Boolean":
	           		PlayerPrefs.SetInt( "dflt_" + item.Key.ToString(), ((bool)item.Value == true) ? 1 : 0);
	           		break;
				case "System.Byte[]":
	           		PlayerPrefsX.SetByteArray( "dflt_" + item.Key.ToString(), (byte[])item.Value);
	           		break;
				case "System.Collections.ArrayList[]":
	           		PlayerPrefsX.SetArrayLists( "dflt_" + item.Key.ToString(), ((System.Collections.ArrayList[])item.Value));
	           		break;
			   // Generic lists get no dflt_ copy, so ResetToDefault replaces them with a new empty
			   // list instead.
			   default:
					break;
			}
			
		}
	}
	
	public static void ResetToDefault(Hashtable data){
		
		// These three flags are read from the live prefs before the reset. They are applied after
		// S.savedArray is replaced, so the player's current choices survive instead of the
		// defaults.
		int musicOn = PlayerPrefs.GetInt("musicOn");
		int soundOn = PlayerPrefs.GetInt("soundOn");
		int hasBoughtSomething = PlayerPrefs.GetInt("hasBoughtSomething");
		
		
		Hashtable snapshot = (Hashtable)data.Clone();
		
		
		foreach(DictionaryEntry item in snapshot)
	   	{
			string type = item.Value.GetType().FullName;
			type = type.Substring(0, Mathf.Min(type.Length, 31) );
			switch(type)
			{
				case "System.Int32":
					data[item.Key.ToString()] =PlayerPrefs.GetInt( "dflt_" + item.Key.ToString());
					break;
				case "System.String":
					data[item.Key.ToString()] =PlayerPrefs.GetString( "dflt_" + item.Key.ToString()); 
	          		break;
				case "System.Single":
	           		data[item.Key.ToString()] = PlayerPrefs.GetFloat( "dflt_" + item.Key.ToString());
	           		break;
				case "System.Boolean":
	           		data[item.Key.ToString()] = PlayerPrefs.GetInt( "dflt_" + item.Key.ToString()) == 1 ? true : false;
	           		break;
				case "System.Byte[]":
	           		data[item.Key.ToString()] = PlayerPrefsX.GetByteArray( "dflt_" + item.Key.ToString());
	           		break;
				case "System.Collections.ArrayList[]":
	           		data[item.Key.ToString()] = PlayerPrefsX.GetArrayLists( "dflt_" + item.Key.ToString());
	           		break;
				case "System.Collections.Generic.List"://gen list
					
					data[item.Key.ToString()] = new System.Collections.Generic.List<System.Collections.ArrayList>();
					
					
					break;
				default:
					
					Debug.Log(type);
					break;
			}
			
			
		}
		S.savedArray = data;
		S.musicOn = musicOn == 1;
		S.soundOn = soundOn == 1;
		S.hasBoughtSomething = hasBoughtSomething == 1;
		S.Save();
		
	}
}
