// Stand-in for the AppsFlyer SDK (not its code): only the members the game calls. It records and sends
// nothing and never calls back.
public class AppsFlyer
{
    public static void setAppID(string appId)
    {
    }

    public static void init(string devKey)
    {
    }

    public static void createValidateInAppListener(string callbackObject, string validationSuccessMethod, string validationFailureMethod)
    {
    }

    public static void loadConversionData(string callbackObject)
    {
    }
}
