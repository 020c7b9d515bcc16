/*
 * Sound row whose type is resolved by CTableManager.find_matched_type with SOUND_TYPE.BG passed
 * in; loop is true only when the loop cell parses to exactly 1.
 */
using UnityEngine;
using System.Collections;

public class RefSound
{
	public RefSound(Hashtable row)
	{
		idx		= int.Parse(CTableManager.get_data(row, "idx").ToString());
		sound_type = (SOUND_TYPE)CTableManager.find_matched_type(row, "sound_type", SOUND_TYPE.BG);
		clip_name	= CTableManager.get_data(row, "clip_name").ToString();
		loop		= (int.Parse(CTableManager.get_data(row, "loop").ToString()) == 1) ? true : false;
	}
	
	public int		 idx		{get; private set;}
	public SOUND_TYPE sound_type {get; private set;}
	public string	clip_name	{get; private set;}
	public bool 	loop		{get; private set;}
}
