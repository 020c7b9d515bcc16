/*
 * Singleton that builds the local user's CUser once in its constructor and exposes it read-only as
 * owner.
 */
using UnityEngine;

public class CUserManager : CSingleton< CUserManager >
{
    public  CUserManager()        
    {
        owner       = new CUser();        
    }

    public  CUser   owner   { get; private set; }

}
