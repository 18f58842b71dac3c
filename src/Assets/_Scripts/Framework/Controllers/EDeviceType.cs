// The kind of device, from the screen's diagonal (ApplicationManager.DeviceType); layouts and camera ranges differ.
public enum EDeviceType
{
    Phone,
    Tablet
}
