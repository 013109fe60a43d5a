namespace ICommLayer
{
    /// <summary>
    /// Reads a device's state through the comm module that its CommType names.
    /// </summary>
    public interface IGetDeviceState
    {
        string CommLayerError { get; set; }

        int[] GetDeviceState(int DeviceIndex, int TaskIndex);

        string GetStringData(int DeviceIndex, int TaskIndex);
    }
}
