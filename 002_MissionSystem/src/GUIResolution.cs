using System;
using UnityEngine;

/// <summary>
/// The devices the GUI is laid out for, and the one whose resolution the screen has.
/// </summary>
public class GUIResolution : MonoBehaviour
{
    [Serializable]
    public class Device
    {
        public string name;
        public int width;
        public int height;
    }

    public static GUIResolution instance;

    [SerializeField] private Device[] devices = new Device[0];

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The device with the screen's resolution; null when none has it.
    /// </summary>
    public Device GetDevice()
    {
        return Array.Find(devices, device => device.width == Screen.width && device.height == Screen.height);
    }
}
