/*
 * Builds streaming-asset paths and scales 0–255 color channels to 0–1, e.g. 128 → about 0.502.
 */
using UnityEngine;

public class Helper {
    public static string GetStreamAssetsByPlatform(string subUrl)
    {
        // Plain concatenation, so subUrl must begin with its own slash.
        return Application.streamingAssetsPath + subUrl;
    }

    public static string GetStreamAssetsByPlatform()
    {
        return Application.streamingAssetsPath;
    }

    public static Color ColorToOne(float x, float y, float z)
    {
        return new Color(x / 255.0f, y / 255.0f, z / 255.0f);
    }
}
