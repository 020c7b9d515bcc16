using UnityEngine;

// The build's settings asset: its version, the store it is built for (inspector values).
public class CSOGameSettings : ScriptableObject
{
    public enum INAPP_BILLING_TYPE : byte
    {
        GOOGLE_STORE,
        ONE_STORE,
    }

    public string app_version;
    public int bundle_code_android;
    public INAPP_BILLING_TYPE inapp_billing_type;

    public static CSOGameSettings get_instance()
    {
        return Resources.Load<CSOGameSettings>("CSOGameSettings");
    }
}
