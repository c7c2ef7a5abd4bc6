using UnityEngine;

public static class UIHelpers
{
    static Texture2D s_whiteTexture;

    public static float Dpi
    {
        get { return Screen.dpi; }
    }

    /// <summary>Screens wider than 1280 pixels use the large styles.</summary>
    public static bool largeScreen
    {
        get { return Screen.width > 1280; }
    }

    public static Texture2D whiteTexture
    {
        get
        {
            if (s_whiteTexture == null)
            {
                s_whiteTexture = new Texture2D(1, 1);
                s_whiteTexture.SetPixel(0, 0, Color.white);
                s_whiteTexture.Apply();
            }
            return s_whiteTexture;
        }
    }

    /// <summary>The style's name for this screen size: large screens use the name with "_Large".</summary>
    public static string GetScaledStyle(string _styleName)
    {
        return largeScreen ? _styleName + "_Large" : _styleName;
    }

    public static Rect ScaleRect(Rect _rect, float _factor)
    {
        return new Rect(_rect.x * _factor, _rect.y * _factor, _rect.width * _factor, _rect.height * _factor);
    }
}
