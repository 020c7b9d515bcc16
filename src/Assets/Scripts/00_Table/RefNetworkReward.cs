/*
 * Rows map a network rank to win points and trophies, all parsed as bytes, so a cell above 255
 * fails to parse. Both lookups scan network_reward in order, take the first row whose rank equals
 * my_rank, and return 0 when none matches.
 */
using UnityEngine;
using System.Collections;

public class RefNetworkReward
{
	public RefNetworkReward(Hashtable row)
	{
		rank = byte.Parse(CTableManager.get_data(row, "rank").ToString());
		win_point = byte.Parse(CTableManager.get_data(row, "win_point").ToString());
		trophy = byte.Parse(CTableManager.get_data(row, "trophy").ToString());
	}
	
	public byte rank			{ get; private set; }
	public byte win_point		{ get; private set; }
	public byte trophy { get; private set; }
	
	public static byte get_win_point(int my_rank)
	{
		byte amount = 0;
		foreach(RefNetworkReward reward in CSingletonMonobehaviour<CTableManager>.Instance.network_reward)
		{
			if(reward.rank == my_rank)
			{
				amount = reward.win_point;
				break;
			}
		}
		
		return amount;
	}
		
		public static byte get_trophy_amount(int my_rank)
		{
			byte amount = 0;
			foreach(RefNetworkReward reward in CSingletonMonobehaviour<CTableManager>.Instance.network_reward)
			{
				if(reward.rank == my_rank)
				{
					amount = reward.trophy;
					break;
				}
			}
			
			return amount;
		}
}
