/*
 * Describes one item row, covering its type, slot, purchase type, names, shader names and two
 * flags parsed from 0/1 columns. get_power turns the owner's inventory level of an item into a
 * power value.
 */
using UnityEngine;
using System.Collections;

public class RefItem
{
	public RefItem(Hashtable row)
	{
		idx = int.Parse (CTableManager.get_data (row, "idx").ToString ());
		item_type = (ITEM_TYPE)CTableManager.find_matched_type (row, "item_type", ITEM_TYPE.CHARACTER);
		slot_num = int.Parse (CTableManager.get_data (row, "slot_num").ToString ());
		// The buy type is parsed as a byte before the cast, so values outside 0..255 throw on
		// parse.
		buy_type = (BUY_TYPE)(byte.Parse (CTableManager.get_data (row, "buy_type").ToString ()));
		name = CTableManager.get_data (row, "name").ToString ();
		resource_name = CTableManager.get_data (row, "resource_name").ToString ();
		// Only the exact value 1 counts as true; any other integer gives false.
		pitcher = (int.Parse (CTableManager.get_data (row, "pitcher").ToString ()) == 1) ? true : false;
		available = (int.Parse (CTableManager.get_data (row, "available").ToString ()) == 1) ? true : false;
		product_type = int.Parse (CTableManager.get_data (row, "product_type").ToString ());
		shader_basic = CTableManager.get_data (row, "shader_basic").ToString ();
		shader_gray = CTableManager.get_data (row, "shader_gray").ToString ();
	}
	
	public int idx { get; private set; }
	public ITEM_TYPE item_type { get; private set; }
	public int slot_num { get; private set; }
	public BUY_TYPE buy_type { get; private set; }
	public string name { get; private set; }
	public string resource_name { get; private set; }
	public bool pitcher { get; private set; }
	public bool available { get; private set; }
	public int product_type { get; private set; }
	public string shader_basic { get; private set; }
	public string shader_gray { get; private set; }

    /// <summary>
    /// Returns 0 for the two listed ids without reading the inventory. Otherwise it returns the
    /// inventory level times 10, so level 3 gives 30. The owner's inventory must contain mount_idx.
    /// </summary>
    public static int get_power(int mount_idx)
    {
        if (mount_idx == 101009 || mount_idx == 500001)
            return 0;

        int level = CSingleton<CUserManager>.Instance.owner.item_manager.inventory.items[mount_idx];
        return level * 10;
    }    
}
