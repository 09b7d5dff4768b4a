using UnityEngine;

/// <summary>
/// Opens the back camera. BackCam always holds a texture, so readers need no null check; with no back
/// camera it is never started, keeps its small placeholder size, and CamAvailable stays false.
/// </summary>
public class PhoneCamera : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts can read it from their Start or Update.
    /// </summary>
    public static PhoneCamera Instance { get; set; }

    public WebCamTexture BackCam;
    public bool CamAvailable;

    void Awake()
    {
        Instance = this;

        WebCamDevice[] devices = WebCamTexture.devices;
        for (int i = 0; i < devices.Length; i++)
        {
            // The first camera that is not front-facing is taken as the back camera.
            if (!devices[i].isFrontFacing)
            {
                BackCam = new WebCamTexture(devices[i].name);
                BackCam.Play();
                CamAvailable = true;
                return;
            }
        }
        BackCam = new WebCamTexture();
    }
}
