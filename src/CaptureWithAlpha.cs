using System.IO;
using UnityEngine;

/// <summary>
/// Renders a camera into a texture with a transparent background and saves it as a PNG.
/// </summary>
public class CaptureWithAlpha : MonoBehaviour
{
    public Camera _camera;

    public void SaveScreenshot(string folder, string fileName)
    {
        int width = _camera.pixelWidth, height = _camera.pixelHeight;
        RenderTexture renderTexture = new RenderTexture(width, height, 24);
        CameraClearFlags clearFlags = _camera.clearFlags;
        Color backgroundColor = _camera.backgroundColor;

        // A clear background colour keeps everything but the track transparent.
        _camera.clearFlags = CameraClearFlags.SolidColor;
        _camera.backgroundColor = Color.clear;
        _camera.targetTexture = renderTexture;
        _camera.Render();

        RenderTexture.active = renderTexture;
        Texture2D screenshot = new Texture2D(width, height, TextureFormat.ARGB32, false);
        screenshot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        screenshot.Apply();

        _camera.targetTexture = null;
        RenderTexture.active = null;
        _camera.clearFlags = clearFlags;
        _camera.backgroundColor = backgroundColor;

        Directory.CreateDirectory(folder);
        File.WriteAllBytes(Path.Combine(folder, fileName + ".png"), screenshot.EncodeToPNG());
        Destroy(renderTexture);
        Destroy(screenshot);
    }
}
