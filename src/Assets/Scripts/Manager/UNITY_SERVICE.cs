// The Unity services CUnityServiceManager starts.
public enum UNITY_SERVICE
{
    ADS,
    ANALYTICS,
}
