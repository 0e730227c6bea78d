/*
 * Keeps arrays, vectors and collections of ArrayLists in Unity's PlayerPrefs, which hold only
 * single ints, floats and strings. Bool, byte, int and float arrays are joined into one string
 * with '|' and are split and converted back on reading. String arrays use a chosen separator,
 * newline by default, and a Vector3 is stored as a three-float array. ArrayList collections are
 * spread over one key per element plus marker, count and type keys under the same base name. Each
 * ArrayList getter can read only what its own setter wrote, because the two setters use different
 * count keys.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Text;

public static class PlayerPrefsX
{
    static Dictionary<string, int> param1;
    static Dictionary<string, int> param2;
    static Dictionary<string, int> param3;
    static Dictionary<string, int> param4;

    public static bool SetVector3(string key, Vector3 vector)
    {
        // Saved as a "x|y|z" string through SetFloatArray.
        return SetFloatArray(key, new float[] { vector.x, vector.y, vector.z });
    }
    public static Vector3 GetVector3(string key)
    {
        float[] floatArray = GetFloatArray(key);
        // A missing key yields an empty array here, so the result is Vector3.zero, and values
        // beyond the third are ignored.
        if (floatArray.Length < 3) return Vector3.zero;
        return new Vector3(floatArray[0], floatArray[1], floatArray[2]);
    }
    public static bool SetBoolArray(string key, params bool[] boolArray)
    {
        // An empty array writes nothing and returns false, so any value already stored under the
        // key is kept.
        if (boolArray.Length == 0) return false;

        StringBuilder stringBuilder = new StringBuilder();
        // Every element except the last is followed by '|', so three bools become
        // "True|False|True", and no separator trails.
        for (int boolIterator = 0; boolIterator < boolArray.Length - 1; boolIterator++)
        {
            stringBuilder.Append(boolArray[boolIterator]).Append("|");
        }
        stringBuilder.Append(boolArray[boolArray.Length - 1]);
        PlayerPrefs.SetString(key, stringBuilder.ToString());
        return true;
    }
    public static bool[] GetBoolArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            string[] stringArray = PlayerPrefs.GetString(key).Split("|"[0]);
            bool[] boolArray = new bool[stringArray.Length];
            for (int stringArrayIterator = 0; stringArrayIterator < stringArray.Length; stringArrayIterator++)
            {
                // Convert.ToBoolean reads the "True" and "False" text that Append wrote, and it
                // throws on text it cannot parse.
                boolArray[stringArrayIterator] = System.Convert.ToBoolean(stringArray[stringArrayIterator]);
            }
            return boolArray;
        }
        // A missing key gives an empty array rather than null.
        return new bool[0];
    }
    public static bool[] GetBoolArray(string key, bool defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return GetBoolArray(key);
        }
        // The defaults are used only when the key is absent. A stored array is returned as saved,
        // even if its length differs from defaultSize.
        bool[] boolArray = new bool[defaultSize];
        for (int boolIterator = 0; boolIterator < defaultSize; boolIterator++)
        {
            boolArray[boolIterator] = defaultValue;
        }
        return boolArray;
    }
    public static bool SetByteArray(string key, params byte[] byteArray)
    {
        if (byteArray.Length == 0) return false;

        StringBuilder stringBuilder = new StringBuilder();
        for (int byteIterator = 0; byteIterator < byteArray.Length - 1; byteIterator++)
        {
            stringBuilder.Append(byteArray[byteIterator]).Append("|");
        }
        stringBuilder.Append(byteArray[byteArray.Length - 1]);
        PlayerPrefs.SetString(key, stringBuilder.ToString());
        return true;
    }
    public static byte[] GetByteArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            string[] stringArray = PlayerPrefs.GetString(key).Split("|"[0]);
            byte[] byteArray = new byte[stringArray.Length];
            for (int stringArrayIterator = 0; stringArrayIterator < stringArray.Length; stringArrayIterator++)
            {
                // Each part must be a number from 0 to 255, as SetByteArray writes it, or
                // Convert.ToByte throws.
                byteArray[stringArrayIterator] = System.Convert.ToByte(stringArray[stringArrayIterator]);
            }
            return byteArray;
        }
        return new byte[0];
    }
    public static int[] GetByteArray(string key, int defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return GetIntArray(key);
        }
        int[] intArray = new int[defaultSize];
        for (int intIterator = 0; intIterator < defaultSize; intIterator++)
        {
            intArray[intIterator] = defaultValue;
        }
        return intArray;
    }

    public static bool SetIntArray(string key, params int[] intArray)
    {
        if (intArray.Length == 0) return false;

        StringBuilder stringBuilder = new StringBuilder();
        for (int intIterator = 0; intIterator < intArray.Length - 1; intIterator++)
        {
            stringBuilder.Append(intArray[intIterator]).Append("|");
        }
        stringBuilder.Append(intArray[intArray.Length - 1]);
        PlayerPrefs.SetString(key, stringBuilder.ToString());
        return true;
    }
    public static int[] GetIntArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            string[] stringArray = PlayerPrefs.GetString(key).Split("|"[0]);
            int[] intArray = new int[stringArray.Length];
            for (int stringArrayIterator = 0; stringArrayIterator < stringArray.Length; stringArrayIterator++)
            {
                // Convert.ToInt32 throws on any part that is not an integer in int range.
                intArray[stringArrayIterator] = System.Convert.ToInt32(stringArray[stringArrayIterator]);
            }
            return intArray;
        }
        return new int[0];
    }
    public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return GetIntArray(key);
        }
        int[] intArray = new int[defaultSize];
        for (int intIterator = 0; intIterator < defaultSize; intIterator++)
        {
            intArray[intIterator] = defaultValue;
        }
        return intArray;
    }
    public static bool SetFloatArray(string key, params float[] floatArray)
    {
        if (floatArray.Length == 0) return false;

        StringBuilder stringBuilder = new StringBuilder();
        for (int floatIterator = 0; floatIterator < floatArray.Length - 1; floatIterator++)
        {
            // Append and Convert.ToSingle both use the current culture's number format, so a value
            // written and read under the same culture matches.
            stringBuilder.Append(floatArray[floatIterator]).Append("|");
        }
        stringBuilder.Append(floatArray[floatArray.Length - 1]);
        PlayerPrefs.SetString(key, stringBuilder.ToString());
        return true;
    }
    public static float[] GetFloatArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            string[] stringArray = PlayerPrefs.GetString(key).Split("|"[0]);
            float[] floatArray = new float[stringArray.Length];
            for (int stringArrayIterator = 0; stringArrayIterator < stringArray.Length; stringArrayIterator++)
            {
                floatArray[stringArrayIterator] = System.Convert.ToSingle(stringArray[stringArrayIterator]);
            }
            return floatArray;
        }
        return new float[0];
    }
    public static float[] GetFloatArray(string key, float defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return GetFloatArray(key);
        }
        float[] floatArray = new float[defaultSize];
        for (int floatIterator = 0; floatIterator < defaultSize; floatIterator++)
        {
            floatArray[floatIterator] = defaultValue;
        }
        return floatArray;
    }
    public static bool SetStringArray(string key, char separator, params string[] stringArray)
    {
        if (stringArray.Length == 0) return false;
        // An element that itself contains the separator is split in two on reading, so the array
        // read back can be longer than the one written.
        PlayerPrefs.SetString(key, string.Join(separator.ToString(), stringArray));
        return true;
    }
    public static bool SetStringArray(string key, params string[] stringArray)
    {
        // Newline is the default separator, the same one the two-argument GetStringArray overloads
        // split on.
        if (!SetStringArray(key, "\n"[0], stringArray)) return false;
        return true;
    }
    public static string[] GetStringArray(string key, char separator)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefs.GetString(key).Split(separator);
        }
        return new string[0];
    }
    public static string[] GetStringArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefs.GetString(key).Split("\n"[0]);
        }
        return new string[0];
    }
    public static string[] GetStringArray(string key, char separator, string defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
        {
            // The stored text is split with the given separator, which must be the one used when
            // saving.
            return PlayerPrefs.GetString(key).Split(separator);
        }
        string[] stringArray = new string[defaultSize];
        for (int stringIterator = 0; stringIterator < defaultSize; stringIterator++)
        {
            stringArray[stringIterator] = defaultValue;
        }
        return stringArray;
    }
    public static string[] GetStringArray(string key, string defaultValue, int defaultSize)
    {
        return GetStringArray(key, "\n"[0], defaultValue, defaultSize);
    }
    /// <summary>
    /// Stores an array of ArrayLists holding int, string, float, bool or byte[] values.
    /// Read them back with "GetArrayLists". The element types are taken from the first ArrayList.
    /// </summary>
    /// <param name="key">The name to call it back afterwards</param>
    /// <param name="arrayList">An array of the ArrayLists that you need to store</param>
    /// 
    #region Array Lists
    public static void SetArrayLists(string key, ArrayList[] arrayList)
    {
        // Two-letter type codes follow the "00" prefix, and only list 0 supplies them. For
        // example, an int followed by a string gives "00InSt".
        string typeNames = "00";

        string typeName;
        int elementIndex = 0;

        for (int listIndex = 0; listIndex < arrayList.Length; listIndex++)
        {
            elementIndex = 0;
            foreach (var item in arrayList[listIndex])
            {
                typeName = item.GetType().FullName;

                if (listIndex == 0)
                {
                    // Skipping the seven characters of "System." keeps two letters: Int32 gives
                    // "In", String "St", Single "Si", Boolean "Bo" and Byte[] "By".
                    typeNames += typeName.Substring(7, 2);
                }

                switch (typeName)
                {
                    case "System.Int32":
                        // Each element has its own key made of the base key, the list index, a
                        // dash and the element index, so key "save", list 1, element 2 is
                        // "save1-2".
                        PlayerPrefs.SetInt(key + listIndex.ToString() + "-" + elementIndex.ToString(), (int)item);
                        break;
                    case "System.String":
                        PlayerPrefs.SetString(key + listIndex.ToString() + "-" + elementIndex.ToString(), (string)item);
                        break;
                    case "System.Single":
                        PlayerPrefs.SetFloat(key + listIndex.ToString() + "-" + elementIndex.ToString(), (float)item);
                        break;
                    case "System.Boolean":
                        PlayerPrefs.SetInt(key + listIndex.ToString() + "-" + elementIndex.ToString(), ((bool)item == true) ? 1 : 0);
                        break;
                    case "System.Byte[]":
                        // An empty byte array writes nothing, so reading that element returns
                        // whatever the key held before, or an empty array.
                        SetByteArray(key + listIndex.ToString() + "-" + elementIndex.ToString(), (byte[])item);
                        break;
                    default:
                        // Other types are not written, but the index still advances, and list 0
                        // still records their code. The reader adds nothing for that code, so the
                        // returned list is shorter.
                        break;
                }
                elementIndex++;
            }
        }
        PlayerPrefs.SetInt(key, 0); // this will trigger the "exist" of this data bundle
        PlayerPrefs.SetInt(key + "ArraysNr", arrayList.Length);
        // Only the first list's length and types are recorded, so every list is read back with
        // that length and layout.
        PlayerPrefs.SetInt(key + "ElementsInEachArray", arrayList[0].Count);
        PlayerPrefs.SetString(key + "Types", typeNames);
    }
    /// <summary>
    /// Retrieves an array of ArrayLists that was stored with "SetArrayLists" previously
    /// </summary>
    /// <param name="key">The name you called it when you actually stored it</param>
    /// <returns>An array of ArrayLists</returns>
    public static ArrayList[] GetArrayLists(string key)
    {
        // If nothing was stored, GetInt gives 0 and GetString an empty string, so an empty array
        // is returned.
        int nrArray = PlayerPrefs.GetInt(key + "ArraysNr");
        int nrElement = PlayerPrefs.GetInt(key + "ElementsInEachArray");
        string typeName = PlayerPrefs.GetString(key + "Types");


        ArrayList[] tempArrayList = new ArrayList[nrArray];
        for (int arrays = 0; arrays < nrArray; arrays++)
        {
            // The argument only sets the capacity; elements are still added one at a time below.
            tempArrayList[arrays] = new ArrayList(nrElement);
            for (int elements = 0; elements < nrElement; elements++)
            {
                // identify the type
                string objectType = typeName.Substring(2 + elements * 2, 2);
                // Element e's code starts at 2 + 2e, after the prefix, so in "00InSt" element 1
                // reads "St".
                switch (objectType)
                {
                    case "In":
                        tempArrayList[arrays].Add(PlayerPrefs.GetInt(key + arrays.ToString() + "-" + elements.ToString()));
                        break;
                    case "St":
                        tempArrayList[arrays].Add(PlayerPrefs.GetString(key + arrays.ToString() + "-" + elements.ToString()));
                        break;
                    case "Si":
                        tempArrayList[arrays].Add(PlayerPrefs.GetFloat(key + arrays.ToString() + "-" + elements.ToString()));
                        break;
                    case "Bo":
                        int storedBool = PlayerPrefs.GetInt(key + arrays.ToString() + "-" + elements.ToString());
                        // Any stored value other than 1 reads as false.
                        tempArrayList[arrays].Add((storedBool == 1) ? true : false);
                        break;
                    case "By":
                        // The one-argument GetByteArray returns an empty array when the element
                        // key is missing.
                        tempArrayList[arrays].Add(GetByteArray(key + arrays.ToString() + "-" + elements.ToString()));
                        break;
                    default:
                        break;
                }
            }

        }
        return tempArrayList;
    }

    /// <summary>
    /// Stores a list of ArrayLists holding int, string, float, bool or byte[] values.
    /// Read them back with "GetListsOfArrayLists". The element types are taken from the first ArrayList.
    /// </summary>
    /// <param name="key">The name to call it back afterwards</param>
    /// <param name="arrayList">A list of the ArrayLists that you need to store</param>
    public static void SetListsOfArrayLists(string key, List<ArrayList> arrayList)
    {
        // An empty list is stored as zero lists, so earlier data does not come back on load.
        if (arrayList.Count == 0) { PlayerPrefs.SetInt(key, 0); PlayerPrefs.SetInt(key + "ListsNr", 0); return; }

        // Type codes and element keys follow the same layout as in SetArrayLists.
        string typeNames = "00";

        string typeName;
        int elementIndex = 0;

        for (int listIndex = 0; listIndex < arrayList.Count; listIndex++)
        {
            elementIndex = 0;
            foreach (var item in arrayList[listIndex])
            {
                typeName = item.GetType().FullName;

                if (listIndex == 0)
                {
                    typeNames += typeName.Substring(7, 2);
                }

                switch (typeName)
                {
                    case "System.Int32":
                        PlayerPrefs.SetInt(key + listIndex.ToString() + "-" + elementIndex.ToString(), (int)item);
                        break;
                    case "System.String":
                        PlayerPrefs.SetString(key + listIndex.ToString() + "-" + elementIndex.ToString(), (string)item);
                        break;
                    case "System.Single":
                        PlayerPrefs.SetFloat(key + listIndex.ToString() + "-" + elementIndex.ToString(), (float)item);
                        break;
                    case "System.Boolean":
                        PlayerPrefs.SetInt(key + listIndex.ToString() + "-" + elementIndex.ToString(), ((bool)item == true) ? 1 : 0);
                        break;
                    case "System.Byte[]":
                        SetByteArray(key + listIndex.ToString() + "-" + elementIndex.ToString(), (byte[])item);
                        break;
                    default:
                        break;
                }
                elementIndex++;
            }
        }
        PlayerPrefs.SetInt(key, 0); // this will trigger the "exist" of this data bundle
        // The count goes under "ListsNr" rather than "ArraysNr", so this data can be read only by
        // GetListsOfArrayLists, not by GetArrayLists.
        PlayerPrefs.SetInt(key + "ListsNr", arrayList.Count);
        // Every list is later read with the length and types of the first list.
        PlayerPrefs.SetInt(key + "ElementsInEachArray", arrayList[0].Count);
        PlayerPrefs.SetString(key + "Types", typeNames);
    }
    /// <summary>
    /// Retrieves a list of ArrayLists that was stored with "SetListsOfArrayLists" previously
    /// </summary>
    /// <param name="key">The name you called it when you actually stored it</param>
    /// <returns>A list of ArrayLists</returns>
    public static List<ArrayList> GetListsOfArrayLists(string key)
    {
        // A missing key, or the empty-list branch of the setter, gives 0 here, so an empty list is
        // returned.
        int nrArray = PlayerPrefs.GetInt(key + "ListsNr");
        int nrElement = PlayerPrefs.GetInt(key + "ElementsInEachArray");
        string typeName = PlayerPrefs.GetString(key + "Types");

        List<ArrayList> tempArrayList = new List<ArrayList>();
        for (int arrays = 0; arrays < nrArray; arrays++)
        {
            // The new ArrayList is added before it is filled, so tempArrayList[arrays] below
            // refers to it.
            tempArrayList.Add(new ArrayList(nrElement));
            for (int elements = 0; elements < nrElement; elements++)
            {
                // identify the type
                string objectType = typeName.Substring(2 + elements * 2, 2);
                switch (objectType)
                {
                    case "In":
                        tempArrayList[arrays].Add(PlayerPrefs.GetInt(key + arrays.ToString() + "-" + elements.ToString()));
                        break;
                    case "St":
                        tempArrayList[arrays].Add(PlayerPrefs.GetString(key + arrays.ToString() + "-" + elements.ToString()));
                        break;
                    case "Si":
                        tempArrayList[arrays].Add(PlayerPrefs.GetFloat(key + arrays.ToString() + "-" + elements.ToString()));
                        break;
                    case "Bo":
                        int storedBool = PlayerPrefs.GetInt(key + arrays.ToString() + "-" + elements.ToString());
                        tempArrayList[arrays].Add((storedBool == 1) ? true : false);
                        break;
                    case "By":
                        // Byte arrays come back through the one-argument GetByteArray, which
                        // returns an empty array for a missing key.
                        tempArrayList[arrays].Add(GetByteArray(key + arrays.ToString() + "-" + elements.ToString()));
                        break;
                    default:
                        break;
                }
                
            }
        }
        return tempArrayList;
    }
    #endregion
}
