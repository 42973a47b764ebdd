// Stand-in for the AppMetrica analytics SDK (not its code): only the members the game calls. It records and
// sends nothing.
using System.Collections.Generic;

public class AppMetrica
{
    private static readonly AppMetrica _instance = new AppMetrica();

    public static AppMetrica Instance
    {
        get { return _instance; }
    }

    public void ReportEvent(string message)
    {
    }

    public void ReportEvent(string message, Dictionary<string, object> parameters)
    {
    }
}
