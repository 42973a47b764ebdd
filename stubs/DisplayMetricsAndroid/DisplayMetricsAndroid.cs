// Stand-in for the Android display-metrics helper (not its code): the metrics of the stand-in screen.
using UnityEngine;

public static class DisplayMetricsAndroid
{
    public static float Density { get { return 1f; } }
    public static int DensityDPI { get { return 160; } }
    public static float ScaledDensity { get { return 1f; } }
    public static float XDPI { get { return 160f; } }
    public static float YDPI { get { return 160f; } }
    public static int HeightPixels { get { return Screen.height; } }
    public static int WidthPixels { get { return Screen.width; } }
}
