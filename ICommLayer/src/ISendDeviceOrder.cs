/*
 * Declares the write side of a device comm module: order overloads for coordinate, target-device,
 * double-fork and item-count orders, and raw item writes. Failures are reported by a false return,
 * with the text left in CommLayerError.
 */
using System.Text;

namespace ICommLayer
{
    /// <summary>
    /// Sends orders and data to a device through the comm module that its CommType names.
    /// </summary>
    public interface ISendDeviceOrder
    {
        string CommLayerError { get; set; }

        bool SendDeviceOrder(int MessageIndex, int TaskIndex, int Order, int DeviceIndex, int StartX, int StartY, int StartZ, int EndX, int EndY, int EndZ);

        bool SendDeviceOrder(int MessageIndex, int TaskIndex, int Order, int DeviceIndex, int ArrowDeviceIndex);

        bool SendDeviceOrder(int MessageIndex, int TaskIndex, int Order, int DeviceIndex, int StartX, int StartY, int StartZ, int EndX, int EndY, int EndZ, string DoubleFork);

        bool SendDeviceOrder(int DeviceIndex, string TobaccoCode, bool HaveFirstProjectCode, bool IfSmallTobacco, int Count);

        /// <summary>
        /// The StringBuilder overload carries the device index, so an implementation can choose
        /// that device's connection; the string overload has no device argument.
        /// </summary>
        bool WriteDBData(StringBuilder[] ItemNames, StringBuilder[] ItemValues, int deviceindex);

        bool WriteDBData(string[] ItemNames, string[] ItemValues);
    }
}
