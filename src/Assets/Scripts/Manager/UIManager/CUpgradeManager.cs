/*
 * Spends COST runes to upgrade an item by setting its entry in the owner's item manager to 1. It
 * then saves the owner's serialized state and notifies OnUpgradeFinished subscribers, in that
 * order.
 */
using UnityEngine;

public class CUpgradeManager : CSingletonMonobehaviour< CUpgradeManager > 
{    
    public  const int COST    = 4;

    public  delegate    void    CUpgradeManagerDelegate();

    public  static      CUpgradeManagerDelegate OnUpgradeFinished;

    void    Awake()
    {

    }

    public  void    upgrade( RefItem item )
    {
        // Passes -COST, which is -4, to update_rune; the rune balance is not checked in this
        // method.
        CSingleton<CUserManager>.Instance.owner.update_rune( -COST );

        CSingleton<CUserManager>.Instance.owner.item_manager.set_item( item.idx, 1 );

        // The save comes after both changes, so the stored string includes both the deducted runes
        // and the upgraded item.
        CSingleton<CSaveFileManager>.Instance.save( CSingleton<CUserManager>.Instance.owner.ToString() );

        if( OnUpgradeFinished != null )
        {
            OnUpgradeFinished();
        }
    }

}
