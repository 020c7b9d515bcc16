/*
 * Product rows carry a title, an amount, a buy type cast from a byte cell and a price.
 * get_buy_price walks the product_list dictionary and matches on ref_idx, not on the entry's own
 * idx.
 */
using UnityEngine;
using System.Collections;

public class RefProductList
{
	public RefProductList(Hashtable row)
	{
		idx    = int.Parse(CTableManager.get_data(row, "idx").ToString());
		ref_idx = int.Parse(CTableManager.get_data(row, "ref_idx").ToString());
		title  = CTableManager.get_data(row, "title").ToString();
		amount = short.Parse(CTableManager.get_data(row, "amount").ToString());
		buy_type = (BUY_TYPE)(byte.Parse(CTableManager.get_data(row, "buy_type").ToString()));
		buy_price = int.Parse(CTableManager.get_data(row, "buy_price").ToString());
	}
	
	public int		idx			{get; private set;}
	public int		ref_idx		{get; private set;}
	public string	title		{get; private set;}
	public short 	amount		{get; private set;}
	public BUY_TYPE buy_type	{get; private set;}
	public int		buy_price	{get; private set;}
	
	public static int get_buy_price(int ref_idx)
	{
		// Returns 0 when no product refers to ref_idx. When several products share a ref_idx, the
		// one met first in dictionary enumeration wins, and that order is not defined by the
		// dictionary.
		int price = 0;
		foreach(var product in CSingletonMonobehaviour<CTableManager>.Instance.product_list)
		{
			if(product.Value.ref_idx == ref_idx)
			{
				price = product.Value.buy_price;
				break;
			}
		}
		
		return price;
	}
}
