/*
 * Singleton component whose Awake and initialize have empty bodies.
 */
using UnityEngine;

public class CItemShopManager : CSingletonMonobehaviour<CItemShopManager> 
{
    void Awake()
    {
    }

    public void initialize()
    {
    }
}
