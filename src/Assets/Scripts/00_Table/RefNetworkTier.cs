/*
 * Rows describe inclusive rank ranges, each with a normal and a small icon name. get_resource_name
 * returns the icon of the first tier whose range contains my_rank, choosing the field by
 * TIRE_SIZE.
 */
using UnityEngine;
using System.Collections;

public class RefNetworkTier
{
public RefNetworkTier(Hashtable row)
	{
	rank_min 			= int.Parse(CTableManager.get_data(row, "rank_min").ToString());
	rank_max 			= int.Parse(CTableManager.get_data(row, "rank_max").ToString());
	icon_normal			= CTableManager.get_data(row, "icon_normal").ToString();
	icon_small			= CTableManager.get_data(row, "icon_small").ToString();
	}	
	
	public int rank_min			{ get; private set; }
	public int rank_max 		{ get; private set; }
	public string icon_normal	{ get; private set; }
	public string icon_small 	{ get; private set; }
	
	public enum TIRE_SIZE
	{
		NORMAL,
		SMALL,
	}
		
	public static string get_resource_name(long my_rank, TIRE_SIZE size)
	{
		// Fallback icon name for each size, returned unchanged when no tier range contains the
		// rank, e.g. a rank outside every listed range.
		string resource_name = (size == TIRE_SIZE.NORMAL) ? "g_rookie" : "gs_09";
		
		foreach(RefNetworkTier tier in CSingletonMonobehaviour<CTableManager>.Instance.network_tier)
		{
			if(tier.rank_min <= my_rank && my_rank <= tier.rank_max)
			{
				resource_name = (size == TIRE_SIZE.NORMAL) ? tier.icon_normal : tier.icon_small;
				break;
			}
		}
		
		return resource_name;
	}
}
