/*
 * Manages a row of homerun marks, one per child object in child order, so the index passed to
 * refresh selects that child's mark.
 */
using System.Collections.Generic;
using UnityEngine;

public class CGameTopCountHomerun : MonoBehaviour 
{
	public enum MARK_TYPE : byte
	{
		NONE,
		HOMERUN,
		HIT,
		STRIKE,
		FOUL
	}
	
	private List<CGameTopCountHomerunMark>	homerun_count;
	
	private void Awake() 
	{
		homerun_count = new List<CGameTopCountHomerunMark>();
		homerun_count.Clear();
		
		for(int i = 0, count = transform.childCount ; i < count ; ++i)
		{
			homerun_count.Add(transform.GetChild(i).gameObject.AddComponent<CGameTopCountHomerunMark>());
		}
	}
	
	public void reset()
	{
		for(int i = 0, count = homerun_count.Count ; i < count ; ++i)
		{
			refresh(i, MARK_TYPE.NONE);
        }
	}
	
	public void refresh(int index, MARK_TYPE type)
	{
		// Calls made while the row is hidden are dropped, including those made by reset.
		if (gameObject.activeSelf == false) return;

		homerun_count[index].refresh(type);
	}
}
