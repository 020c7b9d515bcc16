/*
 * Maps a table row to a flag entry holding an idx, a text code and a resource name. Both static
 * lookups read CTableManager's nation_flag dictionary by idx and return string.Empty when the key
 * is absent, so callers get an empty string rather than an exception.
 */
using UnityEngine;
using System.Collections;

public class RefNationFlag
{
	public RefNationFlag(Hashtable row)
	{
		idx = int.Parse(CTableManager.get_data(row, "idx").ToString());
		// text is the raw text_code cell, and get_country_name returns it unchanged.
		text = CTableManager.get_data(row, "text_code").ToString();
		resource_name = CTableManager.get_data(row, "resource").ToString();
	}
	
	public int    idx {get; private set;}
	public string text{get; private set;}
	public string resource_name {get; private set;}
	
	public static string get_resources_name(int idx)
	{
		string resource_name = string.Empty;
		
		if(CSingletonMonobehaviour<CTableManager>.Instance.nation_flag.ContainsKey(idx))
		{
			resource_name = CSingletonMonobehaviour<CTableManager>.Instance.nation_flag[idx].resource_name;
		}
		
		return resource_name;
	}
  
	public static string get_country_name(int idx)
	{
		string country_name = string.Empty;
		
		if(CSingletonMonobehaviour<CTableManager>.Instance.nation_flag.ContainsKey(idx))
		{
			country_name = CSingletonMonobehaviour<CTableManager>.Instance.nation_flag[idx].text;
		}
		
		return country_name;
	}
}
