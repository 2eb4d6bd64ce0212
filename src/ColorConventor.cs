using UnityEngine;

public static class ColorConventor
{
    /// <summary>
    /// "RRGGBB" or "RRGGBBAA", with or without a leading '#'; alpha is 1 when not given.
    /// </summary>
    public static Color HexToColor(string hex)
    {
        hex = hex.TrimStart('#');
        float[] c = { 1f, 1f, 1f, 1f };
        for (int i = 0; i < 4 && i * 2 + 2 <= hex.Length; i++)
        {
            c[i] = System.Convert.ToInt32(hex.Substring(i * 2, 2), 16) / 255f;
        }
        return new Color(c[0], c[1], c[2], c[3]);
    }
}
